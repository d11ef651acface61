/*
 * Dialogue object made of a default and a back dialogue object. Actions go to both of them, an
 * image change goes to the one chosen by sprite type, and the whole counts as playing while either
 * one is.
 */
using UnityEngine;

public class MultiSpriteDialogueGameObject : BaseDialogueGameObject
{
    public BaseDialogueGameObject defaultDialougeGameObject;
    public BaseDialogueGameObject backDialogueGameObject;

    public override void DoAction(DialogueObjectActionType actionType, string actionValue)
    {
        defaultDialougeGameObject.DoAction(actionType, actionValue);
        backDialogueGameObject.DoAction(actionType, actionValue);
    }

    public override void ChangeCharacterImage(DialogueGameObjectSpriteType spriteType, GameObject go)
    {
        var dialogueGameObject = GetDialogueGameObjectByType(spriteType);
        dialogueGameObject.ChangeCharacterImage(spriteType, go);
    }

    public override bool IsActionPlaying()
    {
        return defaultDialougeGameObject.IsActionPlaying() || backDialogueGameObject.IsActionPlaying();
    }

    BaseDialogueGameObject GetDialogueGameObjectByType(DialogueGameObjectSpriteType type)
    {
        // Only BackSprite is routed to the back object, and every other sprite type falls through
        // to the default object.
        switch (type)
        {
            case DialogueGameObjectSpriteType.BackSprite:
                return backDialogueGameObject;
            default:
                return defaultDialougeGameObject;
        }
    }
}
