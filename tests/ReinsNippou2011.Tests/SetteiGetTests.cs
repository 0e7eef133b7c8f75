/*
 * Tests how Frm_SetteiGet parses the report search page, how it handles a step that throws, and
 * how it logs pages to the database. The parsing method writes to a private log writer, so the
 * test puts its own StreamWriter there first. The database is read back with Mono.Data.Sqlite
 * through the same connection string that the settings hold.
 */
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class SetteiGetTests
    {
        [Fact]
        public void Report_search_page_gives_the_names_and_dates()
        {
            string dir = Paths.FreshSettings();
            string page = Paths.Data("nippou_kensaku.html");
            using (var form = new Frm_SetteiGet())
            using (var log = new StreamWriter(Path.Combine(dir, "log.log")))
            {
                Priv.Set(form, "sr1_log", log);
                Assert.True((bool)Priv.Call(form, "NippouNameIchiran_Get_syori", page));
                // Names fill slots 1 to 3 and slot 4 stays empty; dates fill slots 1 and 2 and
                // slot 3 stays empty.
                Assert.Equal(new[] { "新着マンション", "価格変更　戸建", "土地&売地", "" },
                    new[] { Settings.Default.nippou_NM1, Settings.Default.nippou_NM2, Settings.Default.nippou_NM3, Settings.Default.nippou_NM4 });
                Assert.Equal(new[] { "2026/12/11", "2026/12/12", "" },
                    new[] { Settings.Default.nippou_DATE1, Settings.Default.nippou_DATE2, Settings.Default.nippou_DATE3 });

                // Only ten date slots exist: an eleventh date fails the whole page.
                string date = "<td class=\"tabTitle2\"><a name=\"link_Nippou\" href=\"#\"><span>2026/12/01</span></a></td>\n";
                // Nine extra date cells put before the first one make eleven with the page's own
                // two.
                string eleven = page.Replace("<tr>\n<td class=\"tabTitle2\">", "<tr>\n" + string.Concat(Enumerable.Repeat(date, 9)) + "<td class=\"tabTitle2\">");
                Assert.False((bool)Priv.Call(form, "NippouNameIchiran_Get_syori", eleven));
            }
        }

        /// <summary>Mono's browser has no engine, so its page is missing and the sign-in step throws.</summary>
        [Fact]
        public void A_step_that_throws_ends_the_run_with_an_error()
        {
            Paths.FreshSettings();
            var form = new Frm_SetteiGet();
            form.Show();
            System.Windows.Forms.Application.DoEvents();
            object browser = Priv.Get<object>(form, "Browser1");
            using (var dismiss = new Windows.Dismisser("エラー"))
            {
                // The handler is called directly, with the form's own browser as sender and a URL
                // under .invalid, which never resolves.
                Priv.Call(form, "Browser1_DocumentCompleted", browser, new System.Windows.Forms.WebBrowserDocumentCompletedEventArgs(new System.Uri("https://example.invalid/")));
            }
            Assert.Equal("Err", Settings.Default.Error_Flg);
            // The error path ends with the form disposed.
            Assert.True(form.IsDisposed);
        }

        static long LogRows()
        {
            // AppData holds the connection string that FreshSettings set, which points at this
            // test's copy of the database.
            using (var db = new SqliteConnection(Settings.Default.AppData))
            {
                db.Open();
                using (var cmd = new SqliteCommand("SELECT COUNT(*) FROM My_Log", db))
                {
                    return (long)cmd.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void Maintenance_mode_logs_each_page_to_the_database()
        {
            Paths.FreshSettings();
            Settings.Default.mainte_mode = "ON";
            Assert.True(Frm_SetteiGet.write_log_db("<html>ページ</html>", "11.0", "https://example.invalid/a", "題", "HTML", "1", "Complete", " ", "2026/12/13"));
            // The fresh copy holds no log rows, so one write gives a count of 1.
            Assert.Equal(1, LogRows());

            Settings.Default.mainte_mode = "OFF";
            // With maintenance mode off, the call still returns true but writes no row, so the
            // count stays at 1.
            Assert.True(Frm_SetteiGet.write_log_db("<html/>", "11.0", "u", "t", "HTML", "1", "Complete", "", "2026/12/13"));
            Assert.Equal(1, LogRows());
        }
    }
}
