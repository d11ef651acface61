using UnityEngine;

/// <summary>
/// The layer of the game screen that holds the icons shown over buildings.
/// </summary>
public class UIBuildingIconsContainer : MonoBehaviour
{
}
