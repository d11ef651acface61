using UnityEngine;

/// <summary>
/// The window of the match-3 tutorials: the mask that darkens the field around the taught items,
/// and root, where tutorial steps place their items.
/// </summary>
public class UIMatch3FUEWindow : UIBaseWindow
{
    public UIFUEMaskController mask;

    public Transform root;

    public override void TryCloseWindowByEscapeButton()
    {
        // A tutorial step cannot be skipped with the escape key.
    }
}
