// Stand-in for the OneSignal SDK (Com.OneSignal): only the members Sellatix names.
namespace Com.OneSignal
{
    public static class OneSignal
    {
        public enum LOG_LEVEL
        {
            NONE,
            FATAL,
            ERROR,
            WARN,
            INFO,
            DEBUG,
            VERBOSE
        }
    }
}
