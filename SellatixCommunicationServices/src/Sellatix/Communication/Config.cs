/*
 * App type that each new request copies when it is constructed.
 */
namespace Sellatix.Communication
{
    public static class Config
    {
		public static string AppType = "Android";
    }
}
