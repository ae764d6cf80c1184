/*
 * Report extension that the request code calls when handling failures.
 */
using System;

namespace Sellatix
{
    public static class ExceptionExtensions
    {
        public static void Report(this Exception e)
        {
        }
    }
}
