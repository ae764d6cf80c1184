// Stand-in for the Android platform (Android.Runtime): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;

namespace Android.Runtime
{
    /// <summary>Names the app's generated Resource class (Resources/Resource.designer.cs puts it on the assembly).</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }
}
