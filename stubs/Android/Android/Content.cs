// Stand-in for the Android platform (Android.Content, Android.Content.Res): not a rebuilt Android, just enough for
// Sellatix's Droid code to run.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content.Res;

namespace Android.Content
{
    /// <summary>
    /// An app's context. Its resources and assets are the ones shipped with the assembly that defines the
    /// context's class: the Resource class named by that assembly's [ResourceDesigner] attribute, and the
    /// Resources/ and Assets/ folders copied next to it.
    /// </summary>
    public class Context : Java.Lang.Object
    {
        Resources resources;
        AssetManager assets;

        public Resources Resources => resources ?? (resources = Resources.ForPackage(GetType().Assembly));

        public AssetManager Assets => assets ?? (assets = new AssetManager(Path.Combine(Resources.PackageDirectory ?? AppContext.BaseDirectory, "Assets")));
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        static readonly Util.DisplayMetrics metrics = new Util.DisplayMetrics();
        static Resources system;

        readonly Type resourceClass;

        internal Resources(Type resourceClass, string packageDirectory)
        {
            this.resourceClass = resourceClass;
            PackageDirectory = packageDirectory;
        }

        /// <summary>The system's resources: the screen metrics, no app resources.</summary>
        public static Resources System => system ?? (system = new Resources(null, null));

        public Util.DisplayMetrics DisplayMetrics => metrics;

        internal string PackageDirectory { get; }

        internal static Resources ForPackage(Assembly assembly)
        {
            var designer = assembly.GetCustomAttribute<Runtime.ResourceDesignerAttribute>();
            var type = designer == null ? null : assembly.GetType(designer.FullName);
            string directory = string.IsNullOrEmpty(assembly.Location) ? AppContext.BaseDirectory : Path.GetDirectoryName(assembly.Location);
            return new Resources(type, directory);
        }

        /// <summary>The id of the resource of the given type ("drawable", "layout", "id") and name; 0 when absent.</summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var field = resourceClass?.GetNestedType(Capitalize(defType))?.GetField(name ?? "", BindingFlags.Public | BindingFlags.Static);
            return field == null ? 0 : (int)field.GetValue(null);
        }

        /// <summary>The name of the resource with this id, e.g. "slidemenuheader"; null when the id is unknown.</summary>
        public string GetResourceEntryName(int resid) => Find(resid)?.Name;

        /// <summary>The type of the resource with this id, e.g. "layout"; null when the id is unknown.</summary>
        public string GetResourceTypeName(int resid) => Find(resid)?.DeclaringType.Name.ToLowerInvariant();

        /// <summary>The drawable with this id, decoded from Resources/drawable; null when there is none.</summary>
        public Graphics.Drawables.Drawable GetDrawable(int id)
        {
            var bitmap = Graphics.BitmapFactory.DecodeResource(this, id);
            return bitmap == null ? null : new Graphics.Drawables.BitmapDrawable(bitmap);
        }

        /// <summary>The file that holds the resource with this id (Resources/&lt;type&gt;/&lt;name&gt;.*), or null.</summary>
        internal string GetResourceFile(int resid)
        {
            var field = Find(resid);
            if (field == null || PackageDirectory == null)
                return null;
            var folder = Path.Combine(PackageDirectory, "Resources", field.DeclaringType.Name.ToLowerInvariant());
            if (!Directory.Exists(folder))
                return null;
            return Directory.GetFiles(folder, field.Name + ".*").OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        FieldInfo Find(int resid)
        {
            if (resourceClass == null)
                return null;
            foreach (var nested in resourceClass.GetNestedTypes())
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (field.FieldType == typeof(int) && (int)field.GetValue(null) == resid)
                        return field;
            return null;
        }

        static string Capitalize(string s) => string.IsNullOrEmpty(s) ? s : char.ToUpperInvariant(s[0]) + s.Substring(1);
    }

    /// <summary>The app's Assets folder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal AssetManager(string directory)
        {
            Directory = directory;
        }

        internal string Directory { get; }

        /// <summary>Opens an asset file for reading; FileNotFoundException when there is none.</summary>
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Directory, fileName));
    }
}
