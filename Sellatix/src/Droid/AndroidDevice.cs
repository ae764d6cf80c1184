using XLabs.Platform.Device;

namespace Sellatix.Droid
{
    /// <summary>
    /// The XLabs device: only its display, whose width PageTutorialViewModel reads.
    /// </summary>
    public class AndroidDevice : IDevice
    {
        public IDisplay Display { get; } = new AndroidDisplay();

        private class AndroidDisplay : IDisplay
        {
            public int Width => Android.Content.Res.Resources.System.DisplayMetrics.WidthPixels;
        }
    }
}
