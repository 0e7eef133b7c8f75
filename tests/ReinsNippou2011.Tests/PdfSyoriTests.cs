/*
 * Runs the PDF step on a prepared cache folder and checks the split files and the Excel workbooks.
 * Prepare writes the settings, csv1, csv3 and two source PDFs. Run shows Frm_PDF_Syori and waits
 * until it hides itself, and the assertions then read the folder and open csv3.xlsx and csv1.xlsx
 * with ClosedXML. Btn_PDF_Syori selects the work: "2" splits only, and "3" also writes the
 * workbooks with hyperlinks.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class PdfSyoriTests
    {
        /// <summary>
        /// Writes a PDF with the given number of pages, one paragraph on each. iTextSharp ignores
        /// NewPage on an empty page, so no blank page comes first.
        /// </summary>
        static void Pdf(string path, int pages)
        {
            var document = new iTextSharp.text.Document();
            iTextSharp.text.pdf.PdfWriter.GetInstance(document, new FileStream(path, FileMode.Create));
            document.Open();
            for (int i = 1; i <= pages; i++)
            {
                document.NewPage();
                document.Add(new iTextSharp.text.Paragraph("page " + i));
            }
            document.Close();
        }

        /// <summary>The settings the nk0 profile leaves, the report files and the downloaded PDFs and photos.</summary>
        static string Prepare(string pdfSyori, string noHeader = "OFF")
        {
            string dir = Paths.FreshSettings();
            // The report files and PDFs sit in this folder, the workbooks are written here as
            // well, and the links in them are relative to it.
            string cache = Path.Combine(dir, "dx_cache", "日報データ");
            Directory.CreateDirectory(Path.Combine(cache, "図面_日報"));
            Directory.CreateDirectory(Path.Combine(cache, "物件画像_日報", "物件画像_日報-b100000000003"));
            Settings.Default.Chk_Zumen = "ON";
            Settings.Default.Txt_Zumen_Path = Path.Combine(cache, "図面_日報.pdf");
            Settings.Default.Chk_Gazou = "ON";
            Settings.Default.Txt_Gazou_Path = Path.Combine(cache, "物件画像_日報.jpg");
            Settings.Default.Btn_PDF_Syori = pdfSyori;
            Settings.Default.csv3_Mode = "標準モード";
            Settings.Default.No_Header = noHeader;
            Pdf(Path.Combine(cache, "図面_日報", "図面_日報-p01-n01.pdf"), 3);
            Pdf(Path.Combine(cache, "図面_日報", "図面_日報-p01-n02.pdf"), 12);
            File.WriteAllLines(Settings.Default.csvPath1, new[]
            {
                "\"新着マンション\"", "\"売マンション\"",
                "\"No\",\"図面等\",\"物件番号\",\"所在地\"",
                "\"1\",\"図・概\",\"100000000001\",\"大阪市北区\"",
                "\"2\",\"図\",\"100000000003\",\"堺市\"",
            }, Paths.Sjis);
            // Sixty empty quoted fields pad each csv3 line, so every line has 68 fields.
            string blank = string.Concat(Enumerable.Repeat(",\"\"", 60));
            File.WriteAllLines(Settings.Default.csvPath3, new[]
            {
                "\"新着マンション\"", "\"全3件\"",
                "\"物件番号\",\"物件種目\",\"取引態様\",\"価格\",\"所在地\",\"交通\",\"図面\",\"設備\"" + blank,
                "\"100000000001\",\"売マンション\",\"専任\",\"1250\",\"大阪市北区\",\"梅田\",\"有\",\"\"" + blank,
                "\"100000000002\",\"売マンション\",\"一般\",\"980\",\"大阪市中央区\",\"本町\",\"無\",\"\"" + blank,
                "\"100000000003\",\"売戸建\",\"専任\",\"2400\",\"堺市\",\"堺\",\"有\",\"\"" + blank,
            }.Skip(noHeader == "ON" ? 2 : 0), Paths.Sjis);
            return cache;
        }

        static void Run()
        {
            var form = new Frm_PDF_Syori();
            form.Show();
            // Pumps messages every 20 ms until the form hides itself. There is no time limit, so a
            // form that never hides stops the test here.
            while (form.Visible) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        static string Link(string page)
        {
            // For example, Link("図面_日報-p01-n01_01") gives a formula that links to
            // 図面_日報/図面_日報-p01-n01/図面_日報-p01-n01_01.pdf and shows the page name as its text.
            return "HYPERLINK(\"図面_日報/図面_日報-p01-n01/" + page + ".pdf\", \"" + page + "\")";
        }

        /// <summary>Each listing with a floor plan gets its own page, in name order, from the row its listings start on.</summary>
        [Theory]
        [InlineData("OFF", 3)]
        [InlineData("ON", 1)]
        public void Floor_plans_are_split_and_linked_in_the_workbooks(string noHeader, int names)
        {
            // names is the row of the column headings: row 3 after the two name lines, or row 1
            // without them.
            string cache = Prepare("3", noHeader);
            // Any error box the run shows is closed, so Run's loop can reach its end.
            using (var dismiss = new Windows.Dismisser("エラー"))
            {
                Run();
            }

            string zumen = Path.Combine(cache, "図面_日報");
            Assert.Equal(new[] { "図面_日報-p01-n01_01.pdf", "図面_日報-p01-n01_02.pdf", "図面_日報-p01-n01_03.pdf" },
                Directory.GetFiles(Path.Combine(zumen, "図面_日報-p01-n01")).Select(Path.GetFileName).OrderBy(n => n));
            // All twelve pages of the second source are written with an _Err suffix.
            Assert.Equal(12, Directory.GetFiles(Path.Combine(zumen, "図面_日報-p01-n02"), "*_Err.pdf").Length);
            Assert.Empty(Directory.GetFiles(zumen));

            using (var book = new XLWorkbook(Path.Combine(cache, "csv3.xlsx")))
            {
                var sheet = book.Worksheet(1);
                Assert.Equal("図面PDF", sheet.Cell(names, 8).GetString());
                Assert.Equal("100000000001", sheet.Cell(names + 1, 1).GetString());
                Assert.Equal(Link("図面_日報-p01-n01_01"), sheet.Cell(names + 1, 8).FormulaA1);
                // Listing 100000000002 has no floor plan, so its cell gets no link, and the second
                // split page goes to listing 100000000003.
                Assert.Equal("", sheet.Cell(names + 2, 8).FormulaA1);
                Assert.Equal(Link("図面_日報-p01-n01_02"), sheet.Cell(names + 3, 8).FormulaA1);
                Assert.Contains("物件画像_日報-b100000000003", sheet.Cell(names + 3, 9).FormulaA1);
            }
            using (var book = new XLWorkbook(Path.Combine(cache, "csv1.xlsx")))
            {
                var sheet = book.Worksheet(1);
                // In csv1 the links go in column 3 on rows 4 and 5, the two listing rows.
                Assert.Equal(Link("図面_日報-p01-n01_01"), sheet.Cell(4, 3).FormulaA1);
                Assert.Equal(Link("図面_日報-p01-n01_02"), sheet.Cell(5, 3).FormulaA1);
                Assert.Contains("物件画像_日報-b100000000003", sheet.Cell(5, 5).FormulaA1);
            }
        }

        [Fact]
        public void Split_only_ends_without_an_error()
        {
            string cache = Prepare("2");
            Run();
            Assert.Equal(3, Directory.GetFiles(Path.Combine(cache, "図面_日報", "図面_日報-p01-n01")).Length);
            Assert.False(File.Exists(Path.Combine(cache, "csv3.xlsx")));
            Assert.Equal("", Settings.Default.Error_Flg);
        }

        [Fact]
        public void A_source_that_cannot_be_split_is_kept()
        {
            string cache = Prepare("2");
            string broken = Path.Combine(cache, "図面_日報", "図面_日報-p01-n03.pdf");
            File.WriteAllText(broken, "not a pdf");
            using (var dismiss = new Windows.Dismisser("エラー"))
            {
                Run();
            }
            // Only the broken source is left in place, and the good source is still split.
            Assert.Equal(new[] { broken }, Directory.GetFiles(Path.Combine(cache, "図面_日報")));
            Assert.Equal(3, Directory.GetFiles(Path.Combine(cache, "図面_日報", "図面_日報-p01-n01")).Length);
            Assert.Equal("Err", Settings.Default.Error_Flg);
        }

        [Fact]
        public void A_log_that_cannot_be_opened_ends_the_run_at_once()
        {
            string cache = Prepare("2");
            // The log folder does not exist, so the log cannot be opened.
            Settings.Default.logPath = Path.Combine(cache, "missing", "log.log");
            using (var dismiss = new Windows.Dismisser("エラー", "確認"))
            {
                Run();
            }
            Assert.Equal(2, Directory.GetFiles(Path.Combine(cache, "図面_日報")).Length);
            Assert.Equal("Err", Settings.Default.Error_Flg);
        }
    }
}
