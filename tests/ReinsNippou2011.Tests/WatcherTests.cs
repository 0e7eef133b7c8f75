/*
 * A test for FileSaveDialog_Cancel.exe. It starts the helper, opens two forms in this process
 * under different titles, and pumps messages so that a close sent by the helper can take effect.
 * It then checks that only the form with the download title closed, and that the helper's output
 * holds its detection and close-sent lines.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class WatcherTests
    {
        static Form Show(string title)
        {
            var form = new Form { Text = title };
            form.Show();
            Application.DoEvents();
            return form;
        }

        static void Pump(int ms)
        {
            var watch = Stopwatch.StartNew();
            // DoEvents runs between 20 ms sleeps, so this process handles the close the helper
            // sends while the forms are on screen.
            while (watch.ElapsedMilliseconds < ms) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        [Fact]
        public void Closes_only_the_download_dialog()
        {
            var start = new ProcessStartInfo("mono", "FileSaveDialog_Cancel.exe")
            {
                WorkingDirectory = Paths.Programs,
                UseShellExecute = false,
                RedirectStandardOutput = true,
            };
            using (var watcher = Process.Start(start))
            {
                var other = Show("ファイルの保存");
                var dialog = Show("ファイルのダウンロード");
                Pump(1500);
                // Both states are read before other.Close, so closing that form here cannot affect
                // the result.
                bool dialogOpen = dialog.Visible && !dialog.IsDisposed;
                bool otherOpen = other.Visible && !other.IsDisposed;
                other.Close();
                // The helper is killed and then waited for, so the redirected output is read only
                // after the process has ended.
                watcher.Kill();
                watcher.WaitForExit();
                string output = watcher.StandardOutput.ReadToEnd();

                Assert.False(dialogOpen);
                Assert.True(otherOpen);
                Assert.Contains("ダイアログを検出しました。", output);
                Assert.Contains("ダイアログにクローズメッセージを送信しました。", output);
            }
        }
    }
}
