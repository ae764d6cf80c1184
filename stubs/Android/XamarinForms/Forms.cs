// Stand-in for the Android platform (Xamarin.Forms.Platform.Android: Xamarin.Forms.Forms, ExportRenderer and the
// platform services Forms.Init installs): not a rebuilt Android, just enough for Sellatix's Droid code to run.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using ALooper = Android.OS.Looper;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        static readonly List<Uri> openedUris = new List<Uri>();

        public static global::Android.Content.Context Context { get; private set; }

        public static bool IsInitialized { get; private set; }

        /// <summary>The addresses Device.OpenUri handed to the phone (each also printed as "[APRI] uri").</summary>
        public static IReadOnlyList<Uri> OpenedUris
        {
            get
            {
                lock (openedUris)
                    return openedUris.ToList();
            }
        }

        /// <summary>
        /// Starts Xamarin.Forms on this platform: the calling thread becomes the main thread, Device gets the
        /// Android platform services and screen, DependencyService the system resources, and the [ExportRenderer]
        /// renderers of the loaded assemblies (this one's first, the app's over them) go to Xamarin.Forms' Registrar.
        /// </summary>
        public static void Init(global::Android.Content.Context activity, global::Android.OS.Bundle bundle)
        {
            ALooper.Prepare();
            Context = activity;
            // This stub always sets the Phone idiom, while Xamarin.Forms on Android picks Tablet
            // when the screen's smallest width is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            Device.PlatformServices = new AndroidPlatformServices(activity.GetType().Assembly);
            Device.Info = new AndroidDeviceInfo(activity.Resources.DisplayMetrics);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        sealed class AndroidPlatformServices : IPlatformServices
        {
            readonly Assembly app;

            public AndroidPlatformServices(Assembly app)
            {
                this.app = app;
            }

            public bool IsInvokeRequired => ALooper.IsInvokeRequired;

            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// This is always Light here, while Xamarin.Forms on Android follows the system's night
            /// mode.
            /// </summary>
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => ALooper.Post(action, TimeSpan.Zero);

            public Ticker CreateTicker() => new LooperTicker();

            /// <summary>The app's assemblies, all of them loaded, as they are in an installed app.</summary>
            public Assembly[] GetAssemblies()
            {
                // Xamarin.Forms on Android returns only the domain's loaded assemblies. This stub
                // first loads every assembly the app references, directly or not, so their
                // ExportRenderer attributes are found. It skips names already seen and any
                // reference whose load throws an IOException.
                var seen = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
                var pending = new Stack<Assembly>(new[] { app });
                while (pending.Count > 0)
                {
                    foreach (var reference in pending.Pop().GetReferencedAssemblies())
                    {
                        if (!seen.Add(reference.Name))
                            continue;
                        try
                        {
                            pending.Push(Assembly.Load(reference));
                        }
                        catch (IOException)
                        {
                        }
                    }
                }
                return AppDomain.CurrentDomain.GetAssemblies();
            }

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using (var md5 = MD5.Create())
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
            {
                // This stub gives one fixed size per name and ignores targetElementType, which
                // Xamarin.Forms on Android uses to size Default.
                switch (size)
                {
                    case NamedSize.Micro: return 10;
                    case NamedSize.Small: return 14;
                    case NamedSize.Medium: return 17;
                    case NamedSize.Large: return 22;
                    case NamedSize.Body: return 16;
                    case NamedSize.Caption: return 12;
                    case NamedSize.Header: return 96;
                    case NamedSize.Subtitle: return 16;
                    case NamedSize.Title: return 24;
                    default: return 14;
                }
            }

            /// <summary>
            /// This stub ignores the name, while Xamarin.Forms on Android looks up the named
            /// platform colors.
            /// </summary>
            public Color GetNamedColor(string name) => Color.Default;

            public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
            {
                var response = await global::Android.Network.Client.GetAsync(uri, cancellationToken).ConfigureAwait(false);
                return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
            }

            public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage(IsolatedStorageFile.GetUserStoreForApplication());

            /// <summary>The phone opens the address in its browser: here it is printed and recorded.</summary>
            public void OpenUriAction(Uri uri)
            {
                lock (openedUris)
                    openedUris.Add(uri);
                Console.WriteLine($"[APRI] {uri}");
            }

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                void Tick()
                {
                    if (callback())
                        ALooper.Post(Tick, interval);
                }
                ALooper.Post(Tick, interval);
            }

            public void QuitApplication() => ALooper.Quit();

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                Platform.Android.Platform.GetNativeSize(view, widthConstraint, heightConstraint);
        }

        /// <summary>Animation frames every 16 ms on the main thread while an animation runs.</summary>
        sealed class LooperTicker : Ticker
        {
            int generation;
            bool enabled;

            /// <summary>
            /// Xamarin.Forms on Android ticks with the display's frames through a ValueAnimator,
            /// while this stub posts a frame every 16 ms.
            /// </summary>
            protected override void EnableTimer()
            {
                enabled = true;
                int current = ++generation;
                void Frame()
                {
                    if (!enabled || current != generation)
                        return;
                    SendSignals();
                    ALooper.Post(Frame, TimeSpan.FromMilliseconds(16));
                }
                ALooper.Post(Frame, TimeSpan.FromMilliseconds(16));
            }

            protected override void DisableTimer() => enabled = false;
        }

        sealed class AndroidDeviceInfo : DeviceInfo
        {
            readonly global::Android.Util.DisplayMetrics metrics;

            public AndroidDeviceInfo(global::Android.Util.DisplayMetrics metrics)
            {
                this.metrics = metrics;
            }

            public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);

            public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);

            public override double ScalingFactor => metrics.Density;
        }

        /// <summary>The platform's text styles behind Device.Styles.</summary>
        sealed class SystemResourcesProvider : ISystemResourcesProvider
        {
            /// <summary>
            /// These are fixed sizes here, while Xamarin.Forms on Android builds these styles from
            /// the theme's text appearances.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary
            {
                [Device.Styles.TitleStyleKey] = TextStyle(22),
                [Device.Styles.SubtitleStyleKey] = TextStyle(18),
                [Device.Styles.BodyStyleKey] = TextStyle(14),
                [Device.Styles.CaptionStyleKey] = TextStyle(12),
                [Device.Styles.ListItemTextStyleKey] = TextStyle(16),
                [Device.Styles.ListItemDetailTextStyleKey] = TextStyle(14),
            };

            static Style TextStyle(double size) => new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
        }

        /// <summary>The app's private storage.</summary>
        sealed class AppStorage : IIsolatedStorageFile
        {
            readonly IsolatedStorageFile store;

            public AppStorage(IsolatedStorageFile store)
            {
                this.store = store;
            }

            public Task CreateDirectoryAsync(string path)
            {
                store.CreateDirectory(path);
                return Task.CompletedTask;
            }

            public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(store.DirectoryExists(path));

            public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(store.FileExists(path));

            public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(store.GetLastWriteTime(path));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) =>
                Task.FromResult<Stream>(store.OpenFile(path, mode, access));

            public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) =>
                Task.FromResult<Stream>(store.OpenFile(path, mode, access, share));
        }
    }
}
