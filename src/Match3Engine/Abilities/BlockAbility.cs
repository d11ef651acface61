/*
 * Multi-hit block: Initialize sets its power and skin and adds it to the field cache, and a
 * neighbouring match or an explosion calls Attack, which removes one power level per session
 * event. At zero power the block reports itself to the level logic, clears its field cell,
 * detaches from its root and destroys itself. Otherwise it plays a crush animation and shows the
 * weaker skin. OnDestroy removes the cache entry.
 */
namespace Match3Engine.Abilities
{
using System;
using Match3Engine.Extension;
using Core.Ability;
using Core.Ability.Interact;
using global::Core.InputModule.Handlers;
using Match3Engine.ObjectPool;
using Memento;
using UnityEngine;

public class BlockAbility : Ability
{
    [SerializeField] private SpriteRenderer _skinRenderer;

    [SerializeField] private Animation _animationController;

    [SerializeField] private Sprite[] _skinList;

    /// <summary>
    /// Remaining hits; the skin shown is _skinList[_powerLevel - 1].
    /// </summary>
    private int _powerLevel;
    /// <summary>
    /// True only while an Attack call runs, so a nested Attack raised during it is ignored.
    /// </summary>
    private bool _processing;

    /// <summary>
    /// Session event count of the last hit or focus; Attack acts only once the count has moved past
    /// it.
    /// </summary>
    private int _eventCountBorn;

    /// <summary>
    /// power must lie in 1.._skinList.Length; with three skins, power 3 shows _skinList[2].
    /// </summary>
    public void Initialize(int power)
    {
        _processing = false;
        if (0 < power)
        {
            if (power - 1 < _skinList.Length)
            {
                _powerLevel = power;
                SetSkin(_powerLevel - 1);
            }
            else
            {
                throw new ArgumentOutOfRangeException("Power must be < power sprites list.");
            }
        }
        else
        {
            throw new ArgumentOutOfRangeException("Power must be > 0!");
        }

        FieldAssistant.main.CacheItem(this);
    }

    public override void OnFocused()
    {
        // Stamping the current count keeps the event that focused the block from also damaging it.
        _eventCountBorn = SessionAssistant.EventCount;
    }

    public override void OnUnfocused()
    {
    }

    public override int GetLayer()
    {
        return _skinRenderer.sortingOrder;
    }

    public override void SetLayer(int layer)
    {
        _skinRenderer.sortingOrder = layer;
    }

    public override bool OnMatch()
    {
        return true;
    }

    public override bool OnMatchNear(int nearId)
    {
        Attack();
        return true;
    }

    public override bool OnExplode(Explosion type)
    {
        Attack();
        return true;
    }

    public override bool OnPressDown(IHandlerVisitor visitor)
    {
        return true;
    }

    public override bool OnPressUp(IHandlerVisitor visitor)
    {
        return true;
    }

    public override bool OnClick(IHandlerVisitor visitor)
    {
        visitor.OnClick(this);

        return true;
    }

    public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
    {
        visitor.OnSwap(this, swapSide);

        return true;
    }

    public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
    {
        return true;
    }

    /// <summary>
    /// With power 2, a hit in a new event drops it to 1 and shows _skinList[0]; a hit in a later
    /// event drops it to 0 and collects the block. Further hits in the same event are ignored.
    /// </summary>
    public void Attack()
    {
        if (_eventCountBorn < SessionAssistant.EventCount && SessionAssistant.IsPlaying &&
            !_processing)
        {
            _processing = !_processing;

            _eventCountBorn = SessionAssistant.EventCount;

            AudioAssistant.Shot("BlockCrush");

            if (0 >= --_powerLevel)
            {
                LevelLogic logic = SessionAssistant.logic;

                var data = new CollectItemData
                {
                    id = 27,

                    item = transform,
                    bornPos = transform.position,
                    prefabName = "BlockCollectEffect",
                };

                logic.Collect(data);

                // Cleared so the field no longer treats this cell as blocked.
                FieldAssistant.main.field.blocks[X, Y] = 0;

                GetRoot().RemoveAbility<BlockAbility>(this);
                Destroy(gameObject);
            }
            else
            {
                _animationController.PlayAnimation("BlockCrush");
                SetSkin(_powerLevel - 1);
            }

            // Unity destroys the object only at the end of the frame, so transform is still
            // readable here.
            SessionAssistant.main.Pool.Pop(
                "BlockCrush",
                new AutoPushParticleEffect.Memento { position = transform.position, rotation = Quaternion.identity });

            _processing = !_processing;
        }
    }

    private void SetSkin(int skin)
    {
        _skinRenderer.sprite = _skinList[skin];
    }

    private void OnDestroy()
    {
        FieldAssistant.main.RemoveCachedItem(this);
    }
    }
}
