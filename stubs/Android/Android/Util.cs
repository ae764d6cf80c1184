// Stand-in for the Android platform (Android.Util): not a rebuilt Android, just enough for Sellatix's Droid code to run.
namespace Android.Util
{
    /// <summary>The screen this stand-in plays: 1080 x 1920 pixels at density 3 (360 x 640 dp).</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 3f;

        public int WidthPixels { get; set; } = 1080;

        public int HeightPixels { get; set; } = 1920;
    }
}
