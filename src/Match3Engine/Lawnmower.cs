/*
 * Chip that waits for a collect task of its target color and, once enough items are gathered,
 * drives across the board in one direction. Initialize sets up the sprites and the final explosion
 * and subscribes CreateTask to session start. CreateTask registers a TargetHiddenTask whose
 * updates feed BottleCount and whose completion calls Activate after 0.2 seconds. Activate starts
 * DestroyLine, which keeps SessionAssistant.main.animate and matching raised while the mower moves
 * from slot to slot setting off fire explosions. It then blows up the last slot, reports the mower
 * as collected, removes the task and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Core.InputModule.Handlers;
using Match3Engine.Core.Ability.Interact;
using Match3Engine.ObjectPool;
using Match3Engine.Abilities;
using Match3Engine.Explosions;

namespace Match3Engine
{
    public class Lawnmower : Chip
    {
        [SerializeField]
        LawnmowerBuilder.LawnmowerBottle _bottle;
        [SerializeField]
        LawnmowerBuilder.LawnmowerBlade  _blade;
        [SerializeField]
        LawnmowerBuilder.SpriteComponent _body;
        [SerializeField]
        LawnmowerResources _bodyResource;

        bool _activated;
        int  _bottleCount;
        int  _targetColor;
        float _moveSpeed;
        /// <summary>
        /// Number of collected items needed to fill the bottle and allow Activate.
        /// </summary>
        int  _activateCount;
        MoveDirection _moveDirection;
        /// <summary>
        /// Radius of the final explosion, also used as an index into Constants.BombCrushEffects.
        /// </summary>
        int _destroyExplosionRadius;

        TargetHiddenTask _activateTask;
        IExplosionInstruction _explosion;

        public int   TargetColor => _targetColor;
        public bool  Activated   => _activated;
        public int   BottleCount
        {
            get { return _bottleCount; }
            // Negative values are ignored; any accepted value refreshes the bottle fill.
            set { if (0 <= value) { _bottleCount = value; UpdateBottle(); } }
        }

        protected override void Awake()
        {
            base.Awake();
            _activated = false;
            _bottleCount = 0;
            FieldAssistant.main.CacheItem(this);
        }

        protected override void OnDestroy()
        {
            FieldAssistant.main.RemoveCachedItem(this);

            // Unsubscribing here covers a mower destroyed before any session start, and the task
            // is disposed and cleared.
            SessionAssistant.OnSessionStart -= CreateTask;
            if(_activateTask != null)
            {
                _activateTask.Dispose();
                _activateTask = null;
            }
        }

        public void Initialize(Match3Level.CellData cellData)
        {
            _targetColor = cellData.lawnmowerTargetColor;
            _activateCount = cellData.lawnmowerBottleCount;
            _moveSpeed = cellData.lawnmowerSpeed;
            _destroyExplosionRadius = cellData.destroyExplosionRadius;
            _moveDirection = (MoveDirection)cellData.lawnmowerDirection;

            var body = _bodyResource.GetBody(_moveDirection, _targetColor);
            _body.SetSprite(body);
            _body.SetDirection(_moveDirection);

            var liquid = _bodyResource.GetLiquid(_moveDirection, _targetColor);
            _bottle.GetLiquid().SetSprite(liquid);
            _bottle.GetLiquid().SetDirection(_moveDirection);

            // BottleCount is still 0 from Awake, so the liquid starts empty.
            _bottle.GetLiquid().SetFilled(BottleCount);
            _bottle.GetLiquid().SetFlip(_moveDirection == MoveDirection.Up);

            var glass = _bodyResource.GetGlass(_moveDirection);
            _bottle.GetGlass().SetSprite(glass);
            _bottle.GetGlass().SetDirection(_moveDirection);

            var blade = _bodyResource.GetBlade(_moveDirection);
            _blade.GetBlade().SetSprite(blade);
            _blade.GetBlade().SetDirection(_moveDirection);
            var bladeOver = _bodyResource.GetBladeOver(_moveDirection);
            _blade.GetBladeOver().SetSprite(bladeOver);
            _blade.GetBladeOver().SetDirection(_moveDirection);
            var bladeRivet = _bodyResource.GetRivet(_moveDirection, _targetColor);
            _blade.GetRivet().SetSprite(bladeRivet);
            _blade.GetRivet().SetDirection(_moveDirection);

            _bottle.Show();
            _blade.Hide();

            // The final explosion's map and impulse pattern both come from the level's radius,
            // with fire as the explosion type.
            _explosion = new MapExplosionInstruction(Constants.GetExplosionMap(_destroyExplosionRadius),
                                                Constants.GetImpulseMap(_destroyExplosionRadius),
                                                _destroyExplosionRadius,
                                                Explosion.Fire);

            SessionAssistant.OnSessionStart += CreateTask;
        }

        public void Activate()
        {
            // Requires a full bottle and runs at most once: _activated flips to true and destroing
            // follows it, so a second call is ignored.
            if (_activateCount <= BottleCount && !_activated)
            {
                _activated = !_activated;
                destroing  = _activated;
                StartCoroutine(DestroyLine());
            }
        }

        protected override bool DoClick(IHandlerVisitor visitor)
        {
            visitor.OnClick(this);
            return true;
        }

        /// <summary>
        /// Explosions are reported as handled without affecting the mower.
        /// </summary>
        protected override bool DoExplode(Explosion type)
        {
            return true;
        }

        void CreateTask()
        {
            // Unsubscribes first, so the task is created only for the first session start after
            // Initialize.
            SessionAssistant.OnSessionStart -= CreateTask;

            var logic = SessionAssistant.logic as CollectLevelLogic;
            // With level logic other than CollectLevelLogic no task exists, so the bottle is never
            // filled through a task.
            if (logic != null)
            {
                _activateTask         = new TargetHiddenTask(_targetColor, _activateCount);
                _activateTask.target  = this.gameObject.GetComponent<Transform>();
                _activateTask.OnUpdate   += OnTaskUpdate;
                _activateTask.OnComplete += OnTaskComplete;
                logic.AddTask(_activateTask);
            }
        }

        void UpdateBottle()
        {
            // Fill is a ratio: 3 collected of 5 needed gives 0.6.
            _bottle.GetLiquid().SetFilled((float)BottleCount / (float)_activateCount);
        }

        void OnTaskComplete(CollectingTask controlTask)
        {
            // Activate is called 0.2 seconds later through InvokeHelper and checks again that the
            // bottle is full.
            InvokeHelper.Invoke(Activate, 0.2f);
        }

        void OnTaskUpdate(CollectingTask controlTask)
        {
            BottleCount = controlTask.Collected;
        }

        IEnumerator DestroyLine()
        {
            SessionAssistant.main.animate++;
            SessionAssistant.main.matching++;
            _bottle.Hide();
            _blade.Show();

            yield return new WaitForSeconds(0.1f);

            this.artRootComponent.SetOrderLayer(1);
            this.artRootComponent.SetLayer("Particles");

            Slot currentSlot = this.parentSlot.slot;
            Slot targetSlot = GetNextSlot(currentSlot, _moveDirection);

            // The run stops at the board edge (a null slot) or at the first slot holding a block
            // ability, a block or an obstacle. currentSlot keeps the last slot actually reached,
            // so if the first neighbour is blocked, the final explosion happens on the starting
            // slot.
            while (targetSlot
                && !targetSlot.GetAbility<BlockAbility>()
                && !targetSlot.GetBlock()
                && !targetSlot.GetObstacle())
            {
                yield return MoveTo(targetSlot.transform.position);
                currentSlot = targetSlot;
                // Each slot is exploded with fire only after the mower arrives on it.
                targetSlot.ProcessExplode(Explosion.Fire);
                targetSlot = GetNextSlot(targetSlot, _moveDirection);
            }

            PoolManager pool = SessionAssistant.main.Pool;
            // The radius must be a valid index into BombCrushEffects.
            string effectPrefabName = Constants.BombCrushEffects[_destroyExplosionRadius];
            pool.Pop(effectPrefabName, new AutoPushParticleEffect.Memento()
            {
                position = transform.position,
                rotation = Quaternion.identity,
            });

            yield return _explosion.Do(currentSlot);

            CollectLawnmower();

            RemoveTask();
            SessionAssistant.main.matching--;
            SessionAssistant.main.animate--;
            Destroy(gameObject);
            yield return null;
        }

        void RemoveTask()
        {
            var logic = SessionAssistant.logic as CollectLevelLogic;
            if (logic != null)
            {
                logic.RemoveTask(_activateTask);
            }
        }

        IEnumerator MoveTo(Vector3 position)
        {
            // Vector3.MoveTowards never overshoots, so the position ends up exactly on the target
            // and the loop ends. Each step covers _moveSpeed * Time.deltaTime; for example, speed
            // 5 at 0.02 s moves 0.1 units per frame.
            while (transform.position != position)
            {
                transform.position = Vector3.MoveTowards(transform.position, position, _moveSpeed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
            }
        }

        Slot GetNextSlot(Slot currSlot, MoveDirection dir)
        {
            switch (dir)
            {
                case MoveDirection.Up:
                    return currSlot.topSlot;
                case MoveDirection.Down:
                    return currSlot.bottomSlot;
                case MoveDirection.Left:
                    return currSlot.leftSlot;
                case MoveDirection.Right:
                    return currSlot.rightSlot;
                // An unknown direction yields null, which ends the run in DestroyLine at once.
                default:
                    return null;
            }
        }

        void CollectLawnmower()
        {
            // Reports the mower itself as a collected Lawnmower item with the energy effect.
            LevelLogic levelLogic = SessionAssistant.logic;

            CollectItemData data = new CollectItemData();
            data.id = (int)CollectItemType.Lawnmower;
            data.item = gameObject.transform;
            data.bornPos = gameObject.transform.position;
            data.prefabName = "EnergyCollectEffect";
            levelLogic.Collect(data);
        }
    }
}
