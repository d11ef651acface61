/*
 * Base for effects played on a building transition. ShouldPlay requires the transition type, the
 * new state and the skin name all to match the configured targets, and subclasses implement
 * PlayAnimation.
 */
using UnityEngine;

public abstract class BuildingTransitionAnimation : MonoBehaviour
{
    public BuildingTransitionType targetType;
    public Building.State targetState;
    public string targetSkinName;

    public virtual bool ShouldPlay(
        BuildingTransitionType type,
        Building.State newState,
        string newSkinName)
    {
        if (this.targetType != type)
            return false;
        if (this.targetState != newState)
            return false;
        // The comparison is exact, so an empty target skin name matches only an empty new name,
        // not a null one.
        if (this.targetSkinName != newSkinName)
            return false;
        return string.IsNullOrEmpty(this.targetSkinName) || this.targetSkinName.Equals(newSkinName);
    }

    public abstract void PlayAnimation();
}
