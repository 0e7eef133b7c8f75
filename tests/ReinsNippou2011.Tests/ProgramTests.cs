using System;
using System.Diagnostics;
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
    }
}
