using UnityEngine;

/// <summary>
/// A UI element that tutorials find by Id through UIMainController.anchorController.
/// </summary>
public interface IAnchor
{
    string Id { get; set; }

    Transform Position { get; set; }
}
