/*
 * Shared helpers for the tests. Priv reads, writes and calls members by name through reflection.
 * Windows finds and closes top-level windows by title through native calls, so a modal box cannot
 * block a test. Paths points the program's settings at a new temporary folder that holds its own
 * copy of the database. Tests run one at a time because they share Settings.Default, the program's
 * static fields and the windows on screen.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using ReinsNippou2011.Properties;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ReinsNippou2011.Tests
{
    /// <summary>Private members of the program's classes, reached by name.</summary>
    internal static class Priv
    {
        /// <summary>
        /// Covers public and non-public, instance and static members, so private fields and event
        /// handlers can be reached.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        public static object Call(object target, string name, params object[] args)
        {
            // A Type as target reaches static members of that type, and any other object reaches
            // its own instance members. The name must match exactly one method: GetMethod throws
            // when there are overloads and returns null when nothing matches.
            Type type = target as Type ?? target.GetType();
            // The inner exception is rethrown, so a test sees the exception the called method
            // threw rather than the reflection wrapper.
            try { return type.GetMethod(name, All).Invoke(target is Type ? null : target, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        public static T Get<T>(object target, string name)
        {
            Type type = target as Type ?? target.GetType();
            return (T)type.GetField(name, All).GetValue(target is Type ? null : target);
        }

        public static void Set(object target, string name, object value)
        {
            Type type = target as Type ?? target.GetType();
            type.GetField(name, All).SetValue(target is Type ? null : target, value);
        }
    }

    /// <summary>Windows on this X display, through the user32 stand-in the watcher uses.</summary>
    internal static class Windows
    {
        [DllImport("libuser32.so", CharSet = CharSet.Auto)]
        static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("libuser32.so")]
        static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        public static bool Exists(string title) { return FindWindow(null, title) != IntPtr.Zero; }

        /// <summary>Waits for a window with this title other than the one given; zero when none came.</summary>
        public static IntPtr WaitForNew(string title, IntPtr previous, int ms)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                // A handle equal to previous is skipped, so a leftover window with the same title
                // is not taken for the new one.
                IntPtr w = FindWindow(null, title);
                if (w != IntPtr.Zero && w != previous) return w;
                Thread.Sleep(100);
            }
            return IntPtr.Zero;
        }

        public static void Close(IntPtr window) { SendMessage(window, 0x10, IntPtr.Zero, IntPtr.Zero); }

        public static bool WaitFor(string title, int ms)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < ms)
            {
                if (Exists(title)) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        public static bool Close(string title, int ms)
        {
            if (!WaitFor(title, ms)) return false;
            SendMessage(FindWindow(null, title), 0x10, IntPtr.Zero, IntPtr.Zero);
            return true;
        }

        /// <summary>Closes every window with one of these titles (message boxes) until disposed; counts them.</summary>
        public sealed class Dismisser : IDisposable
        {
            /// <summary>
            /// Volatile, so the loop on the worker thread sees the stop flag that Dispose sets.
            /// </summary>
            volatile bool stop;
            readonly Thread thread;
            public int Closed;

            public Dismisser(params string[] titles)
            {
                thread = new Thread(() =>
                {
                    while (!stop)
                    {
                        foreach (var title in titles)
                        {
                            IntPtr w = FindWindow(null, title);
                            // After each close the thread waits 300 ms, which gives the box time
                            // to go before the titles are searched again.
                            if (w != IntPtr.Zero) { SendMessage(w, 0x10, IntPtr.Zero, IntPtr.Zero); Closed++; Thread.Sleep(300); }
                        }
                        Thread.Sleep(100);
                    }
                }) { IsBackground = true };
                thread.Start();
            }

            /// <summary>
            /// Join waits for the current pass to finish, so Closed no longer changes once Dispose
            /// returns.
            /// </summary>
            public void Dispose() { stop = true; thread.Join(); }
        }
    }

    internal static class Paths
    {
        public static readonly string Tests = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>The folder both programs are built into.</summary>
        public static readonly string Programs = Path.GetFullPath(Path.Combine(Tests, "..", "..", "..", "bin"));
        public static readonly Encoding Sjis = Encoding.GetEncoding("Shift_JIS");

        public static string Data(string name) { return File.ReadAllText(Path.Combine(Tests, "data", name)); }

        public static string NewFolder()
        {
            // The GUID in N format is 32 hex digits without hyphens, so each call gives a folder
            // that no other test uses.
            string dir = Path.Combine(Path.GetTempPath(), "nippou-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Settings back to their defaults, with the output files in a new folder.</summary>
        public static string FreshSettings()
        {
            // Reset brings every setting back to its default, so values set by an earlier test do
            // not carry into the next one.
            Settings.Default.Reset();
            string dir = NewFolder();
            Settings.Default.logPath = Path.Combine(dir, "log.log");
            Settings.Default.csvPath1 = Path.Combine(dir, "csv1.csv");
            Settings.Default.csvPath2 = Path.Combine(dir, "csv2.csv");
            Settings.Default.csvPath3 = Path.Combine(dir, "csv3.csv");
            Settings.Default.csvPath4 = Path.Combine(dir, "csv4.csv");
            // Each test works on its own copy of the built database, so any changes to it stay in
            // this folder.
            File.Copy(Path.Combine(Programs, "ReinsKensakuDB.sdf"), Path.Combine(dir, "ReinsKensakuDB.sdf"));
            Settings.Default.AppData = "Data Source=" + Path.Combine(dir, "ReinsKensakuDB.sdf");
            return dir;
        }
    }
}
