/*
 * Ability for a panther target that returns false for every interaction except a click, which is
 * passed to the handler visitor. Collect reports the target to the level logic with a collect
 * effect, detaches the ability from its root and destroys the object.
 */
namespace Match3Engine.Abilities
{
using UnityEngine;
using Core.Ability;
using Core.Ability.Interact;
using global::Core.InputModule.Handlers;
using Memento;

public class PantherTargetAbility : Ability
{
    [SerializeField]
    private SpriteRenderer _bodyRenderer;

    /// <summary>
    /// The ability is removed from its root before the GameObject is destroyed, so the root no
    /// longer holds it.
    /// </summary>
    public void Collect()
    {
        var logic = SessionAssistant.logic;

        var data = new CollectItemData()
        {
            id = 1014,
            item = transform,
            bornPos = transform.position,
            prefabName = "PantherCollectEffect"
        };

        logic.Collect(data);
        
        GetRoot().RemoveAbility<PantherTargetAbility>(this);
        Destroy(gameObject);
    }

    public override void OnFocused()
    {
    }

    public override void OnUnfocused()
    {
    }

    public override int GetLayer()
    {
        return _bodyRenderer.sortingOrder;
    }

    /// <summary>
    /// Left empty, so GetLayer keeps returning the body renderer's own sorting order whatever layer
    /// is requested.
    /// </summary>
    public override void SetLayer(int layer)
    {
    }

    public override bool OnExplode(Explosion type)
    {
        return false;
    }

    public override bool OnMatch()
    {
        return false;
    }

    public override bool OnMatchNear(int nearId)
    {
        return false;
    }

    public override bool OnMove(IHandlerVisitor visitor, Vector3 position)
    {
        return false;
    }

    public override bool OnPressDown(IHandlerVisitor visitor)
    {
        return false;
    }

    public override bool OnPressUp(IHandlerVisitor visitor)
    {
        return false;
    }

    public override bool OnClick(IHandlerVisitor visitor)
    {
        visitor.OnClick(this);

        return true;
    }

    public override bool OnSwap(IHandlerVisitor visitor, Side swapSide)
    {
        return false;
    }
}
}
