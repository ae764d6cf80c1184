// Stand-in for the Android platform (Java.Lang): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;

namespace Java.Lang
{
    /// <summary>Base of every Android object; disposing releases nothing here but runs Dispose(bool) once.</summary>
    public class Object : IDisposable
    {
        bool disposed;

        public void Dispose()
        {
            if (disposed)
                return;
            disposed = true;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, System.Exception inner) : base(message, inner) { }
    }

    public class RuntimeException : Throwable
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, System.Exception inner) : base(message, inner) { }
    }
}
