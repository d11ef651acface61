/// <summary>
/// Concrete window whose creation step just runs the base CreateWindow.
/// </summary>
public class UISimpleWindow : UIBaseWindow {
    protected override void CreateWindow()
    {
        base.CreateWindow();
    }
}
