/// <summary>
/// Why a building's skin changes, so transition animations can pick the changes they play for.
/// </summary>
public enum BuildingTransitionType
{
    None,
    Progress,
    MakeCustomizable,
    FreeCustomization,
    FromCustomize
}
