using BackOfficeSDK;

/// <summary>
/// The Dorbero backoffice SDK's settings that the game changes at run time.
/// </summary>
public class DorberoBackOfficeController : MonoSingleton<DorberoBackOfficeController>
{
    private bool _logEnable;

    /// <summary>
    /// Turns the SDK's own logging on or off.
    /// </summary>
    public bool LogEnable
    {
        get { return _logEnable; }
        set
        {
            _logEnable = value;
            BackOffice.LogEnable = value;
        }
    }
}
