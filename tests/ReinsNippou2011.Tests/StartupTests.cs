/*
 * These tests start ReinsNippou2011.exe under mono with a fresh HOME and check its user.config
 * settings and its windows. Start, SetUp and BulkRun drive the program. UserConfig, Setting, Value
 * and SetValues read and edit the per-user XML settings that a first run creates under
 * HOME/.local. SetUp must therefore run before Value or SetValues can find that file.
 * WatcherRunning scans /proc for the FileSaveDialog_Cancel.exe helper, which a bulk run must have
 * running while its first window is shown and gone once the program exits.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ReinsNippou2011.Tests
{
    /// <summary>ReinsNippou2011.exe started as its start command starts it, each run with a HOME of its own.</summary>
    public class StartupTests
    {
        const string Title = "日報データ自動取得システムＤＴ";

        static Process Start(string home)
        {
            // Windows that earlier tests closed in this process leave the display first, so that
            // only this program's windows carry the title.
            System.Windows.Forms.Application.DoEvents();
            var start = new ProcessStartInfo("mono", "ReinsNippou2011.exe") { WorkingDirectory = Paths.Programs, UseShellExecute = false };
            // Each test passes its own empty folder as HOME, so settings and databases from other
            // runs are never seen.
            start.EnvironmentVariables["HOME"] = home;
            // Removing the XDG variables leaves HOME as the only base for the per-user folders,
            // which the tests then look for under home/.local and home/.config.
            start.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
            start.EnvironmentVariables.Remove("XDG_DATA_HOME");
            return Process.Start(start);
        }

        static string UserConfig(string home)
        {
            // Single throws unless exactly one user.config exists anywhere below home/.local, so a
            // run that wrote none, or wrote two, fails here.
            return Directory.GetFiles(Path.Combine(home, ".local"), "user.config", SearchOption.AllDirectories).Single();
        }

        static XElement Setting(XDocument config, string name)
        {
            // Single throws if no setting, or more than one, has this name.
            return config.Descendants("setting").Single(e => (string)e.Attribute("name") == name).Element("value");
        }

        static string Value(string home, string name)
        {
            return Setting(XDocument.Load(UserConfig(home)), name).Value.Trim();
        }

        /// <summary>
        /// Arguments are name/value pairs: ("a", "1", "b", "2") sets a to 1 at i = 0 and b to 2 at
        /// i = 2. An odd count throws on the missing value.
        /// </summary>
        static void SetValues(string home, params string[] nameValues)
        {
            string path = UserConfig(home);
            var config = XDocument.Load(path);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                Setting(config, nameValues[i]).Value = nameValues[i + 1];
            }
            config.Save(path);
        }

        /// <summary>Runs the first start: the setup screen, closed at once.</summary>
        static void SetUp(string home)
        {
            using (var app = Start(home))
            {
                Assert.True(Windows.Close(Title, 30000));
                Assert.True(app.WaitForExit(15000));
            }
        }

        static bool WatcherRunning()
        {
            return Directory.GetDirectories("/proc").Any(d =>
            {
                // Directories without a readable cmdline, such as non-process entries or processes
                // that have just ended, count as no match.
                try { return File.ReadAllText(Path.Combine(d, "cmdline")).Contains("FileSaveDialog_Cancel.exe"); }
                catch { return false; }
            });
        }

        [Fact]
        public void First_start_opens_the_setup_screen_and_a_damaged_file_is_reset()
        {
            string home = Paths.NewFolder();
            using (var app = Start(home))
            {
                Assert.True(Windows.WaitFor(Title, 30000));
                Assert.False(Windows.Exists("設定値エラー"));
                Windows.Close(Title, 1000);
                Assert.True(app.WaitForExit(15000));
            }
            Assert.Equal("True", Value(home, "IsUpgrated"));
            Assert.Equal("OFF", Value(home, "Chk_Zumen"));

            // An empty naviGate and Chk_Zumen set to ON must make the next start show the
            // setting-error window.
            SetValues(home, "naviGate", "", "Chk_Zumen", "ON");
            using (var app = Start(home))
            {
                Assert.True(Windows.Close("設定値エラー", 30000));
                Assert.True(Windows.Close(Title, 15000));
                Assert.True(app.WaitForExit(15000));
            }
            // The reset restores a URL in place of the empty one and turns Chk_Zumen back to OFF,
            // while IsUpgrated stays True.
            Assert.StartsWith("https://", Value(home, "naviGate"));
            Assert.Equal("OFF", Value(home, "Chk_Zumen"));
            Assert.Equal("True", Value(home, "IsUpgrated"));
        }

        [Fact]
        public void A_database_in_the_user_folder_is_the_one_used()
        {
            string home = Paths.NewFolder();
            string folder = Path.Combine(home, ".config", "AGRIMO.JP", "日報データ自動取得システムＤＴ");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(Paths.Programs, "ReinsKensakuDB.sdf"), Path.Combine(folder, "ReinsKensakuDB.sdf"));
            SetUp(home);
            // Only the part up to .config comes from Path.Combine. The rest of the expected string
            // is written with backslashes, exactly as the setting must hold it.
            Assert.Equal("Data Source=" + Path.Combine(home, ".config") + @"\AGRIMO.JP\日報データ自動取得システムＤＴ\ReinsKensakuDB.sdf", Value(home, "AppData"));
        }

        /// <summary>A bulk run: Frm_SetteiGet (closed, its page never loads), Frm_Start (starts by its timer), Frm_NippouGet (closed).</summary>
        static void BulkRun(string home)
        {
            using (var app = Start(home))
            {
                // Each WaitForNew is given the previous handle, so the Frm_Start and Frm_NippouGet
                // windows must be windows other than the one before them, all sharing one title.
                IntPtr settei = Windows.WaitForNew(Title, IntPtr.Zero, 30000);
                Assert.NotEqual(IntPtr.Zero, settei);
                Assert.True(WatcherRunning());
                Windows.Close(settei);
                IntPtr start = Windows.WaitForNew(Title, settei, 15000);
                Assert.NotEqual(IntPtr.Zero, start);
                IntPtr nippou = Windows.WaitForNew(Title, start, 20000);
                Assert.NotEqual(IntPtr.Zero, nippou);
                Windows.Close(nippou);
                Assert.True(app.WaitForExit(20000));
            }
            // Once the program has exited, the helper process must have ended too.
            Assert.False(WatcherRunning());
        }

        [Fact]
        public void Bulk_run_fetches_and_converts_and_stops_the_watcher()
        {
            string home = Paths.NewFolder();
            string dir = Paths.NewFolder();
            SetUp(home);
            // A flag left by an earlier run ("NoData": that day's report was empty) is not taken for this run's.
            SetValues(home, "riyousyaId", "user1", "password", "pass1", "csv3_Mode", "標準モード", "TimerKinou", "ON",
                "logPath", Path.Combine(dir, "log.log"), "csvPath1", Path.Combine(dir, "csv1.csv"), "csvPath2", Path.Combine(dir, "csv2.csv"),
                "csvPath3", Path.Combine(dir, "csv3.csv"), "csvPath4", Path.Combine(dir, "csv4.csv"), "Error_Flg", "NoData");

            BulkRun(home);
            Assert.True(File.Exists(Path.Combine(dir, "csv4.csv")));
            Assert.True(File.Exists(Path.Combine(dir, "csv3.csv")));
            // The stale flag must be cleared to an empty value by the run.
            Assert.Equal("", Value(home, "Error_Flg"));
        }
    }
}
