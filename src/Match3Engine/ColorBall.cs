/*
 * Chip that is cleared only by an explosion or by a neighbouring match of its own colour.
 * Initialize reads the colour from cell data and picks the matching sprite. Collect runs once and
 * starts a coroutine that reports the ball to the level logic. If the logic does not take it, the
 * coroutine plays a destroy animation, and then the ball detaches and is destroyed. The ball stays
 * in the field cache from Awake to OnDestroy.
 */
namespace Match3Engine
{

using System.Collections;
using DG.Tweening;
using Match3Engine.Builder.Resource;
using UnityEngine;
using UnityEngine.U2D;
using Random = System.Random;
using Core.Ability;
using Core.Ability.Interact;
using global::Core.InputModule.Handlers;
using Extension;
using Memento;

public class ColorBall : Chip
{
   
    #region SerializeFields

    [SerializeField] private SpriteRenderer bodyRenderer;

    #endregion

    private bool _destroyed;

    /// <summary>
    /// Colour index, used both as the sprite index and to compare with a neighbouring match's id;
    /// -1 until Initialize runs.
    /// </summary>
    [SerializeField] private int targetReactionColor = -1;

    protected override void Awake()
    {
        base.Awake();
        FieldAssistant.main.CacheItem(this);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        FieldAssistant.main.RemoveCachedItem(this);
    }

    public void Initialize(Match3Level.CellData data)
    {
        _destroyed = false;

        targetReactionColor = data.colorBallColor;

        var res = ResourceManager.GetResource<ColorBallResource>("Match3/ColorBallResource");

        bodyRenderer.sprite = res.sprites[targetReactionColor];
    }

    protected override bool DoClick(IHandlerVisitor visitor)
    {
        visitor.OnClick(this);
        return true;
    }

    protected override bool DoExplode(Explosion type)
    {
        return Collect();
    }

    /// <summary>
    /// For a ball of colour 2, a neighbouring match with id 2 collects it and returns true; any
    /// other id returns false.
    /// </summary>
    protected override bool DoMatchNear(int nearId)
    {
        bool res = false;
        if (nearId == targetReactionColor)
        {
            res = Collect();
        }

        return res;
    }

    /// <summary>
    /// Returns true only on the first call; later calls find _destroyed set and start nothing.
    /// </summary>
    private bool Collect()
    {
        var hasExecuted = false;

        if (!_destroyed)
        {
            _destroyed = !_destroyed;
            hasExecuted = true;
            StartCoroutine(CollectRoutine());
        }

        return hasExecuted;
    }

    private IEnumerator CollectRoutine()
    {
        // The ball counts as an ongoing match until any destroy animation finishes, and the count
        // drops before the ball is removed.
        SessionAssistant.main.matching++;

        LevelLogic logic = SessionAssistant.logic;

        var data = new CollectItemData
            {
                id = id,

                item = transform,
                bornPos = transform.position,
                prefabName = $"ColorBallCollectEffect_{targetReactionColor}",

                upScale = 1f
            };

        bool collecting = logic.Collect(data);

        if (!collecting)
        {
            animations.PlayDestroyAnimation(animController);
            AudioAssistant.Shot("ChipCrush");
            yield return new WaitWhile(() => { return animController.isPlaying; });
        }

        SessionAssistant.main.matching--;

        ParentRemove();

        Destroy(gameObject);
    }
}
}
