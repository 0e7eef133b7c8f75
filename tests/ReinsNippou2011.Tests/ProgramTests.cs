using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class ProgramTests
    {
        const string Emulation = @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";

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
            string exe = System.IO.Path.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath) + ".exe";
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Paths.Programs;
            try
            {
                Priv.Call(typeof(Program), "start_point");
                var watcher = Priv.Get<Process>(typeof(Program), "p");
                Assert.Equal(11001, Emulated(exe));
                Assert.False(watcher.HasExited);

                Priv.Call(typeof(Program), "end_point");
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
            File.Copy(Path.Combine(Paths.Programs, "ReinsKensakuDB.sdf"), Path.Combine(folder, "ReinsKensakuDB.sdf"), true);
            Settings.Default.IsUpgrated = true;
            Settings.Default.riyousyaId = "user1";
            Settings.Default.password = "pass1";
            Settings.Default.csv3_Mode = "標準モード";
            Settings.Default.TimerKinou = "ON";
            Settings.Default.Save();

            // Frm_SetteiGet closed (its page never loads here), Frm_Start starts by its timer, and
            // Frm_NippouGet ends as it does on an empty result.
            const string title = "日報データ自動取得システムＤＴ";
            var driver = new Thread(() =>
            {
                IntPtr settei = Windows.WaitForNew(title, IntPtr.Zero, 30000);
                Windows.Close(settei);
                IntPtr start = Windows.WaitForNew(title, settei, 15000);
                IntPtr nippou = Windows.WaitForNew(title, start, 20000);
                Settings.Default.Error_Flg = "NoData";
                Windows.Close(nippou);
            });
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Paths.Programs;
            try
            {
                driver.Start();
                Priv.Call(typeof(Program), "Main");
                driver.Join();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }

            Assert.True(File.Exists(Settings.Default.csvPath4));
            Assert.False(File.Exists(Settings.Default.csvPath3));
        }
    }
}
