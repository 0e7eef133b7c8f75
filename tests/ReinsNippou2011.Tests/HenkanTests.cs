/*
 * Checks the forms that convert CSV2 into CSV3. A CSV2 file is written, the form's Shown handler
 * is called by reflection without showing the form, and the CSV3 it wrote is read back both as raw
 * lines and through Frm_PDF_Syori.CsvReader. Each custom mode setting picks a different form class
 * and a different column count.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class HenkanTests
    {
        /// <summary>CSV2 as Frm_NippouGet writes it: the report name, then a header and a data line per listing.</summary>
        static void WriteCsv2()
        {
            string header = "\"物件番号\",\"物件種目\",\"取引態様\",\"価格\",\"所在地\",\"交通\",\"図面\",\"設備\"";
            // Written in Shift_JIS, the encoding the tests read with. The file is one name line
            // followed by three header and data pairs, seven lines in all.
            File.WriteAllLines(Settings.Default.csvPath2, new[]
            {
                "\"新着マンション\"",
                header, "\"100000000001\",\"売マンション\",\"専任\",\"1,250.00万円\",\"大阪市北区\",\"梅田\",\"有\",\"エアコン\"",
                header, "\"100000000002\",\"売マンション\",\"一般\",\"980万円\",\"大阪市中央区\",\"本町\",\"無\",\"\"",
                header, "\"100000000003\",\"売戸建\",\"専任\",\"2,400万円\",\"堺市\",\"堺\",\"有\",\"駐車場\"",
            }, Paths.Sjis);
        }

        static DataTable Convert(Form form, int cols)
        {
            // The handler name is the class name plus _Shown, for example Frm_Henkan_Ext_Shown,
            // and it runs the whole conversion on this thread.
            Priv.Call(form, form.GetType().Name + "_Shown", form, EventArgs.Empty);
            using (var pdf = new Frm_PDF_Syori())
            {
                // The reader takes the folder and the file name separately, hence the folder with
                // a trailing slash.
                return pdf.CsvReader(Path.GetDirectoryName(Settings.Default.csvPath3) + "/", "csv3.csv", cols);
            }
        }

        [Theory]
        [InlineData("", "標準モード", 71, "F7")]
        [InlineData("brirenia", "拡張型モード", 99, "F8")]
        [InlineData("talvidor", "＠モードV2", 138, "F8")]
        public void Csv2_becomes_csv3_in_each_custom_mode(string custumMode, string csv3Mode, int cols, string flag)
        {
            string dir = Paths.FreshSettings();
            Settings.Default.CustumMode = custumMode;
            Settings.Default.csv3_Mode = csv3Mode;
            WriteCsv2();
            // An empty custom mode falls through to the plain Frm_Henkan_Ext.
            Form form = custumMode == "brirenia" ? new Frm_Henkan_Ext_brirenia() : custumMode == "talvidor" ? (Form)new Frm_Henkan_Ext_talvidor() : new Frm_Henkan_Ext();

            DataTable dt = Convert(form, cols);

            Assert.Equal("", Settings.Default.Error_Flg);
            string[] lines = File.ReadAllLines(Settings.Default.csvPath3, Paths.Sjis);
            Assert.Equal(6, lines.Length);
            // The prices lose their commas in conversion, so a plain split counts the fields: with
            // 71 columns the line has 69.
            Assert.Equal(cols - 2, lines[5].Split(',').Length);
            Assert.Equal("\"新着マンション\"", lines[0]);
            Assert.Equal(new[] { "物件番号", "100000000001", "100000000002", "100000000003" },
                new[] { dt.Rows[2]["F1"], dt.Rows[3]["F1"], dt.Rows[4]["F1"], dt.Rows[5]["F1"] });
            Assert.Equal(new[] { "図面", "有", "無", "有" },
                new[] { dt.Rows[2][flag], dt.Rows[3][flag], dt.Rows[4][flag], dt.Rows[5][flag] });
            // The price "1,250.00万円" ends as "1250", and "2,400万円" ends as "2400".
            Assert.Contains("\"1250\"", lines[3]);
            Assert.Contains("\"2400\"", lines[5]);
            Assert.Contains("CSV3への変換処理が正常に行われました。（3件）", File.ReadAllText(Settings.Default.logPath, Paths.Sjis));
        }

        [Fact]
        public void Without_headings_the_column_names_come_first()
        {
            Paths.FreshSettings();
            Settings.Default.csv3_Mode = "標準モード";
            // With no headings the two lines before the header are left out, so the header is row
            // 0 and the table has four rows.
            Settings.Default.No_Header = "ON";
            WriteCsv2();
            DataTable dt = Convert(new Frm_Henkan_Ext(), 71);
            Assert.Equal(4, dt.Rows.Count);
            Assert.Equal("物件番号", dt.Rows[0]["F1"]);
            Assert.Equal("100000000001", dt.Rows[1]["F1"]);
        }

        [Fact]
        public void Missing_csv2_ends_with_err_and_a_log_line()
        {
            Paths.FreshSettings();
            // Since csv2 was never written, the Shown handler shows a modal error box. The
            // dismisser closes it so the call can return, and exactly one box is expected.
            using (var dismiss = new Windows.Dismisser("エラー"))
            {
                Priv.Call(new Frm_Henkan_Ext(), "Frm_Henkan_Ext_Shown", null, EventArgs.Empty);
                Assert.Equal(1, dismiss.Closed);
            }
            Assert.Equal("Err", Settings.Default.Error_Flg);
            Assert.Contains("CSV3への変換処理でエラーが発生しました。", File.ReadAllText(Settings.Default.logPath, Paths.Sjis));
            Assert.False(File.Exists(Settings.Default.csvPath3));
        }
    }
}
