namespace Core.InputModule.DeviceImplementation
{
    /// <summary>
    /// Reads one kind of input device once a frame and hands its pointer on.
    /// </summary>
    public interface IDeviceImplementation
    {
        void Handle();
    }
}
