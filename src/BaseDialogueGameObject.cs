/*
 * Abstract component for a dialogue participant. It runs an action by type and value, swaps its
 * character image for a sprite type, and reports whether an action is still playing.
 */
using UnityEngine;

public abstract class BaseDialogueGameObject : MonoBehaviour
{
    public abstract void DoAction(DialogueObjectActionType actionType, string actionValue);

    public abstract void ChangeCharacterImage(DialogueGameObjectSpriteType spriteType, GameObject go);

    public abstract bool IsActionPlaying();
}
