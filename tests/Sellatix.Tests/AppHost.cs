using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Sellatix.Droid;
using Sellatix.Mvvm;
using Sellatix.Pages;
using Xamarin.Forms;
using XLabs.Forms.Mvvm;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Sellatix.Tests
{
    /// <summary>
    /// Starts the app the way the Android host does, against the server stand-in, and lets tests
    /// pump the main-thread loop, read the console (the host's screen) and answer dialogs.
    /// </summary>
    static class AppHost
    {
        static readonly StringWriter output = new StringWriter();
        static readonly AnswerReader answers = new AnswerReader();
        static MainActivity activity;
        static SynchronizationContext mainContext;

        public static string Output { get { lock (output) return output.ToString(); } }

        public static void Answer(string line) => answers.Lines.Enqueue(line);

        /// <summary>
        /// Pumps the main loop on the test's thread, which stays the main thread afterwards: work
        /// the test starts then continues on the main loop, as a tap's would.
        /// </summary>
        public static bool WaitFor(Func<bool> done, int ms = 15000)
        {
            var result = Android.OS.Looper.RunUntil(() => { mainContext = SynchronizationContext.Current; return done(); }, ms);
            SynchronizationContext.SetSynchronizationContext(mainContext);
            return result;
        }

        /// <summary>Pumps the main loop until the call completes and returns its result.</summary>
        public static T Await<T>(Task<T> task)
        {
            Xunit.Assert.True(WaitFor(() => task.IsCompleted));
            return task.Result;
        }

        public static void Start()
        {
            WaitFor(() => true, 0);
            if (activity != null)
                return;
            EnsureServer();
            // The account store keeps its file in the data folder: the tests get their own.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(AppContext.BaseDirectory, "data"));
            Console.SetOut(TextWriter.Synchronized(output));
            Console.SetIn(answers);
            App.AccountManager.Delete("Sellatix");
            Restart();
        }

        /// <summary>Starts the app again, as a new launch of the activity does.</summary>
        public static void Restart()
        {
            var previous = Application.Current;
            activity = new MainActivity();
            activity.Create(null);
            WaitFor(() => Application.Current != previous && Application.Current.MainPage != null);
        }

        /// <summary>Shows a fresh login page and logs in through its view model.</summary>
        public static void Login(string username = "mario", string password = "mario123")
        {
            Start();
            App.AccountManager.Delete("Sellatix");
            Application.Current.MainPage = ViewFactory.CreatePage(typeof(LoginViewModel)) as Page;
            // Lets the page's appearing work, which runs on another thread, end before logging in.
            WaitFor(() => false, 500);
            var vm = (LoginViewModel)Application.Current.MainPage.BindingContext;
            vm.Username = username;
            vm.Password = password;
            vm.DoWork.Execute("Simple");
            if (!WaitFor(() => Application.Current.MainPage is MasterPage))
                throw new InvalidOperationException("Login failed: " + Output);
        }

        static void EnsureServer()
        {
            if (PortOpen())
                return;
            var root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "Sellatix.sln")))
                root = Path.GetDirectoryName(root);
            Process.Start("bash", Path.Combine(root, "stubs/Server/run") + " --setup").WaitForExit();
            Process.Start("bash", "-c \"bash '" + Path.Combine(root, "stubs/Server/run") + "' > /tmp/sellatix-server.log 2>&1\"");
            var until = DateTime.Now.AddMinutes(3);
            while (!PortOpen() && DateTime.Now < until)
                Thread.Sleep(500);
        }

        static bool PortOpen()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect("127.0.0.1", 443);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        class AnswerReader : TextReader
        {
            public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();

            public override string ReadLine() => Lines.TryDequeue(out var line) ? line : null;
        }
    }
}
