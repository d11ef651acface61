/*
 * Chip with one to three health points. It loses a point to each explosion, but to a neighbouring
 * match only when it is down to its last point. A lock holds further attacks while a hit resolves.
 * A non-lethal hit shows the next sprite and releases the lock after 0.1 s. A lethal hit waits 0.1
 * s and reports the box to the level logic, plays a destroy animation if the logic does not take
 * it, and destroys the object.
 */
namespace Match3Engine
{

using System;
using System.Collections;
using DG.Tweening;
using Match3Engine.Abilities;
using Match3Engine.ObjectPool;
using UnityEngine;
using Random = UnityEngine.Random;
using Core.Ability;
using Core.Ability.Interact;
using global::Core.InputModule.Handlers;
using Extension;
using Memento;

public class HeartBox : Chip
{
    public const int MinHP = 0;
    public const int MaxHP = 3;
    

    /// <summary>
    /// Highest health at which a neighbouring match still damages the box.
    /// </summary>
    public const int MatchNearReactThreshold = 1;

    #region SerializeFields

    [SerializeField] private SpriteRenderer _bodyRenderer;

    #endregion

    #region Sprite list

    [SerializeField] private Sprite[] _stageList;

    #endregion

    /// <summary>
    /// True while more than one point remains, which is also when neighbouring matches have no
    /// effect.
    /// </summary>
    public bool StoneBlocked => 1 < _healthPoint;

    private int _healthPoint;
    /// <summary>
    /// Set from the start of a hit until AttackRoutine releases it; after a lethal hit it stays
    /// set, so no further hits land.
    /// </summary>
    private bool _attackBlocked;

    /// <summary>
    /// hp is clamped to 1..3. The sprite for hp n is _stageList[n - 1], so the list needs MaxHP
    /// entries.
    /// </summary>
    public void Initialize(int hp)
    {
        _attackBlocked = false;
        _healthPoint = Mathf.Clamp(hp, Mathf.Max(MinHP, 1), MaxHP);

        SetStage(_healthPoint - 1);
    }

    public void Attack(int attackPoint)
    {
        if (!_attackBlocked && 0 < _healthPoint)
        {
            _attackBlocked = !_attackBlocked;

            // At 3 points, an attack of 1 leaves 2 and shows _stageList[1]; an attack of 2 or more
            // at 2 points sets 0 and collects.
            if (0 < _healthPoint - attackPoint)
            {
                _healthPoint -= attackPoint;
                StartCoroutine(AttackRoutine());
            }
            else
            {
                _healthPoint = 0;
                StartCoroutine(CollectHeartRoutine());
            }
        }
    }

    protected override bool DoMatchNear(int nearId)
    {
        if (_healthPoint <= MatchNearReactThreshold)
        {
            Attack(1);
        }

        // Returns true even when the hit is skipped.
        return true;
    }

    protected override bool DoExplode(Explosion type)
    {
        Attack(1);
        return true;
    }

    protected override bool DoClick(IHandlerVisitor visitor)
    {
        visitor.OnClick(this);
        return true;
    }

    private void SetStage(int stage)
    {
        _bodyRenderer.sprite = _stageList[stage];
    }

    private IEnumerator AttackRoutine()
    {
        AudioAssistant.Shot("BlockCrush");

        SessionAssistant.main.Pool.Pop("StoneHeartCrash",
            new AutoPushParticleEffect.Memento{ position = transform.position, rotation = Quaternion.identity });

        SetStage(_healthPoint - 1);

        yield return new WaitForSeconds(.1f);

        _attackBlocked = !_attackBlocked;
    }

    private IEnumerator CollectHeartRoutine()
    {
        yield return new WaitForSeconds(.1f);

        LevelLogic logic = SessionAssistant.logic;

        var data = new CollectItemData
            {
                id = id,

                item = transform,
                bornPos = transform.position,
                prefabName = "HeartBoxCollectEffect",

                upScale = 1f
            };

        bool collecting = logic.Collect(data);
        if (!collecting)
        {
            if (animations.PlayDestroyAnimation(animController))
            {
                yield return new WaitWhile(() => { return animController.isPlaying; });
            }
        }

        Destroy(gameObject);
    }
}
}
