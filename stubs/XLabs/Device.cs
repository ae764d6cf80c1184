// Stand-in for the XLabs library (XLabs.Platform.Device): only the members Sellatix calls.
namespace XLabs.Platform.Device
{
    public interface IDevice
    {
        IDisplay Display { get; }
    }

    public interface IDisplay
    {
        /// <summary>
        /// Screen width in pixels.
        /// </summary>
        int Width { get; }
    }
}
