// Stand-in for the Android platform (Android.Media): not a rebuilt Android, just enough for Sellatix's Droid code to run.
namespace Android.Media
{
    /// <summary>Only named as a field type by AudioService, which never creates one.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
    }
}
