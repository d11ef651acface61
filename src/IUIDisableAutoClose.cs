/// <summary>
/// Marks a window that UIMainController.AutoCloseAllWindow leaves open.
/// </summary>
public interface IUIDisableAutoClose
{
}
