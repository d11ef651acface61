/// <summary>
/// Default sounds AudioManager.PlayDefaultUISound maps to clip names in the UI audio container.
/// </summary>
public enum AudioClipType
{
    None,
    DefaultButton,
    DefaultClick,
    DefaultCloseButton,
    DefaultWindowClose,
    DefaultWindowOpen,
    AppearObject,
    AppearRoads,
    ApprearPlants
}
