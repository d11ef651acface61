using UnityEngine;

/// <summary>
/// A building's object in the location. Its skins are child objects named after the skins and
/// only the current one is active; craft stages are the children of craftRoot.
/// </summary>
public class BuildingGameObject : MonoBehaviour
{
    public string buildingName;

    public BuildingInteract buildingInteract;

    public Transform iconAttachPoint;

    public Transform skinsRoot;

    public Transform craftRoot;

    [System.NonSerialized]
    public Building Parent;

    private string _currentSkin;

    private void Awake()
    {
        if (buildingInteract == null)
            buildingInteract = GetComponent<BuildingInteract>();
        if (iconAttachPoint == null)
            iconAttachPoint = transform;
        if (skinsRoot == null)
            skinsRoot = transform;
        if (string.IsNullOrEmpty(buildingName))
            buildingName = name;
    }

    /// <summary>
    /// Shows the skin unless it is already shown.
    /// </summary>
    public void UpdateSkin(string skinName, BuildingTransitionType transitionType)
    {
        if (skinName == _currentSkin)
            return;
        ForceUpdateSkin(skinName, transitionType);
    }

    /// <summary>
    /// Shows the skin and plays the transition animations that match this change.
    /// </summary>
    public void ForceUpdateSkin(string skinName, BuildingTransitionType transitionType)
    {
        _currentSkin = skinName;

        foreach (Transform child in skinsRoot)
        {
            if (IsSkinName(child.name))
                child.gameObject.SetActive(child.name == skinName);
        }

        if (Parent == null)
            return;

        foreach (BuildingTransitionAnimation transition in GetComponentsInChildren<BuildingTransitionAnimation>(true))
        {
            if (transition.ShouldPlay(transitionType, Parent.CurrentState, skinName))
                transition.PlayAnimation();
        }
    }

    public void UpdateCraft(string stageName)
    {
        if (craftRoot == null)
            return;
        foreach (Transform child in craftRoot)
            child.gameObject.SetActive(child.name == stageName);
    }

    public void AimCamera()
    {
        CameraController cameraController = CameraController.Instance;
        if (cameraController != null)
            cameraController.MoveCameraByTargetPosition(transform.position, cameraController.defaultLerpValue);
    }

    private bool IsSkinName(string childName)
    {
        if (Parent == null)
            return false;
        return (Parent.DefaultSkin != null && Parent.DefaultSkin.Name == childName)
            || (Parent.SkinOptions != null && Parent.SkinOptions.ContainsKey(childName))
            || (Parent.SkinProgress != null && Parent.SkinProgress.ContainsKey(childName));
    }
}
