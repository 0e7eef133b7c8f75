/*
 * Runs a one-shot batch when the progress form appears, in three stages. Load opens an append-mode
 * Shift_JIS log. Shown clears earlier output folders, splits each source PDF into one file per
 * page and, in mode "3", reads two CSV exports into DataTables, adds HYPERLINK formulas pointing
 * at the split PDFs and image folders, and saves each table as an .xlsx through Excel automation.
 * Properties.Settings.Default drives every step: the Chk_ flags pick which sources run, the Txt_
 * paths name them, and Error_Flg is saved as "Err" whenever a step fails. The log writer is shared
 * by all methods, opened in Load and closed in FormClosing, and Shown closes the form itself when
 * done.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using Microsoft.VisualBasic.FileIO;
using Excel = Microsoft.Office.Interop.Excel;
using System.IO;


namespace ReinsNippou2011
{
    public partial class Frm_PDF_Syori : Form
    {
        /// <summary>
        /// Log writer shared by every method. Null means Load could not open it, in which case
        /// Shown closes without running anything. FormClosing sets it back to null.
        /// </summary>
        StreamWriter sr1_log;
        /// <summary>
        /// Encoding CsvReader uses to read both CSV files.
        /// </summary>
        Encoding encord = Encoding.GetEncoding("Shift_JIS");

        public Frm_PDF_Syori()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Splits sParentName\sFileName+sExtension into one PDF per page inside a child folder
        /// named sFileName next to the source. For example, C:\d\abc.pdf with 3 pages gives
        /// C:\d\abc\abc_01.pdf to abc_03.pdf. Returns true only if every page was written. Any
        /// exception is logged, shown and flagged in Error_Flg, and returns false, possibly after
        /// some pages were already written.
        /// </summary>
        private bool SplitPDF(string sParentName, string sFileName, string sExtension)
        {
            bool flg = false;
            try
            {
                // The reader stays open for all pages and is closed only after the loop.
                iTextSharp.text.pdf.PdfReader reader = new iTextSharp.text.pdf.PdfReader(sParentName + @"\" + sFileName + sExtension);
                // iTextSharp page numbers start at 1, so the loop runs from 1 to NumberOfPages
                // inclusive.
                for (int i = 1; i <= reader.NumberOfPages; i++)
                {
                    iTextSharp.text.Document document = new iTextSharp.text.Document();
                    string childFolder = sParentName + @"\" + sFileName;
                    if (!System.IO.File.Exists(childFolder))
                    {
                        // CreateDirectory has no effect when the folder already exists, so running
                        // it for each page does not disturb pages already written.
                        System.IO.Directory.CreateDirectory(childFolder);
                    }
                    // エラーがあるものと判定するものは末尾に「_Err」を追加する。
                    string appendStr = "";
                    // The suffix depends on the total page count, so a source with more than 10
                    // pages gets _Err on every page, not only on pages 11 onward. The link methods
                    // later skip only the _Err files numbered above 10.
                    if (reader.NumberOfPages > 10)
                    {
                        appendStr = "_Err";
                    }

                    // D2 pads the page number to two digits: page 3 gives _03 and page 123 gives
                    // _123. This keeps the ordinal sort in the link methods in page order up to 99
                    // pages.
                    iTextSharp.text.pdf.PdfWriter writer = iTextSharp.text.pdf.PdfWriter.GetInstance(document, new System.IO.FileStream(childFolder + @"\" + sFileName + "_" + i.ToString("D2") + appendStr + sExtension, System.IO.FileMode.Create));
                    document.Open();
                    iTextSharp.text.pdf.PdfContentByte cb = writer.DirectContent;
                    // SetPageSize takes effect at the following NewPage, so each size is set
                    // before the NewPage call that should use it.
                    document.SetPageSize(reader.GetPageSizeWithRotation(1));
                    document.NewPage();
                    document.SetPageSize(reader.GetPageSizeWithRotation(i));
                    document.NewPage();
                    iTextSharp.text.pdf.PdfImportedPage page = writer.GetImportedPage(reader, i);
                    // Pages rotated 90 or 270 degrees are drawn with the matrix
                    // (0,-1,1,0,0,height). It turns the imported content a quarter turn and shifts
                    // it up by the rotated page height so it lands inside the page. Other
                    // rotations are placed unchanged with the identity matrix.
                    int rotation = reader.GetPageRotation(i);
                    if (rotation == 90 || rotation == 270) { cb.AddTemplate(page, 0, -1f, 1f, 0, 0, reader.GetPageSizeWithRotation(i).Height); }
                    else { cb.AddTemplate(page, 1f, 0, 0, 1f, 0, 0); }
                    // Closing the document finishes and writes this iteration's single-page file.
                    document.Close();
                    document.Dispose();
                }
                reader.Close();
                reader.Dispose();
                flg = true;
            }
            catch
            {
                // Callers treat the false return as a failed source and keep that file.
                sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "ＰＤＦ＆物件画像ファイルの処理でエラーが発生しました。");
                MessageBox.Show(this, "ＰＤＦ＆物件画像ファイルの処理でエラーが発生しました。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
            }
            return flg;
        }

        /// <summary>
        /// Closes the shared log whether Shown finished or stopped early. Setting it to null
        /// afterwards means a repeated close skips the disposed writer.
        /// </summary>
        private void Frm_PDF_Syori_FormClosing(object sender, FormClosingEventArgs e)
        {
            // ログファイルのクローズ
            if (sr1_log != null)
            {
                sr1_log.Close();
                sr1_log.Dispose();
                sr1_log = null;
            }
        }

        /// <summary>
        /// Opens the log at Settings.logPath. On failure the writer stays null, which Shown checks
        /// before running any step, and Error_Flg is saved as "Err".
        /// </summary>
        private void Frm_PDF_Syori_Load(object sender, EventArgs e)
        {
            Encoding encord1 = Encoding.GetEncoding("Shift_JIS");
            string logpath = Properties.Settings.Default.logPath;
            try
            {
                // The second argument true opens in append mode, so every run adds to the same log
                // file.
                sr1_log = new System.IO.StreamWriter(logpath, true, encord1);
                pBar_Kensaku.Value = 0;
            }
            catch (Exception err)
            {
                MessageBox.Show(this, err.Message, "エラー", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                MessageBox.Show(this, "ログファイルの出力先パス名を確認して下さい。", "確認",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Builds the hyperlink workbook for the first CSV (csvPath1). It reads the CSV into 33
        /// columns, fills F3 (drawing PDF links), F4 (summary PDF links) and F5 (image folder
        /// links) from row 3 down, and saves the table as &lt;csv name&gt;.xlsx. Returns true only
        /// when at least one source is enabled and ExcelWriter succeeds. Any exception, such as a
        /// CSV with fewer than 3 rows, is logged and flagged, and the method returns false.
        /// </summary>
        private bool CSV1_PDF_Link()
        {
            bool flg = false;
            try
            {
                // ファイルパスを「パス」と「拡張子以外のファイル名」に分割する
                string full_path = Properties.Settings.Default.csvPath1;
                string dirName = System.IO.Path.GetDirectoryName(full_path);
                string fileName = System.IO.Path.GetFileNameWithoutExtension(full_path);
                string path1 = dirName + @"\";
                string filename1 = fileName + ".csv";

                DataTable dt = new DataTable();
                // CsvReader shifts CSV fields from the third one on by three columns. So F3 to F5
                // start empty and receive the links, and F6 holds the CSV's third field.
                dt = CsvReader(path1, filename1, 33);
                // Row 2 is the heading row of the list; the listings start at row 3.
                dt.Rows[2]["F3"] = "図面PDF";
                dt.Rows[2]["F4"] = "概要書PDF";
                dt.Rows[2]["F5"] = "物件画像";

                // Each enabled block overwrites this in turn, so the workbook is saved beside the
                // last enabled source: images over drawings over summaries.
                string rep_dirname = "";

                if (Properties.Settings.Default.Chk_BuGaiyousyo == "ON")
                {
                    int curRow = 3;
                    int cnt = 0;
                    string bu_path = Properties.Settings.Default.Txt_BuGaiyousyo_Path;
                    string bu_dirName = System.IO.Path.GetDirectoryName(bu_path);
                    string bu_filename = System.IO.Path.GetFileNameWithoutExtension(bu_path);
                    rep_dirname = bu_dirName;
                    // All subfolders are searched because that is where SplitPDF puts the per-page
                    // files. The ordinal sort brings name_01, name_02 and so on in order, and
                    // files are matched to rows by position.
                    var ps = System.IO.Directory.EnumerateFiles(bu_dirName + @"\" + bu_filename, bu_filename + "*", System.IO.SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal);
                    foreach (var fi in ps)
                    {
                        // 物件概要書PDFファイルの構成上、ファイル名の末尾に「_11」以降に
                        // 「_Err」を追加したものはハイパーリンクを作成しないようにする
                        string fname = System.IO.Path.GetFileNameWithoutExtension(fi);
                        // Example: abc_11_Err becomes abc_11, its last two characters parse to 11,
                        // and the file is skipped; abc_03_Err gives 3 and still gets a link. A
                        // skipped file bypasses the trailing cnt++, so it takes no row.
                        if (fname.EndsWith("_Err"))
                        {
                            string stripstr = fname.Replace("_Err", "");
                            string num = stripstr.Substring(stripstr.Length - 2);
                            int j;
                            if (int.TryParse(num, out j))
                            {
                                if (j > 10) { continue; }
                            }
                        }
                        if (System.IO.File.Exists(fi))
                        {
                            // curRow + cnt is the row this file is offered to. Once that passes
                            // the end of the table, the remaining files are ignored.
                            if ((curRow + cnt) < dt.Rows.Count)
                            {
                                string ri = fi.Replace(bu_dirName + @"\", "");
                                string wi = System.IO.Path.GetFileNameWithoutExtension(fi);
                                // A row whose F2 contains 図面画像概要 is a repeated heading and gets
                                // the column label instead of a link. The trailing cnt++ then
                                // gives the next file the following row, so this file gets no
                                // link.
                                if (dt.Rows[curRow + cnt]["F2"].ToString().IndexOf("図面画像概要") >= 0)
                                {
                                    dt.Rows[curRow + cnt]["F4"] = "概要書PDF";
                                }
                                else if (dt.Rows[curRow + cnt]["F2"].ToString().IndexOf("概") >= 0)
                                {
                                    dt.Rows[curRow + cnt]["F4"] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                }
                                else
                                {
                                    // ファイル名と物件番号が合致しない場合の対応
                                    // 以降の行から「概」を含む行を検索。
                                    cnt++;
                                    // Example: with curRow 3 and cnt 0, suppose row 3 lacks 概 and
                                    // row 5 has it. cnt becomes 1, the search starts at row 4, row
                                    // 5 gets the link and cnt is set to 2, and the trailing
                                    // increment makes the next file start at row 6. If no later
                                    // row matches, cnt keeps its incremented value and this file
                                    // gets no link.
                                    for (int j = curRow + cnt; j < dt.Rows.Count; j++)
                                    {
                                        if (dt.Rows[j]["F2"].ToString().IndexOf("図面画像概要") >= 0)
                                        {
                                            dt.Rows[j]["F4"] = "概要書PDF";
                                        }
                                        else if (dt.Rows[j]["F2"].ToString().IndexOf("概") >= 0)
                                        {
                                            dt.Rows[j]["F4"] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                            cnt = j - curRow;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // Reached by every file not skipped for _Err, so each such file uses up
                        // one row position.
                        cnt++;
                    }
                }
                // Same positional matching as the summary block, with its own curRow and cnt
                // starting again at row 3. It writes drawing PDF links to F3 for rows whose F2
                // contains 図.
                if (Properties.Settings.Default.Chk_Zumen == "ON")
                {
                    int curRow = 3;
                    int cnt = 0;
                    string zumen_path = Properties.Settings.Default.Txt_Zumen_Path;
                    string zumen_dirName = System.IO.Path.GetDirectoryName(zumen_path);
                    string zumen_filename = System.IO.Path.GetFileNameWithoutExtension(zumen_path);
                    rep_dirname = zumen_dirName;
                    var ps = System.IO.Directory.EnumerateFiles(zumen_dirName + @"\" + zumen_filename, zumen_filename + "*", System.IO.SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal);
                    foreach (var fi in ps)
                    {
                        // 図面PDFファイルの構成上、ファイル名の末尾に「_11」以降に
                        // 「_Err」を追加したものはハイパーリンクを作成しないようにする
                        string fname = System.IO.Path.GetFileNameWithoutExtension(fi);
                        if (fname.EndsWith("_Err")) {
                            string stripstr = fname.Replace("_Err", "");
                            string num = stripstr.Substring(stripstr.Length - 2);
                            int j;
                            if (int.TryParse(num, out j)) {
                                if (j > 10) { continue; }
                            }
                        }
                        if (System.IO.File.Exists(fi)) {
                            if ((curRow + cnt) < dt.Rows.Count) {
                                string ri = fi.Replace(zumen_dirName + @"\", "");
                                string wi = System.IO.Path.GetFileNameWithoutExtension(fi);
                                if (dt.Rows[curRow + cnt]["F2"].ToString().IndexOf("図面画像概要") >= 0) {
                                    dt.Rows[curRow + cnt]["F3"] = "図面PDF";
                                } else if (dt.Rows[curRow + cnt]["F2"].ToString().IndexOf("図") >= 0) {
                                    dt.Rows[curRow + cnt]["F3"] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                } else {
                                // ファイル名と物件番号が合致しない場合の対応
                                // 以降の行から「図」を含む行を検索。
                                cnt++;
                                    for (int j = curRow + cnt; j < dt.Rows.Count; j++) {
                                        if (dt.Rows[j]["F2"].ToString().IndexOf("図面画像概要") >= 0) {
                                            dt.Rows[j]["F3"] = "図面PDF";
                                        } else if (dt.Rows[j]["F2"].ToString().IndexOf("図") >= 0) {
                                            dt.Rows[j]["F3"] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                            cnt = j - curRow;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        cnt++;
                    }
                }
                // Image folders are matched by content, not position. Each folder is tested
                // against every row, so order does not matter and one folder can link several
                // rows.
                if (Properties.Settings.Default.Chk_Gazou == "ON")
                {
                    int curRow = 3;
                    string gazou_path = Properties.Settings.Default.Txt_Gazou_Path;
                    string gazou_dirName = System.IO.Path.GetDirectoryName(gazou_path);
                    string gazou_filename = System.IO.Path.GetFileNameWithoutExtension(gazou_path);
                    rep_dirname = gazou_dirName;
                    // Only direct subfolders whose names start with the configured file name are
                    // used.
                    var ps = System.IO.Directory.EnumerateDirectories(gazou_dirName + @"\" + gazou_filename, gazou_filename + "*", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (var di in ps)
                    {
                        if (System.IO.Directory.Exists(di))
                        {
                            for (int i = curRow; i < dt.Rows.Count; i++) {
                                // ri is the folder path relative to the source directory and is
                                // what HYPERLINK opens; wi is the shown text.
                                string ri = di.Replace(gazou_dirName + @"\", "");
                                string wi = System.IO.Path.GetFileNameWithoutExtension(di);
                                // F6 holds the CSV's third field (see CsvReader). Rows where it
                                // contains 物件番号 are headings and get the column label.
                                if (dt.Rows[i]["F6"].ToString().IndexOf("物件番号") >= 0) {
                                    dt.Rows[i]["F5"] = "物件画像";
                                } else if (!String.IsNullOrEmpty(dt.Rows[i]["F6"].ToString()) &&
                                    di.IndexOf(dt.Rows[i]["F6"].ToString()) >= 0) {
                                    // Reached when the folder's full path contains the row's F6
                                    // value. The empty check is needed because IndexOf with an
                                    // empty string returns 0, which would link every blank row.
                                    dt.Rows[i]["F5"] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                }
                            }
                        }
                    }
                }
                // When all three sources are off, nothing is written and the method returns false.
                if (Properties.Settings.Default.Chk_BuGaiyousyo == "ON" || Properties.Settings.Default.Chk_Zumen == "ON" || Properties.Settings.Default.Chk_Gazou == "ON") {
                    // bu_col 6 makes ExcelWriter store F6, the column holding 物件番号, as text.
                    if (ExcelWriter(dt, rep_dirname + @"\", fileName + ".xlsx", 6)!= false) {
                        flg = true;
                    }
                }
            }
            catch {
                sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "Excelシートにハイパーリンクを張り付ける処理でエラーが発生しました。");
                MessageBox.Show(this, "Excelシートにハイパーリンクを張り付ける処理でエラーが発生しました。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
            }
            return flg;
        }

        /// <summary>
        /// Builds the hyperlink workbook for the third CSV (csvPath3). Drawing PDF links go in
        /// SheetCol3 for rows whose SheetCol2 is 有, and image folder links go in SheetCol4 for rows
        /// whose F1 appears in a folder path. The table is saved as &lt;csv name&gt;.xlsx beside
        /// the last enabled source. The return value and error handling are the same as in
        /// CSV1_PDF_Link.
        /// </summary>
        private bool CSV3_PDF_Link()
        {
            bool flg = false;
            try
            {
                // These names must agree with CsvReader's layout. With its default split at field
                // 7, F8 and F9 are the two empty columns it inserts, and F7 holds the last CSV
                // field before them.
                string SheetCol1 = "F1";
                string SheetCol2 = "F7";
                string SheetCol3 = "F8";
                string SheetCol4 = "F9";

                // These three modes make CsvReader split at field 8, so the flag column and both
                // inserted columns move one place right.
                if (Properties.Settings.Default.csv3_Mode == "拡張型モード" ||
                    Properties.Settings.Default.csv3_Mode == "リアルモードV2" ||
                    Properties.Settings.Default.csv3_Mode == "＠モードV2") {
                    SheetCol2 = "F8";
                    SheetCol3 = "F9";
                    SheetCol4 = "F10";
                }

                // ファイルパスを「パス」と「拡張子以外のファイル名」に分割する
                string full_path = Properties.Settings.Default.csvPath3;
                string dirName = System.IO.Path.GetDirectoryName(full_path);
                string fileName = System.IO.Path.GetFileNameWithoutExtension(full_path);
                string path1 = dirName + @"\";
                string filename1 = fileName + ".csv";

                DataTable dt = new DataTable();
                // The column count depends on CustumMode. All three counts are 60 or more, which
                // selects CsvReader's two-column insertion.
                if (Properties.Settings.Default.CustumMode == "brirenia") {
                    dt = CsvReader(path1, filename1, 99);
                } else if (Properties.Settings.Default.CustumMode == "talvidor") {
                    dt = CsvReader(path1, filename1, 138);
                } else {
                    dt = CsvReader(path1, filename1, 71);
                }

                // Without a heading block the labels go on row 0 and the listings start at row 1.
                int listRow = 3;
                // Any value other than "ON" keeps the labels on row 2 and the listings from row 3.
                if (Properties.Settings.Default.No_Header == "ON")
                {
                    dt.Rows[0][SheetCol3] = "図面PDF";
                    dt.Rows[0][SheetCol4] = "物件画像";
                    listRow = 1;
                }
                else
                {
                    dt.Rows[2][SheetCol3] = "図面PDF";
                    dt.Rows[2][SheetCol4] = "物件画像";
                }
                string rep_dirname = "";

                // Same positional walk as in CSV1_PDF_Link, except that a row qualifies only when
                // SheetCol2 is exactly 有, and no heading rows are labelled.
                if (Properties.Settings.Default.Chk_Zumen == "ON")
                {
                    int curRow = listRow;
                    int cnt = 0;
                    string zumen_path = Properties.Settings.Default.Txt_Zumen_Path;
                    string zumen_dirName = System.IO.Path.GetDirectoryName(zumen_path);
                    string zumen_filename = System.IO.Path.GetFileNameWithoutExtension(zumen_path);
                    rep_dirname = zumen_dirName;
                    var ps = System.IO.Directory.EnumerateFiles(zumen_dirName + @"\" + zumen_filename, zumen_filename + "*", System.IO.SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal);
                    foreach (var fi in ps) {
                        // 図面PDFファイルの構成上、ファイル名の末尾に「_11」以降に
                        // 「_Err」を追加したものはハイパーリンクを作成しないようにする
                        string fname = System.IO.Path.GetFileNameWithoutExtension(fi);
                        // Same _Err rule as in CSV1_PDF_Link: only files numbered above 10 are
                        // dropped, and they take no row.
                        if (fname.EndsWith("_Err")) {
                            string stripstr = fname.Replace("_Err", "");
                            string num = stripstr.Substring(stripstr.Length - 2);
                            int j;
                            if (int.TryParse(num, out j)) {
                                if (j > 10) { continue; }
                            }
                        }
                        if (System.IO.File.Exists(fi)) {
                            if ((curRow + cnt) < dt.Rows.Count) {
                                string ri = fi.Replace(zumen_dirName + @"\", "");
                                string wi = System.IO.Path.GetFileNameWithoutExtension(fi);
                                if (dt.Rows[curRow + cnt][SheetCol2].ToString() == "有") {
                                    dt.Rows[curRow + cnt][SheetCol3] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                } else {
                                    cnt++;
                                    // Searches forward for the next 有 row. cnt is reset to that
                                    // row's offset so the trailing increment continues just after
                                    // it.
                                    for (int j = curRow + cnt; j < dt.Rows.Count; j++) {
                                        if (dt.Rows[j][SheetCol2].ToString() == "有") {
                                            dt.Rows[j][SheetCol3] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                            cnt = j - curRow;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        cnt++;
                    }
                }
                // Image folders are matched against every listing row by F1, whatever their order.
                if (Properties.Settings.Default.Chk_Gazou == "ON")
                {
                    int curRow = listRow;
                    string gazou_path = Properties.Settings.Default.Txt_Gazou_Path;
                    string gazou_dirName = System.IO.Path.GetDirectoryName(gazou_path);
                    string gazou_filename = System.IO.Path.GetFileNameWithoutExtension(gazou_path);
                    rep_dirname = gazou_dirName;
                    var ps = System.IO.Directory.EnumerateDirectories(gazou_dirName + @"\" + gazou_filename, gazou_filename + "*", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (var di in ps) {
                        if (System.IO.Directory.Exists(di)) {
                            for (int i = curRow; i < dt.Rows.Count; i++) {
                                string ri = di.Replace(gazou_dirName + @"\", "");
                                string wi = System.IO.Path.GetFileNameWithoutExtension(di);
                                // A blank F1 cell must not count as a match, because IndexOf with
                                // an empty string returns 0.
                                if (!String.IsNullOrEmpty(dt.Rows[i][SheetCol1].ToString()) &&
                                    di.IndexOf(dt.Rows[i][SheetCol1].ToString()) >= 0) {
                                    dt.Rows[i][SheetCol4] = "=HYPERLINK(\"" + ri + "\", \"" + wi + "\")";
                                }
                            }
                        }
                    }
                }

                if (Properties.Settings.Default.Chk_Zumen == "ON" || Properties.Settings.Default.Chk_Gazou == "ON") {
                    // bu_col 1 stores column A as text, and it also leaves out ExcelWriter's fixed
                    // width for column A.
                    if (ExcelWriter(dt, rep_dirname + @"\", fileName + ".xlsx", 1)!= false) {
                        flg = true;
                    }
                }

            }
            catch {
                sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "Excelシートにハイパーリンクを張り付ける処理でエラーが発生しました。");
                MessageBox.Show(this, "Excelシートにハイパーリンクを張り付ける処理でエラーが発生しました。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
            }
            return flg;
        }


        /// <summary>
        /// Reads a comma-delimited Shift_JIS CSV into a table with exactly cols string columns
        /// named F1 to Fcols, inserting empty columns where the link methods write. Fields beyond
        /// the last column are dropped, and short lines leave trailing cells null.
        /// </summary>
        public DataTable CsvReader(string path, string filename, int cols)
        {
            string[] str;
            DataTable tb = new DataTable();

            TextFieldParser parser = new TextFieldParser((path + filename), encord);
            parser.TextFieldType = FieldType.Delimited;
            parser.SetDelimiters(",");
            // 列数を決定
            for (int i = 0; i < cols; i++)
            {
                //データ行の列をすべて登録
                tb.Columns.Add("F" + (i+1).ToString());
            }
            // Split point for wide tables: fields from index col onward move two columns right. So
            // the default mode leaves F8 and F9 empty, and the three listed modes leave F9 and F10
            // empty.
            int col = 7;
            if (Properties.Settings.Default.csv3_Mode == "拡張型モード" ||
                Properties.Settings.Default.csv3_Mode == "リアルモードV2" ||
                Properties.Settings.Default.csv3_Mode == "＠モードV2") {
                col = 8;
            }

            while (!(parser.EndOfData))
            {
                str = parser.ReadFields();
                DataRow dr = tb.NewRow();
                for (int i = 0; i < tb.Columns.Count; i++)
                {
                    if (i < str.Length)
                    {
                        // Tables under 60 columns (the 33-column first CSV) keep fields 0 and 1 in
                        // place and move each field i ≥ 2 to column i+3. For example, field 2
                        // lands in F6 while F3 to F5 stay empty, and with 33 columns any field
                        // past index 29 is dropped. Wide tables keep fields below col in place and
                        // move the rest right by 2.
                        if (i >= 2 && cols < 60) {
                            if (i + 3 < cols) dr[i + 3] = str[i];
                        } else if (i >= col && cols >= 60) {
                            if (i + 2 < cols) dr[i + 2] = str[i];
                        } else {
                            dr[i] = str[i];
                        }
                    }
                }
                tb.Rows.Add(dr);
            }
            parser.Dispose();
            return tb;
        }

        /// <summary>
        /// Writes dt into a new workbook through Excel automation, one column at a time starting at
        /// A1, and saves it as path+name. bu_col is the 1-based column to store as text. Returns
        /// true after a successful save. On failure it logs, shows a message, sets Error_Flg and
        /// quits Excel.
        /// </summary>
        public bool ExcelWriter(DataTable dt, string path, string name, int bu_col)
        {
            bool flg = false;
            Excel.Application excelApp = new Excel.Application();
            try
            {
                // Running hidden with alerts off lets SaveAs replace an existing file without a
                // prompt.
                excelApp.DisplayAlerts = false;
                excelApp.Visible = false;
                Excel.Workbook myWorkbook = excelApp.Workbooks.Add();
                Excel.Worksheet myWorksheet = myWorkbook.Sheets[1];
                myWorksheet.Select();

                for (int col = 0; col < dt.Columns.Count; col++)
                {
                    // Cell 変更 高速化
                    object[,] buf = new object[dt.Rows.Count + 1, 1];
                    // The buffer is one row taller than the table, so the extra bottom cell of
                    // each column is written empty. Each whole column reaches Excel in a single
                    // Value2 call.
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Every value is passed as a string. Outside the text-formatted column,
                        // text starting with =, such as the HYPERLINK entries, is entered by Excel
                        // as a formula.
                        buf[i, 0] = dt.Rows[i][col].ToString();
                    }
                    Excel.Range r1 = myWorksheet.Range[myWorksheet.Cells[1, col + 1], myWorksheet.Cells[dt.Rows.Count + 1, col + 1]];
                    DataColumn c1 = dt.Columns[col];
                    // Columns created by CsvReader are all strings, so in practice only the
                    // position test decides. The text format is applied before the values are
                    // written so entries such as numbers with leading zeros stay as typed.
                    if (c1.DataType.ToString() == "System.String" && col == bu_col - 1)
                    {
                        r1.NumberFormatLocal = "@";
                        r1.Value2 = buf;
                    }
                    else
                    {
                        r1.Value2 = buf;
                    }
                }

                // AutoFit runs first. Column A is then fixed at width 10, except when column A is
                // the text column.
                myWorksheet.Cells.Columns.AutoFit();
                if (bu_col != 1)
                    myWorksheet.Cells.Columns["A", Type.Missing].ColumnWidth = 10;
                myWorkbook.SaveAs(path + name,
                    Type.Missing,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                    Excel.XlSaveAsAccessMode.xlNoChange,
                    Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                // The workbook is already saved, so it is closed without saving again before Excel
                // quits and its COM reference is released.
                myWorkbook.Close(false, Type.Missing, Type.Missing);
                excelApp.Quit();
                System.Runtime.InteropServices.Marshal.ReleaseComObject(excelApp);
                flg = true;
            }
            catch
            {
                sr1_log.WriteLine(DateTime.Now.ToString() + ": " + name +"を作成できませんでした。");
                MessageBox.Show(this, name + "を作成できませんでした。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
                excelApp.Quit();
            }
            return flg;
        }
        /// <summary>
        /// Runs the whole batch on the UI thread once the form is visible, then closes the form
        /// whatever happened, which also closes the log through FormClosing. With Btn_PDF_Syori "2"
        /// the PDFs are split; with "3" they are split and both link workbooks are built. Any other
        /// value only clears earlier output folders.
        /// </summary>
        private void Frm_PDF_Syori_Shown(object sender, EventArgs e)
        {
            // Load could not open the log, so nothing is run.
            if (sr1_log == null)
            {
                Close();
                return;
            }
            try
            {
                // DoEvents and the short sleep let the label and progress bar paint before the
                // long blocking work starts.
                pBar_Kensaku.Value = 0;
                Application.DoEvents();
                System.Threading.Thread.Sleep(200);
                this.Focus();

                // Summary PDFs are expected in <dir>\<name>\, and only files and folders starting
                // with <name> are touched.
                if (Properties.Settings.Default.Chk_BuGaiyousyo == "ON")
                {
                    pBar_Kensaku.Value = 10;
                    bool folder_flg = true;
                    // 一旦、物件概要書ファイルの子階層を削除
                    string bu_path = Properties.Settings.Default.Txt_BuGaiyousyo_Path;
                    string bu_dirName = System.IO.Path.GetDirectoryName(bu_path);
                    string bu_filename = System.IO.Path.GetFileNameWithoutExtension(bu_path);
                    // Removes folders from an earlier split. SplitPDF names its output folder
                    // after the source file, which starts with the same prefix.
                    var fi = System.IO.Directory.EnumerateDirectories(bu_dirName + @"\" + bu_filename, bu_filename + "*", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (var f in fi)
                    {
                        if (System.IO.Directory.Exists(f) == true)
                        {
                            System.IO.Directory.Delete(f, true);
                        }
                    }

                    if (Properties.Settings.Default.Btn_PDF_Syori == "2" || Properties.Settings.Default.Btn_PDF_Syori == "3")
                    {
                        pBar_Kensaku.Value = 20;
                        // Only top-level files are split. The per-page files go into subfolders,
                        // so neither this loop nor the deletion loop below picks them up.
                        var fi2 = System.IO.Directory.EnumerateFiles(bu_dirName + @"\" + bu_filename, bu_filename + "*", System.IO.SearchOption.TopDirectoryOnly);
                        // A source that could not be split is kept.
                        var err_files = new System.Collections.Generic.List<string>();
                        foreach (var f in fi2)
                        {
                            if (System.IO.File.Exists(f))
                            {
                                string dirName = System.IO.Path.GetDirectoryName(f);
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(f);
                                string fileExtension = System.IO.Path.GetExtension(f);
                                // A failed split clears folder_flg, so the success line is not
                                // logged, and the source is listed in err_files so it is kept.
                                if (SplitPDF(dirName, fileName, fileExtension)==false) {
                                    folder_flg = false;
                                    err_files.Add(f);
                                }
                            }
                        }
                        // ここでファイルを一旦削除
                        foreach (var f in fi2)
                        {
                            // fi2 is enumerated a second time here. Sources that split are removed
                            // so the folder holds only per-page output, while failed sources stay
                            // in place.
                            if (System.IO.File.Exists(f) && !err_files.Contains(f))
                            {
                                System.IO.File.Delete(f);
                            }
                        }
                    }
                    if (folder_flg == true) {
                        sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "物件概要書PDFファイルの処理が正常に行われました。");
                    }

                }

                // Same clear, split and delete sequence for drawing PDFs, with progress at 30 and
                // 40.
                if (Properties.Settings.Default.Chk_Zumen == "ON")
                {
                    pBar_Kensaku.Value = 30;
                    bool folder_flg = true;
                    // 一旦、図面ファイルの子階層を削除
                    string zumen_path = Properties.Settings.Default.Txt_Zumen_Path;
                    string zumen_dirName = System.IO.Path.GetDirectoryName(zumen_path);
                    string zumen_filename = System.IO.Path.GetFileNameWithoutExtension(zumen_path);
                    var fi = System.IO.Directory.EnumerateDirectories(zumen_dirName + @"\" + zumen_filename, zumen_filename + "*", System.IO.SearchOption.TopDirectoryOnly);
                    foreach (var f in fi)
                    {
                        if (System.IO.Directory.Exists(f) == true)
                        {
                            System.IO.Directory.Delete(f, true);
                        }
                    }

                    if (Properties.Settings.Default.Btn_PDF_Syori == "2" || Properties.Settings.Default.Btn_PDF_Syori == "3")
                    {
                        pBar_Kensaku.Value = 40;
                        var fi2 = System.IO.Directory.EnumerateFiles(zumen_dirName + @"\" + zumen_filename, zumen_filename + "*", System.IO.SearchOption.TopDirectoryOnly);
                        // A source that could not be split is kept.
                        var err_files = new System.Collections.Generic.List<string>();
                        foreach (var f in fi2)
                        {
                            if (System.IO.File.Exists(f))
                            {
                                string dirName = System.IO.Path.GetDirectoryName(f);
                                string fileName = System.IO.Path.GetFileNameWithoutExtension(f);
                                string fileExtension = System.IO.Path.GetExtension(f);
                                if (SplitPDF(dirName, fileName, fileExtension) == false) {
                                    folder_flg = false;
                                    err_files.Add(f);
                                }
                            }
                        }
                        // ここでファイルを一旦削除
                        foreach (var f in fi2)
                        {
                            if (System.IO.File.Exists(f) && !err_files.Contains(f))
                            {
                                System.IO.File.Delete(f);
                            }
                        }
                    }
                    if (folder_flg == true) {
                        sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "図面PDFファイルの処理が正常に行われました。");
                    }
                }

                // Links are built only after both splits, so the files they point to already
                // exist. Both workbooks are attempted even if the first one fails.
                if (Properties.Settings.Default.Btn_PDF_Syori == "3")
                {
                    bool link_flg = true;
                    pBar_Kensaku.Value = 60;
                    if (CSV1_PDF_Link() == false) {
                        link_flg = false;
                    }
                    pBar_Kensaku.Value = 80;
                    if (CSV3_PDF_Link() == false) {
                        link_flg = false;
                    }
                    if (link_flg == true) {
                        sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "Excelシートにハイパーリンクを張り付ける処理が正常に行われました。");
                    }
                    pBar_Kensaku.Value = 100;
                }
            }
            catch
            {
                // Any exception from the folder and file steps ends the batch here; the form is
                // still closed below.
                sr1_log.WriteLine(DateTime.Now.ToString() + ": " + "ＰＤＦ＆物件画像ファイルの処理でエラーが発生しました。");
                MessageBox.Show(this, "ＰＤＦ＆物件画像ファイルの処理でエラーが発生しました。", "エラー",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
            }
            Close();
        }

    }
}
