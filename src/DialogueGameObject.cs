using UnityEngine;

/// <summary>
/// A character picture of the dialogue window: shown, hidden or animated by cutscene nodes, with
/// its picture swapped for a prefab from the dialogue prefabs.
/// </summary>
public class DialogueGameObject : BaseDialogueGameObject
{
    public Animator animator;

    /// <summary>
    /// Where the character picture is placed; this object when unset.
    /// </summary>
    public Transform imageRoot;

    private GameObject _image;
    private bool _playing;

    public override void DoAction(DialogueObjectActionType actionType, string actionValue)
    {
        switch (actionType)
        {
            case DialogueObjectActionType.Hide:
                _playing = false;
                gameObject.SetActive(false);
                break;
            case DialogueObjectActionType.Show:
            case DialogueObjectActionType.Animation:
                gameObject.SetActive(true);
                _playing = !string.IsNullOrEmpty(actionValue) && animator != null;
                if (_playing)
                    animator.Play(actionValue);
                break;
        }
    }

    public override void ChangeCharacterImage(DialogueGameObjectSpriteType spriteType, GameObject go)
    {
        if (_image != null)
            Destroy(_image);
        _image = go != null ? Instantiate(go, imageRoot != null ? imageRoot : transform, false) : null;
    }

    /// <summary>
    /// True until the animation started by the last action has played once.
    /// </summary>
    public override bool IsActionPlaying()
    {
        if (_playing && (!gameObject.activeInHierarchy || animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f))
            _playing = false;
        return _playing;
    }
}
