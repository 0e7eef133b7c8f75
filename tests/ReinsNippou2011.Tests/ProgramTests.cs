/*
 * Exercises the static entry points of Program: start_point and end_point, db_upgrade, and Main
 * run end to end with its forms driven by a timer. For the calls that need it, the working folder
 * is switched to the folder the programs are built into, and it is restored in finally blocks. The
 * watcher process that Program keeps in its static field p is then checked or ended.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class ProgramTests
    {
        const string Emulation = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

        /// <summary>
        /// Reads the value named after the executable under the current user's emulation key, and
        /// gives null when the key is missing.
        /// </summary>
        static object Emulated(string exe)
        {
            using (var key = Registry.CurrentUser.OpenSubKey(Emulation))
            {
                return key == null ? null : key.GetValue(exe);
            }
        }

        [Fact]
        public void Start_point_sets_ie11_mode_and_starts_the_watcher_and_end_point_undoes_both()
        {
            Paths.FreshSettings();
            // The value name is the running executable's file name with .exe.
            string exe = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath) + ".exe";
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Paths.Programs;
            try
            {
                Priv.Call(typeof(Program), "start_point");
                var watcher = Priv.Get<Process>(typeof(Program), "p");
                // start_point writes 11001 for this executable and leaves the watcher process
                // running.
                Assert.Equal(11001, Emulated(exe));
                Assert.False(watcher.HasExited);

                Priv.Call(typeof(Program), "end_point");
                // end_point removes the value, and the watcher has ended.
                Assert.Null(Emulated(exe));
                Assert.True(watcher.HasExited);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void Database_version_is_read_through_the_connection_string()
        {
            Paths.FreshSettings();
            Assert.True((bool)Priv.Call(typeof(Program), "db_upgrade"));
        }

        [Fact]
        public void Main_skips_the_conversion_when_the_fetch_found_no_data()
        {
            string dir = Paths.FreshSettings();
            // Main takes the database in the user folder when there is one.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AGRIMO.JP", "日報データ自動取得システムＤＴ");
            Directory.CreateDirectory(folder);
            // true overwrites a copy left by an earlier run.
            File.Copy(Path.Combine(Paths.Programs, "ReinsKensakuDB.sdf"), Path.Combine(folder, "ReinsKensakuDB.sdf"), true);
            Settings.Default.IsUpgrated = true;
            Settings.Default.riyousyaId = "user1";
            Settings.Default.password = "pass1";
            Settings.Default.csv3_Mode = "標準モード";
            Settings.Default.TimerKinou = "ON";
            // Save writes these values to the user settings file.
            Settings.Default.Save();

            // Frm_SetteiGet closed (its page never loads here), Frm_Start starts by its timer, and
            // Frm_NippouGet ends as it does on an empty result. The driver ticks in Main's own message
            // loops and acts only on the forms this Main opens; if one of them does not come, every
            // form still open is closed after a minute, so Main returns and the test fails instead.
            var before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var watch = Stopwatch.StartNew();
            // A Windows Forms timer ticks through the message loop of the thread that created it,
            // so its ticks run inside the loops that Main starts on this thread.
            var driver = new Timer { Interval = 200 };
            driver.Tick += (sender, e) =>
            {
                // ToArray takes a snapshot first, because closing a form changes OpenForms while
                // it is being enumerated.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToArray())
                {
                    if (watch.ElapsedMilliseconds > 60000 || form is Frm_SetteiGet) form.Close();
                    else if (form is Frm_NippouGet) { Settings.Default.Error_Flg = "NoData"; form.Close(); }
                }
            };
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Paths.Programs;
            try
            {
                driver.Start();
                Priv.Call(typeof(Program), "Main");
            }
            finally
            {
                driver.Dispose();
                Environment.CurrentDirectory = cwd;
                var watcher = Priv.Get<Process>(typeof(Program), "p");
                // The watcher is killed if Main left it running, so it does not outlive the test.
                if (watcher != null && !watcher.HasExited) watcher.Kill();
            }

            // csv4 exists and csv3 does not, so the fetch ran and the conversion was skipped.
            Assert.True(File.Exists(Settings.Default.csvPath4));
            Assert.False(File.Exists(Settings.Default.csvPath3));
        }
    }
}
