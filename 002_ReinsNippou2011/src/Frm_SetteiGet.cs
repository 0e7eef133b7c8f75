/*
 * Drives an embedded browser through a site login, clicks through to a report search page, and
 * scrapes report names and report dates from that page into application settings, while a small
 * window shows progress. Load opens an append-mode text log and navigates the first browser. Each
 * completed page in that browser then advances the navi_cnt state: fill in and submit credentials,
 * follow the search link, parse the result and log out. Popup windows are chained into up to ten
 * tabbed browsers. Any failure sets Error_Flg to "Err" in the saved settings and closes the form.
 * When mainte_mode is "ON", every completed page is also stored in a local SQL CE table.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Text;
using System.Data.SqlClient;

using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Data;
using System.Data.SqlServerCe;

namespace ReinsNippou2011
{
    /// <summary>
    /// Form that hosts the browser tabs behind a progress panel and holds the scraping state. The
    /// fields xml, ns, nippo_name and hizuke_name carry data from the parse step to the settings
    /// copy within a single page-completed event.
    /// </summary>
    public class Frm_SetteiGet : Form
    {
        // Variables
        String[] bukken_name = new String[10];
        /// <summary>
        /// Holds up to ten trimmed date strings filled by get_nippo_hizuke_ichiran. Unfilled slots
        /// stay null, and the copy loop in NippouNameIchiran_Get_syori stops at the first null.
        /// </summary>
        String[] hizuke_name = new String[10];
        /// <summary>
        /// Parsed copy of the current search page. It is set in NippouNameIchiran_Get_syori before
        /// either get_ method runs, and both query it, so the parse must come first.
        /// </summary>
        private XDocument xml;
        /// <summary>
        /// Namespace of the parsed root element. The queries prefix every element name with it, so
        /// they match whether or not the converted HTML carries a default namespace.
        /// </summary>
        private XNamespace ns;

        // Variables
        String[] nippo_name = new String[100];

        /// <summary>
        /// Named counts declared for this form; no code in the file reads them.
        /// </summary>
        private const int COUNT_NIPPO_NAME = 1;

        private const int COUNT_BUKKEN_NAME = 2;
        /// <summary>
        /// Browser1 is the main browser that runs the login sequence. Browser2 to Browser10 are
        /// created on demand, each one for a popup opened by the browser before it, so BrowserN
        /// always lives in TabPageN.
        /// </summary>
        private WebBrowserApp.ExtendedWebBrowser Browser1;
        private WebBrowserApp.ExtendedWebBrowser Browser2;
        private WebBrowserApp.ExtendedWebBrowser Browser3;
        private WebBrowserApp.ExtendedWebBrowser Browser4;
        private WebBrowserApp.ExtendedWebBrowser Browser5;
        private WebBrowserApp.ExtendedWebBrowser Browser6;
        private WebBrowserApp.ExtendedWebBrowser Browser7;
        private WebBrowserApp.ExtendedWebBrowser Browser8;
        private WebBrowserApp.ExtendedWebBrowser Browser9;
        private WebBrowserApp.ExtendedWebBrowser Browser10;

        /// <summary>
        /// Tab pages paired one-to-one with the browsers above; each is created together with its
        /// browser and disposed together with it.
        /// </summary>
        private System.Windows.Forms.TabPage TabPage1;
        private System.Windows.Forms.TabPage TabPage2;
        private System.Windows.Forms.TabPage TabPage3;
        private System.Windows.Forms.TabPage TabPage4;
        private System.Windows.Forms.TabPage TabPage5;
        private System.Windows.Forms.TabPage TabPage6;
        private System.Windows.Forms.TabPage TabPage7;
        private System.Windows.Forms.TabPage TabPage8;
        private System.Windows.Forms.TabPage TabPage9;
        private System.Windows.Forms.TabPage TabPage10;

        /// <summary>
        /// Created at field initialisation, not in InitializeComponent, and added to the form only
        /// in Load, after the designer controls.
        /// </summary>
        private System.Windows.Forms.TabControl TabControl = new System.Windows.Forms.TabControl();
        /// <summary>
        /// Step counter for the first browser's page sequence: 1 means the login page is awaited, 2
        /// means credentials were submitted, 3 means the search link was clicked, and 999 means the
        /// run is finished or aborted. The default 0 matches no step, so pages are ignored until
        /// Load sets it to 1.
        /// </summary>
        private int navi_cnt = 0;
        /// <summary>
        /// Both paths are read from settings once, when the form is constructed; changing the
        /// settings later does not affect an open form.
        /// </summary>
        private string logPath = Properties.Settings.Default.logPath;
        private string csvPath = Properties.Settings.Default.csvPath1;
        /// <summary>
        /// Text log opened in Load and closed in FormClosing. Because it is a buffered StreamWriter
        /// without AutoFlush, written lines are only guaranteed to reach the file once it is
        /// closed.
        /// </summary>
        private StreamWriter sr1_log;
        /// <summary>
        /// Progress bar stepped to 10, 30, 50 and 100 as the page sequence advances; Load resets it
        /// to 0.
        /// </summary>
        private System.Windows.Forms.ProgressBar pBar_Kensaku;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Designer container; it stays null unless designer code assigns it, which Dispose checks
        /// for.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Only builds the designer controls; the browsers and tabs are created later in Load.
        /// </summary>
        public Frm_SetteiGet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the first browser tab, opens the log, then starts the page sequence by
        /// navigating. The log must be open before navigation, because every later error path
        /// writes to sr1_log.
        /// </summary>
        private void Frm_SetteiGet_Load(object sender, System.EventArgs e)
        {
            // Browser1 is created here rather than in the designer, so its three event handlers
            // must be wired by hand before the first navigation.
            this.Browser1 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser1.Dock = System.Windows.Forms.DockStyle.Fill;
            // NewWindow2 lets popups open inside Browser2 rather than in a separate window;
            // WindowClosing ends the whole form when a page script closes this window.
            this.Browser1.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser1_NewWindow2);
            this.Browser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser1_DocumentCompleted);
            this.Browser1.WindowClosing += new EventHandler(this.Browser1_WindowClosing);

            // The tab captions are the numbers "1" to "10", which also match the tab value written
            // to the debug log.
            this.TabPage1 = new System.Windows.Forms.TabPage("1");
            this.TabPage1.Controls.Add(Browser1);

            // Docked to fill the form. The browser tabs appear inside the same small window as the
            // progress panel, ordered among the controls added by InitializeComponent.
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.TabPages.Add(TabPage1);
            this.Controls.Add(this.TabControl);
            // Page script errors are suppressed so no dialog stops the automated sequence.
            Browser1.ScriptErrorsSuppressed = true;
            pBar_Kensaku.Value = 0;

            // The log is written in Shift_JIS and appended to (second argument true), so runs
            // accumulate in one file.
            Encoding enc = Encoding.GetEncoding("Shift_JIS");
            try
            {
                // Any failure here, such as a bad path or missing folder, is caught below, and the
                // form closes before any navigation starts.
                this.sr1_log = new StreamWriter(logPath, true, enc);
            }
            catch (Exception ex)
            {
                // Two dialogs: the exception text, then a prompt to check the configured log path.
                System.Windows.Forms.MessageBox.Show(this, ex.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(this, "ログファイルの出力先パス名を確認して下さい。", "確認", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                // The error flag is saved to persistent settings so it is still set after this
                // form closes.
                ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                ReinsNippou2011.Properties.Settings.Default.Save();
                // The return right after Close is needed so the navigation below is not attempted
                // with no log writer open.
                Close();
                return;
            }

            try
            {
                // The step is set before Navigate so that the first DocumentCompleted already
                // finds step 1 and treats the page as the login page.
                this.navi_cnt = 1;
                // Navigate only starts the load; the actual work happens in
                // Browser1_DocumentCompleted when the page finishes.
                Browser1.Navigate(Properties.Settings.Default.naviGate);
                Browser1.Refresh();
            }
            catch
            {
                // A synchronous failure to start navigation is logged and flagged, and the form
                // closes.
                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズＨＰへ接続中にエラーが発生し、処理を中断しました。");
                ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                ReinsNippou2011.Properties.Settings.Default.Save();
                Close();
            }

        }

        /// <summary>
        /// Turns the search page HTML into report names and dates in settings. It parses the HTML
        /// into xml and ns, extracts names, resets and fills nippou_NM0 to nippou_NM100, extracts
        /// dates, then resets and fills nippou_DATE1 to nippou_DATE10. It returns false when either
        /// extraction finds nothing usable. The names are already written to settings when the date
        /// step fails. The settings are assigned in memory only; this method does not call Save.
        /// </summary>
        private bool NippouNameIchiran_Get_syori(String str)
        {

            // Convert
            System.IO.TextReader reader = new StringReader(str);
            // SgmlReader reads loose HTML as well-formed XML so that XDocument can load it and
            // LINQ to XML can query it.
            Sgml.SgmlReader sgmlRead = new Sgml.SgmlReader();
            // The HTML document type lets the reader apply HTML rules such as implied closing
            // tags.
            sgmlRead.DocType = "HTML";
            sgmlRead.WhitespaceHandling = System.Xml.WhitespaceHandling.All;
            // Element and attribute names are folded to lower case, which is why the queries use
            // lower-case names like "table", "td" and "id".
            sgmlRead.CaseFolding = Sgml.CaseFolding.ToLower;
            sgmlRead.InputStream = reader;
            // XDocument.Load throws on input the reader cannot turn into XML. The exception
            // propagates out to the catch in Browser1_DocumentCompleted.
            xml = XDocument.Load(sgmlRead);
            // The root namespace is captured for the queries in get_nippo_name_ichiran and
            // get_nippo_hizuke_ichiran; they must run after this line.
            ns = xml.Root.Name.Namespace;

            // 一覧から日報名リストデータを取得
            if (!get_nippo_name_ichiran())
            {
                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 日報名一覧の取得中にエラーが発生し、処理を中断しました。");
                return false;
            }

            // Slot 0 always gets the fixed label. Slots 1 to 100 are cleared first, so names left
            // from an earlier, longer list do not survive. For example, with 3 names found, NM1 to
            // NM3 get them and NM4 to NM100 stay empty.
            Properties.Settings.Default.nippou_NM0 = "日報一覧（一括）";
            Properties.Settings.Default.nippou_NM1 = "";
            Properties.Settings.Default.nippou_NM2 = "";
            Properties.Settings.Default.nippou_NM3 = "";
            Properties.Settings.Default.nippou_NM4 = "";
            Properties.Settings.Default.nippou_NM5 = "";
            Properties.Settings.Default.nippou_NM6 = "";
            Properties.Settings.Default.nippou_NM7 = "";
            Properties.Settings.Default.nippou_NM8 = "";
            Properties.Settings.Default.nippou_NM9 = "";
            Properties.Settings.Default.nippou_NM10 = "";
            Properties.Settings.Default.nippou_NM11 = "";
            Properties.Settings.Default.nippou_NM12 = "";
            Properties.Settings.Default.nippou_NM13 = "";
            Properties.Settings.Default.nippou_NM14 = "";
            Properties.Settings.Default.nippou_NM15 = "";
            Properties.Settings.Default.nippou_NM16 = "";
            Properties.Settings.Default.nippou_NM17 = "";
            Properties.Settings.Default.nippou_NM18 = "";
            Properties.Settings.Default.nippou_NM19 = "";
            Properties.Settings.Default.nippou_NM20 = "";
            Properties.Settings.Default.nippou_NM21 = "";
            Properties.Settings.Default.nippou_NM22 = "";
            Properties.Settings.Default.nippou_NM23 = "";
            Properties.Settings.Default.nippou_NM24 = "";
            Properties.Settings.Default.nippou_NM25 = "";
            Properties.Settings.Default.nippou_NM26 = "";
            Properties.Settings.Default.nippou_NM27 = "";
            Properties.Settings.Default.nippou_NM28 = "";
            Properties.Settings.Default.nippou_NM29 = "";
            Properties.Settings.Default.nippou_NM30 = "";
            Properties.Settings.Default.nippou_NM31 = "";
            Properties.Settings.Default.nippou_NM32 = "";
            Properties.Settings.Default.nippou_NM33 = "";
            Properties.Settings.Default.nippou_NM34 = "";
            Properties.Settings.Default.nippou_NM35 = "";
            Properties.Settings.Default.nippou_NM36 = "";
            Properties.Settings.Default.nippou_NM37 = "";
            Properties.Settings.Default.nippou_NM38 = "";
            Properties.Settings.Default.nippou_NM39 = "";
            Properties.Settings.Default.nippou_NM40 = "";
            Properties.Settings.Default.nippou_NM41 = "";
            Properties.Settings.Default.nippou_NM42 = "";
            Properties.Settings.Default.nippou_NM43 = "";
            Properties.Settings.Default.nippou_NM44 = "";
            Properties.Settings.Default.nippou_NM45 = "";
            Properties.Settings.Default.nippou_NM46 = "";
            Properties.Settings.Default.nippou_NM47 = "";
            Properties.Settings.Default.nippou_NM48 = "";
            Properties.Settings.Default.nippou_NM49 = "";
            Properties.Settings.Default.nippou_NM50 = "";
            Properties.Settings.Default.nippou_NM51 = "";
            Properties.Settings.Default.nippou_NM52 = "";
            Properties.Settings.Default.nippou_NM53 = "";
            Properties.Settings.Default.nippou_NM54 = "";
            Properties.Settings.Default.nippou_NM55 = "";
            Properties.Settings.Default.nippou_NM56 = "";
            Properties.Settings.Default.nippou_NM57 = "";
            Properties.Settings.Default.nippou_NM58 = "";
            Properties.Settings.Default.nippou_NM59 = "";
            Properties.Settings.Default.nippou_NM60 = "";
            Properties.Settings.Default.nippou_NM61 = "";
            Properties.Settings.Default.nippou_NM62 = "";
            Properties.Settings.Default.nippou_NM63 = "";
            Properties.Settings.Default.nippou_NM64 = "";
            Properties.Settings.Default.nippou_NM65 = "";
            Properties.Settings.Default.nippou_NM66 = "";
            Properties.Settings.Default.nippou_NM67 = "";
            Properties.Settings.Default.nippou_NM68 = "";
            Properties.Settings.Default.nippou_NM69 = "";
            Properties.Settings.Default.nippou_NM70 = "";
            Properties.Settings.Default.nippou_NM71 = "";
            Properties.Settings.Default.nippou_NM72 = "";
            Properties.Settings.Default.nippou_NM73 = "";
            Properties.Settings.Default.nippou_NM74 = "";
            Properties.Settings.Default.nippou_NM75 = "";
            Properties.Settings.Default.nippou_NM76 = "";
            Properties.Settings.Default.nippou_NM77 = "";
            Properties.Settings.Default.nippou_NM78 = "";
            Properties.Settings.Default.nippou_NM79 = "";
            Properties.Settings.Default.nippou_NM80 = "";
            Properties.Settings.Default.nippou_NM81 = "";
            Properties.Settings.Default.nippou_NM82 = "";
            Properties.Settings.Default.nippou_NM83 = "";
            Properties.Settings.Default.nippou_NM84 = "";
            Properties.Settings.Default.nippou_NM85 = "";
            Properties.Settings.Default.nippou_NM86 = "";
            Properties.Settings.Default.nippou_NM87 = "";
            Properties.Settings.Default.nippou_NM88 = "";
            Properties.Settings.Default.nippou_NM89 = "";
            Properties.Settings.Default.nippou_NM90 = "";
            Properties.Settings.Default.nippou_NM91 = "";
            Properties.Settings.Default.nippou_NM92 = "";
            Properties.Settings.Default.nippou_NM93 = "";
            Properties.Settings.Default.nippou_NM94 = "";
            Properties.Settings.Default.nippou_NM95 = "";
            Properties.Settings.Default.nippou_NM96 = "";
            Properties.Settings.Default.nippou_NM97 = "";
            Properties.Settings.Default.nippou_NM98 = "";
            Properties.Settings.Default.nippou_NM99 = "";
            Properties.Settings.Default.nippou_NM100 = "";

            // 配列に取得した日報名リストを代入
            for (int i = 0; i < 100; i++)
            {
                // nippo_name[i] が null のときブレイクします
                if (nippo_name[i] == null)
                {
                    break;
                }

                // Maps array index i to setting nippou_NM(i+1): index 0 goes to nippou_NM1 and
                // index 99 to nippou_NM100. Each setting is a separate property, so a switch picks
                // the one to assign.
                switch (i)
                {
                    case 0:
                        Properties.Settings.Default.nippou_NM1 = nippo_name[i].ToString();
                        break;
                    case 1:
                        Properties.Settings.Default.nippou_NM2 = nippo_name[i].ToString();
                        break;
                    case 2:
                        Properties.Settings.Default.nippou_NM3 = nippo_name[i].ToString();
                        break;
                    case 3:
                        Properties.Settings.Default.nippou_NM4 = nippo_name[i].ToString();
                        break;
                    case 4:
                        Properties.Settings.Default.nippou_NM5 = nippo_name[i].ToString();
                        break;
                    case 5:
                        Properties.Settings.Default.nippou_NM6 = nippo_name[i].ToString();
                        break;
                    case 6:
                        Properties.Settings.Default.nippou_NM7 = nippo_name[i].ToString();
                        break;
                    case 7:
                        Properties.Settings.Default.nippou_NM8 = nippo_name[i].ToString();
                        break;
                    case 8:
                        Properties.Settings.Default.nippou_NM9 = nippo_name[i].ToString();
                        break;
                    case 9:
                        Properties.Settings.Default.nippou_NM10 = nippo_name[i].ToString();
                        break;
                    case 10:
                        Properties.Settings.Default.nippou_NM11 = nippo_name[i].ToString();
                        break;
                    case 11:
                        Properties.Settings.Default.nippou_NM12 = nippo_name[i].ToString();
                        break;
                    case 12:
                        Properties.Settings.Default.nippou_NM13 = nippo_name[i].ToString();
                        break;
                    case 13:
                        Properties.Settings.Default.nippou_NM14 = nippo_name[i].ToString();
                        break;
                    case 14:
                        Properties.Settings.Default.nippou_NM15 = nippo_name[i].ToString();
                        break;
                    case 15:
                        Properties.Settings.Default.nippou_NM16 = nippo_name[i].ToString();
                        break;
                    case 16:
                        Properties.Settings.Default.nippou_NM17 = nippo_name[i].ToString();
                        break;
                    case 17:
                        Properties.Settings.Default.nippou_NM18 = nippo_name[i].ToString();
                        break;
                    case 18:
                        Properties.Settings.Default.nippou_NM19 = nippo_name[i].ToString();
                        break;
                    case 19:
                        Properties.Settings.Default.nippou_NM20 = nippo_name[i].ToString();
                        break;
                    case 20:
                        Properties.Settings.Default.nippou_NM21 = nippo_name[i].ToString();
                        break;
                    case 21:
                        Properties.Settings.Default.nippou_NM22 = nippo_name[i].ToString();
                        break;
                    case 22:
                        Properties.Settings.Default.nippou_NM23 = nippo_name[i].ToString();
                        break;
                    case 23:
                        Properties.Settings.Default.nippou_NM24 = nippo_name[i].ToString();
                        break;
                    case 24:
                        Properties.Settings.Default.nippou_NM25 = nippo_name[i].ToString();
                        break;
                    case 25:
                        Properties.Settings.Default.nippou_NM26 = nippo_name[i].ToString();
                        break;
                    case 26:
                        Properties.Settings.Default.nippou_NM27 = nippo_name[i].ToString();
                        break;
                    case 27:
                        Properties.Settings.Default.nippou_NM28 = nippo_name[i].ToString();
                        break;
                    case 28:
                        Properties.Settings.Default.nippou_NM29 = nippo_name[i].ToString();
                        break;
                    case 29:
                        Properties.Settings.Default.nippou_NM30 = nippo_name[i].ToString();
                        break;
                    case 30:
                        Properties.Settings.Default.nippou_NM31 = nippo_name[i].ToString();
                        break;
                    case 31:
                        Properties.Settings.Default.nippou_NM32 = nippo_name[i].ToString();
                        break;
                    case 32:
                        Properties.Settings.Default.nippou_NM33 = nippo_name[i].ToString();
                        break;
                    case 33:
                        Properties.Settings.Default.nippou_NM34 = nippo_name[i].ToString();
                        break;
                    case 34:
                        Properties.Settings.Default.nippou_NM35 = nippo_name[i].ToString();
                        break;
                    case 35:
                        Properties.Settings.Default.nippou_NM36 = nippo_name[i].ToString();
                        break;
                    case 36:
                        Properties.Settings.Default.nippou_NM37 = nippo_name[i].ToString();
                        break;
                    case 37:
                        Properties.Settings.Default.nippou_NM38 = nippo_name[i].ToString();
                        break;
                    case 38:
                        Properties.Settings.Default.nippou_NM39 = nippo_name[i].ToString();
                        break;
                    case 39:
                        Properties.Settings.Default.nippou_NM40 = nippo_name[i].ToString();
                        break;
                    case 40:
                        Properties.Settings.Default.nippou_NM41 = nippo_name[i].ToString();
                        break;
                    case 41:
                        Properties.Settings.Default.nippou_NM42 = nippo_name[i].ToString();
                        break;
                    case 42:
                        Properties.Settings.Default.nippou_NM43 = nippo_name[i].ToString();
                        break;
                    case 43:
                        Properties.Settings.Default.nippou_NM44 = nippo_name[i].ToString();
                        break;
                    case 44:
                        Properties.Settings.Default.nippou_NM45 = nippo_name[i].ToString();
                        break;
                    case 45:
                        Properties.Settings.Default.nippou_NM46 = nippo_name[i].ToString();
                        break;
                    case 46:
                        Properties.Settings.Default.nippou_NM47 = nippo_name[i].ToString();
                        break;
                    case 47:
                        Properties.Settings.Default.nippou_NM48 = nippo_name[i].ToString();
                        break;
                    case 48:
                        Properties.Settings.Default.nippou_NM49 = nippo_name[i].ToString();
                        break;
                    case 49:
                        Properties.Settings.Default.nippou_NM50 = nippo_name[i].ToString();
                        break;
                    case 50:
                        Properties.Settings.Default.nippou_NM51 = nippo_name[i].ToString();
                        break;
                    case 51:
                        Properties.Settings.Default.nippou_NM52 = nippo_name[i].ToString();
                        break;
                    case 52:
                        Properties.Settings.Default.nippou_NM53 = nippo_name[i].ToString();
                        break;
                    case 53:
                        Properties.Settings.Default.nippou_NM54 = nippo_name[i].ToString();
                        break;
                    case 54:
                        Properties.Settings.Default.nippou_NM55 = nippo_name[i].ToString();
                        break;
                    case 55:
                        Properties.Settings.Default.nippou_NM56 = nippo_name[i].ToString();
                        break;
                    case 56:
                        Properties.Settings.Default.nippou_NM57 = nippo_name[i].ToString();
                        break;
                    case 57:
                        Properties.Settings.Default.nippou_NM58 = nippo_name[i].ToString();
                        break;
                    case 58:
                        Properties.Settings.Default.nippou_NM59 = nippo_name[i].ToString();
                        break;
                    case 59:
                        Properties.Settings.Default.nippou_NM60 = nippo_name[i].ToString();
                        break;
                    case 60:
                        Properties.Settings.Default.nippou_NM61 = nippo_name[i].ToString();
                        break;
                    case 61:
                        Properties.Settings.Default.nippou_NM62 = nippo_name[i].ToString();
                        break;
                    case 62:
                        Properties.Settings.Default.nippou_NM63 = nippo_name[i].ToString();
                        break;
                    case 63:
                        Properties.Settings.Default.nippou_NM64 = nippo_name[i].ToString();
                        break;
                    case 64:
                        Properties.Settings.Default.nippou_NM65 = nippo_name[i].ToString();
                        break;
                    case 65:
                        Properties.Settings.Default.nippou_NM66 = nippo_name[i].ToString();
                        break;
                    case 66:
                        Properties.Settings.Default.nippou_NM67 = nippo_name[i].ToString();
                        break;
                    case 67:
                        Properties.Settings.Default.nippou_NM68 = nippo_name[i].ToString();
                        break;
                    case 68:
                        Properties.Settings.Default.nippou_NM69 = nippo_name[i].ToString();
                        break;
                    case 69:
                        Properties.Settings.Default.nippou_NM70 = nippo_name[i].ToString();
                        break;
                    case 70:
                        Properties.Settings.Default.nippou_NM71 = nippo_name[i].ToString();
                        break;
                    case 71:
                        Properties.Settings.Default.nippou_NM72 = nippo_name[i].ToString();
                        break;
                    case 72:
                        Properties.Settings.Default.nippou_NM73 = nippo_name[i].ToString();
                        break;
                    case 73:
                        Properties.Settings.Default.nippou_NM74 = nippo_name[i].ToString();
                        break;
                    case 74:
                        Properties.Settings.Default.nippou_NM75 = nippo_name[i].ToString();
                        break;
                    case 75:
                        Properties.Settings.Default.nippou_NM76 = nippo_name[i].ToString();
                        break;
                    case 76:
                        Properties.Settings.Default.nippou_NM77 = nippo_name[i].ToString();
                        break;
                    case 77:
                        Properties.Settings.Default.nippou_NM78 = nippo_name[i].ToString();
                        break;
                    case 78:
                        Properties.Settings.Default.nippou_NM79 = nippo_name[i].ToString();
                        break;
                    case 79:
                        Properties.Settings.Default.nippou_NM80 = nippo_name[i].ToString();
                        break;
                    case 80:
                        Properties.Settings.Default.nippou_NM81 = nippo_name[i].ToString();
                        break;
                    case 81:
                        Properties.Settings.Default.nippou_NM82 = nippo_name[i].ToString();
                        break;
                    case 82:
                        Properties.Settings.Default.nippou_NM83 = nippo_name[i].ToString();
                        break;
                    case 83:
                        Properties.Settings.Default.nippou_NM84 = nippo_name[i].ToString();
                        break;
                    case 84:
                        Properties.Settings.Default.nippou_NM85 = nippo_name[i].ToString();
                        break;
                    case 85:
                        Properties.Settings.Default.nippou_NM86 = nippo_name[i].ToString();
                        break;
                    case 86:
                        Properties.Settings.Default.nippou_NM87 = nippo_name[i].ToString();
                        break;
                    case 87:
                        Properties.Settings.Default.nippou_NM88 = nippo_name[i].ToString();
                        break;
                    case 88:
                        Properties.Settings.Default.nippou_NM89 = nippo_name[i].ToString();
                        break;
                    case 89:
                        Properties.Settings.Default.nippou_NM90 = nippo_name[i].ToString();
                        break;
                    case 90:
                        Properties.Settings.Default.nippou_NM91 = nippo_name[i].ToString();
                        break;
                    case 91:
                        Properties.Settings.Default.nippou_NM92 = nippo_name[i].ToString();
                        break;
                    case 92:
                        Properties.Settings.Default.nippou_NM93 = nippo_name[i].ToString();
                        break;
                    case 93:
                        Properties.Settings.Default.nippou_NM94 = nippo_name[i].ToString();
                        break;
                    case 94:
                        Properties.Settings.Default.nippou_NM95 = nippo_name[i].ToString();
                        break;
                    case 95:
                        Properties.Settings.Default.nippou_NM96 = nippo_name[i].ToString();
                        break;
                    case 96:
                        Properties.Settings.Default.nippou_NM97 = nippo_name[i].ToString();
                        break;
                    case 97:
                        Properties.Settings.Default.nippou_NM98 = nippo_name[i].ToString();
                        break;
                    case 98:
                        Properties.Settings.Default.nippou_NM99 = nippo_name[i].ToString();
                        break;
                    case 99:
                        Properties.Settings.Default.nippou_NM100 = nippo_name[i].ToString();
                        break;

                }

            }


            // 一覧から日付リストデータを取得
            if (!get_nippo_hizuke_ichiran())
            {
                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 日報日付一覧の取得中にエラーが発生し、処理を中断しました。");
                return false;
            }

            // Dates are cleared the same way before copying, so fewer dates this run leave the
            // higher slots empty instead of stale.
            Properties.Settings.Default.nippou_DATE1 = "";
            Properties.Settings.Default.nippou_DATE2 = "";
            Properties.Settings.Default.nippou_DATE3 = "";
            Properties.Settings.Default.nippou_DATE4 = "";
            Properties.Settings.Default.nippou_DATE5 = "";
            Properties.Settings.Default.nippou_DATE6 = "";
            Properties.Settings.Default.nippou_DATE7 = "";
            Properties.Settings.Default.nippou_DATE8 = "";
            Properties.Settings.Default.nippou_DATE9 = "";
            Properties.Settings.Default.nippou_DATE10 = "";

            // 配列に取得した日付リストを代入
            for (int i = 0; i < 10; i++)
            {
                // hizuke_name[i] が null のときブレイクします
                if (hizuke_name[i] == null)
                {
                    break;
                }

                // Maps index i to nippou_DATE(i+1); for example, 4 dates fill DATE1 to DATE4, and
                // the null at index 4 stops the loop.
                switch (i)
                {
                    case 0:
                        Properties.Settings.Default.nippou_DATE1 = hizuke_name[i].ToString();
                        break;
                    case 1:
                        Properties.Settings.Default.nippou_DATE2 = hizuke_name[i].ToString();
                        break;
                    case 2:
                        Properties.Settings.Default.nippou_DATE3 = hizuke_name[i].ToString();
                        break;
                    case 3:
                        Properties.Settings.Default.nippou_DATE4 = hizuke_name[i].ToString();
                        break;
                    case 4:
                        Properties.Settings.Default.nippou_DATE5 = hizuke_name[i].ToString();
                        break;
                    case 5:
                        Properties.Settings.Default.nippou_DATE6 = hizuke_name[i].ToString();
                        break;
                    case 6:
                        Properties.Settings.Default.nippou_DATE7 = hizuke_name[i].ToString();
                        break;
                    case 7:
                        Properties.Settings.Default.nippou_DATE8 = hizuke_name[i].ToString();
                        break;
                    case 8:
                        Properties.Settings.Default.nippou_DATE9 = hizuke_name[i].ToString();
                        break;
                    case 9:
                        Properties.Settings.Default.nippou_DATE10 = hizuke_name[i].ToString();
                        break;
                }

            }


            // Reached only when both lists had at least one entry.
            return true;
        }
        /// <summary>
        /// Collects report names as the trimmed text of links nested in the list table. The path is
        /// a table with id "NippouList", then td cells whose class attribute is exactly "left right
        /// bottom", then divs with align "left", then a elements. The class comparison is on the
        /// whole string, so a different class order or an extra class would not match. It returns
        /// false when no link matches.
        /// </summary>
        private bool get_nippo_name_ichiran()
        {
            // 一覧から日報名リストを取得
            var nippou = from el1 in xml.Descendants(ns + "table")
                         where (el1.Attribute("id") != null && el1.Attribute("id").Value == "NippouList")
                         from el2 in el1.Descendants(ns + "td")
                         where (el2.Attribute("class") != null && el2.Attribute("class").Value == "left right bottom")
                         from el3 in el2.Descendants(ns + "div")
                         where (el3.Attribute("align") != null && el3.Attribute("align").Value == "left")
                         from el4 in el3.Descendants(ns + "a")
                         select el4;

            // Count() runs the whole query once, and the foreach below runs it again; both passes
            // walk the same unchanged xml.
            if (nippou.Count() > 0)
            {
                // A 1-based counter: it is incremented before the test, so the first link gets
                // index 1 and is stored at slot 0.
                int index = 0;

                foreach (XElement row in nippou)
                {

                    // Only the first 100 links are kept; with 120 links, links 101 to 120 are
                    // skipped and the method still returns true.
                    if ((++index) <= 100)
                    {
                        // Slots past the last link are not overwritten here; they keep whatever
                        // this form instance stored earlier.
                        nippo_name[index - 1] = row.Value.Trim();
                    }
                }
            }
            else
            {
                // An empty result counts as failure, so the caller logs an error and stops before
                // touching any setting.
                return false;

            }

            return true;

        }

        /// <summary>
        /// Collects report dates as the trimmed text of span elements inside links named
        /// "link_Nippou", inside td cells whose class is exactly "tabTitle2". Between 1 and 10
        /// matches are accepted. Zero matches, or more than ten, return false without writing any
        /// slot.
        /// </summary>
        private bool get_nippo_hizuke_ichiran()
        {
            // 一覧から日付リストを取得
            var kensaku = from el1 in xml.Descendants(ns + "td")
                          where (el1.Attribute("class") != null && el1.Attribute("class").Value == "tabTitle2")
                          from el2 in el1.Descendants(ns + "a")
                          where (el2.Attribute("name") != null && el2.Attribute("name").Value == "link_Nippou")
                          from el3 in el2.Descendants(ns + "span")
                          select el3;

            // With 11 matches the condition fails and the else branch returns false, so the array
            // keeps its previous contents.
            if (kensaku.Count() > 0 && kensaku.Count() <= 10)
            {
                int index = 0;

                foreach (XElement row in kensaku)
                {

                    // The counter check repeats the bound of 10 against the array size, and logs a
                    // distinct message if it is ever exceeded.
                    if ((++index) > 10)
                    {
                        sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 日報日付一覧取得数のオーバーエラー");
                        return false;
                    }
                    else
                    {
                        // Matches are stored in document order, so the first span on the page
                        // becomes nippou_DATE1.
                        hizuke_name[index - 1] = row.Value.Trim();
                    }
                }
            }
            else
            {
                // This false makes the caller log a date-list error and return false, after the
                // names have already been copied.
                return false;
            }

            return true;

        }


        /// <summary>
        /// Runs the page sequence for the main browser, one step per completed page. It records the
        /// page, checks it for error pages, then acts on navi_cnt. The step blocks are tested in
        /// the order 999, 3, 2, 1. A block that moves the step forward (1 to 2, 2 to 3) is
        /// therefore not acted on again until the next page completes. Any exception is caught at
        /// the bottom, which flags the error and closes the form.
        /// </summary>
        private void Browser1_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            try
            {
                // In-page anchor jumps ending in "#" and blank pages complete like normal pages
                // but carry nothing to act on, so they are ignored.
                if (Browser1.Document.Url.AbsoluteUri.EndsWith("#"))
                {
                    return;
                }
                if (Browser1.Document.Url.AbsoluteUri == "about:blank")
                {
                    return;
                }
                // DocumentCompleted also fires for frames. Only the event where the whole browser
                // reports Complete is processed, so one page advances the step once.
                if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
                {
                    // Write_log_for_debug
                    string docData = Browser1.DocumentText;
                    string ie_ver = Browser1.Version.ToString();
                    string url = Browser1.Url.ToString();
                    string title = Browser1.DocumentTitle;
                    string type = Browser1.DocumentType;
                    // Fixed tab number for the first browser; the other tabs' handlers use "2" to
                    // "10".
                    string tab = "1";
                    string ready = Browser1.ReadyState.ToString();
                    string staustxt = Browser1.StatusText;
                    string ctime = System.DateTime.Now.ToString();

                    // When maintenance logging is off, write_log_db returns true. When it is on
                    // and the insert fails, the run stops with the error flag set.
                    if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                    {
                        // A false result only comes from a failed insert while maintenance mode is
                        // on; the run then aborts.
                        ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                        ReinsNippou2011.Properties.Settings.Default.Save();
                        Close();
                        return;
                    }

                    // The three checks below look for error pages. Each one logs a message, shows
                    // it, flags the error and sets the step to 999, which leads to Close in the
                    // block further down.
                    if ((Browser1.Document != null))
                    {
                        // Matches a title substring that marks a page the browser could not
                        // display.
                        if (title.IndexOf("このページを表示できません") >= 0)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 取得したHTMLから日報名一覧を取得する処理でエラーが発生しました。");
                            System.Windows.Forms.MessageBox.Show(this, "取得したHTMLから日報名一覧を取得する処理でエラーが発生しました。", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                            this.navi_cnt = 999;
                        }
                    }

                    if ((Browser1.Document != null))
                    {
                        // Searches the raw page text for any of three error phrases; one match is
                        // enough to abort.
                        if (docData.IndexOf("エラー500") >= 0 || docData.IndexOf("システムで処理中にエラーが発生しました。") >= 0 || docData.IndexOf("指定された物件は存在しません。") >= 0)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」");
                            System.Windows.Forms.MessageBox.Show(this, "データ取得中に次のエラーが表示されました。\r\n「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                            this.navi_cnt = 999;
                        }
                    }

                    if ((Browser1.Document != null))
                    {
                        // The single | evaluates both element lookups. The presence of either
                        // settlement-prompt element id means the user must finish that task on the
                        // site before this run can go on.
                        if (Browser1.Document.GetElementById("RN020001_suguniseisansuru") != null | Browser1.Document.GetElementById("RN020001_skip") != null)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズの清算処理が未処理でした。");
                            System.Windows.Forms.MessageBox.Show(this, "近畿レインズの清算処理がまだのようです。\n清算処理を完了させてから、再度、本システムを起動して下さい。", "清算チェック", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                            this.navi_cnt = 999;
                        }
                    }


                    // Close only starts closing the form; the handler keeps running. Setting 999
                    // keeps the step blocks 3, 2 and 1 below from matching.
                    if (this.navi_cnt == 999)
                    {
                        Close();
                    }

                    // Step 3: the page loaded after the search link was clicked is the list page
                    // to scrape.
                    if (this.navi_cnt == 3)
                    {
                        // Progress is set to 50 before the parse and to 100 after it, even if the
                        // parse failed.
                        this.pBar_Kensaku.Value = 50;


                        // The current page HTML is parsed by NippouNameIchiran_Get_syori; a parse
                        // exception goes to this handler's catch.
                        string in_Str = Browser1.DocumentText;


                        // 日報名一覧取得処理
                        if (!NippouNameIchiran_Get_syori(in_Str))
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 取得したHTMLから日報名一覧を取得する処理でエラーが発生しました。");
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                        }

                        // After parsing, success or not, the loop below looks for the logout link.
                        this.pBar_Kensaku.Value = 100;

                        // ログアウト
                        for (int i = 0; i < Browser1.Document.Links.Count; i++)
						{
                            // Finds the first link whose text starts with the logout label.
                            // InnerText can be null for image-only links, hence the null test
                            // first.
                            if ((Browser1.Document.Links[i].InnerText != null) && Browser1.Document.Links[i].InnerText.StartsWith("ログアウト"))
                            {
                                // The step is set to 999 before the click, so the page that loads
                                // after logout is not treated as another step.
                                this.navi_cnt = 999;
                                Browser1.Document.Links[i].InvokeMember("click");
                                break;
                            }
						}



                    }

                    // Step 2: the page after the login form was submitted.
                    if (this.navi_cnt == 2)
                    {
                        // If the login id field or the password field is still on the page, the
                        // login did not go through. This includes a forced password-change page,
                        // which the message tells the user to complete first.
                        if (Browser1.Document.GetElementById("riyousyaId") != null | Browser1.Document.GetElementById("password") != null)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズの利用者認証でエラーが発生しました。");
                            System.Windows.Forms.MessageBox.Show(this, "近畿レインズの利用者認証でエラーが発生しました。\n利用者ＩＤまたはパスワードを再確認して下さい。\r\n\r\nパスワード変更画面が表示されている場合は、先にそれを完了してください。", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                            Close();
                        }
                        else
                        {
                            // 日報検索
                            for (int i = 0; i < Browser1.Document.Links.Count; i++)
                            {
                                // Link text is trimmed before the prefix test because the search
                                // link may have surrounding whitespace.
                                if ((Browser1.Document.Links[i].InnerText != null) && Browser1.Document.Links[i].InnerText.Trim().StartsWith("日報検索"))
                                {
                                    // The step moves to 3 before the click, because the click
                                    // starts an asynchronous navigation whose completion arrives
                                    // as a new event. If no link matches, the step stays at 2.
                                    this.navi_cnt = 3;
                                    Browser1.Document.Links[i].InvokeMember("click");
                                    break;
                                }
                            }
                        }
                        // Set on both branches of step 2.
                        this.pBar_Kensaku.Value = 30;
                    }

                    // Step 1: the first page after Load's navigation, normally the login page.
                    if (this.navi_cnt == 1)
                    {
                        // The configured out-of-hours and maintenance URLs are compared with exact
                        // string equality, so a redirect to one of them ends the run with its own
                        // message.
                        if (Browser1.Url.ToString() == Properties.Settings.Default.ReinsJikangaiUrl)
						{
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズのアクセス時間外のため接続できませんでした。");
                            System.Windows.Forms.MessageBox.Show(this, "近畿レインズのアクセス時間外のため接続できませんでした。", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                            Close();
						}
                        else if (Browser1.Url.ToString() == Properties.Settings.Default.ReinsMainteUrl)
						{
							sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズがメンテナンス中のため接続できませんでした。");
                            System.Windows.Forms.MessageBox.Show(this, "近畿レインズがメンテナンス中のため接続できませんでした。", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                            ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                            ReinsNippou2011.Properties.Settings.Default.Save();
                            Close();
						}
						else
						{
                            // Input user id
                            System.Windows.Forms.HtmlElement j = Browser1.Document.GetElementById("riyousyaId");
                            // If the page has no riyousyaId element, j is null. The exception goes
                            // to the catch below, which ends the run with the error flag set.
                            j.InnerText = Properties.Settings.Default.riyousyaId;

                            // Input Password
                            j = Browser1.Document.GetElementById("password");
                            // Assigning InnerText on the input elements puts the stored id and
                            // password into the form before submission.
                            j.InnerText = Properties.Settings.Default.password;


                            // The step moves to 2 before submit, so the post-login page is handled
                            // as step 2.
                            this.navi_cnt = 2;
                            // Submits the first form on the page; a page with no forms throws,
                            // which is handled by the catch below.
                            Browser1.Document.Forms[0].InvokeMember("submit");
						}

                        // Also reached after the out-of-hours and maintenance branches have called
                        // Close.
                        this.pBar_Kensaku.Value = 10;
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step end up here. They are recorded through write_log_db,
                // with the exception message in the status column, when maintenance mode is on.
                // The finally block then flags the error and closes the form.
                try
                {

                    // Write_log_for_debug
                    string docData = Browser1.DocumentText;
                    string ie_ver = Browser1.Version.ToString();
                    string url = Browser1.Url.ToString();
                    string title = Browser1.DocumentTitle;
                    string type = Browser1.DocumentType;
                    string tab = "1";
                    string ready = Browser1.ReadyState.ToString();
                    // On the error path the status column gets the exception message instead of
                    // the browser status text.
                    string staustxt = ex.Message;
                    string ctime = System.DateTime.Now.ToString();

                    // The return only leaves the inner try. The finally block below still runs, so
                    // the error is logged, shown and flagged whether or not the database write
                    // succeeded.
                    if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                    {
                        return;
                    }
                }
                catch (Exception ex2)
                {
                    // A failure while reading the browser state or writing the debug row is only
                    // shown; the finally still runs.
                    System.Windows.Forms.MessageBox.Show(this, ex2.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                finally
                {
                    // Every exception in this handler ends the run: text log entry, dialog, saved
                    // error flag, then Close.
                    sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 日報名一覧の取得処理でエラーが発生しました。（" + ex.Message + "）");
                    System.Windows.Forms.MessageBox.Show(this, "日報名一覧の取得処理でエラーが発生しました。（" + ex.Message + "）", "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                    ReinsNippou2011.Properties.Settings.Default.Save();
                    Close();
                }
            }
        }

        /// <summary>
        /// Popup tab 2 only records its completed pages in the debug database when maintenance mode
        /// is on. It never changes navi_cnt or the settings.
        /// </summary>
        private void Browser2_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            // This and the other popup handlers read the URL from the event args, not from the
            // document, to skip anchor jumps and blank pages.
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            // The same frame filter as the main browser, so one row is written per complete page.
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser2.DocumentText;
                string ie_ver = Browser2.Version.ToString();
                string url = Browser2.Url.ToString();
                string title = Browser2.DocumentTitle;
                string type = Browser2.DocumentType;
                // Identifies the popup tab in the log rows.
                string tab = "2";
                string ready = Browser2.ReadyState.ToString();
                string staustxt = Browser2.StatusText;
                string ctime = System.DateTime.Now.ToString();

                // The result is checked, but nothing else follows in this handler.
                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same as the tab 2 handler, for the third browser, logged with tab "3".
        /// </summary>
        private void Browser3_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser3.DocumentText;
                string ie_ver = Browser3.Version.ToString();
                string url = Browser3.Url.ToString();
                string title = Browser3.DocumentTitle;
                string type = Browser3.DocumentType;
                string tab = "3";
                string ready = Browser3.ReadyState.ToString();
                string staustxt = Browser3.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same logging-only handler for browser 4, with tab "4".
        /// </summary>
        private void Browser4_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser4.DocumentText;
                string ie_ver = Browser4.Version.ToString();
                string url = Browser4.Url.ToString();
                string title = Browser4.DocumentTitle;
                string type = Browser4.DocumentType;
                string tab = "4";
                string ready = Browser4.ReadyState.ToString();
                string staustxt = Browser4.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }

            }
        }

        /// <summary>
        /// Same logging-only handler for browser 5, with tab "5".
        /// </summary>
        private void Browser5_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser5.DocumentText;
                string ie_ver = Browser5.Version.ToString();
                string url = Browser5.Url.ToString();
                string title = Browser5.DocumentTitle;
                string type = Browser5.DocumentType;
                string tab = "5";
                string ready = Browser5.ReadyState.ToString();
                string staustxt = Browser5.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same logging-only handler for browser 6, with tab "6".
        /// </summary>
        private void Browser6_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser6.DocumentText;
                string ie_ver = Browser6.Version.ToString();
                string url = Browser6.Url.ToString();
                string title = Browser6.DocumentTitle;
                string type = Browser6.DocumentType;
                string tab = "6";
                string ready = Browser6.ReadyState.ToString();
                string staustxt = Browser6.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }

            }
        }

        /// <summary>
        /// Same logging-only handler for browser 7, with tab "7".
        /// </summary>
        private void Browser7_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser7.DocumentText;
                string ie_ver = Browser7.Version.ToString();
                string url = Browser7.Url.ToString();
                string title = Browser7.DocumentTitle;
                string type = Browser7.DocumentType;
                string tab = "7";
                string ready = Browser7.ReadyState.ToString();
                string staustxt = Browser7.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same logging-only handler for browser 8, with tab "8".
        /// </summary>
        private void Browser8_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser8.DocumentText;
                string ie_ver = Browser8.Version.ToString();
                string url = Browser8.Url.ToString();
                string title = Browser8.DocumentTitle;
                string type = Browser8.DocumentType;
                string tab = "8";
                string ready = Browser8.ReadyState.ToString();
                string staustxt = Browser8.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same logging-only handler for browser 9, with tab "9".
        /// </summary>
        private void Browser9_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser9.DocumentText;
                string ie_ver = Browser9.Version.ToString();
                string url = Browser9.Url.ToString();
                string title = Browser9.DocumentTitle;
                string type = Browser9.DocumentType;
                string tab = "9";
                string ready = Browser9.ReadyState.ToString();
                string staustxt = Browser9.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Same logging-only handler for browser 10, with tab "10".
        /// </summary>
        private void Browser10_DocumentCompleted(object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
        {
            if (e.Url.AbsoluteUri.EndsWith("#"))
            {
                return;
            }
            if (e.Url.AbsoluteUri == "about:blank")
            {
                return;
            }
            if (((System.Windows.Forms.WebBrowser)sender).ReadyState == System.Windows.Forms.WebBrowserReadyState.Complete)
            {
                // Write_log_for_debug
                string docData = Browser10.DocumentText;
                string ie_ver = Browser10.Version.ToString();
                string url = Browser10.Url.ToString();
                string title = Browser10.DocumentTitle;
                string type = Browser10.DocumentType;
                string tab = "10";
                string ready = Browser10.ReadyState.ToString();
                string staustxt = Browser10.StatusText;
                string ctime = System.DateTime.Now.ToString();

                if (!write_log_db(docData, ie_ver, url, title, type, tab, ready, staustxt, ctime))
                {
                    return;
                }
            }
        }


        /// <summary>
        /// ログ出力（コントローラ側ＤＢ）
        /// </summary>
        internal static bool write_log_db(string doctext, string ie_ver, string url, string title, string type, string tab, string ready, string staustxt, string stime)
        {

            // Any mainte_mode value other than exactly "ON", including a different letter case,
            // turns database logging off, and the method reports success without touching the
            // database.
            if (Properties.Settings.Default.mainte_mode != "ON")
            {
                return true;
            }

            // Stays false unless the insert and the commit both complete, so any exception gives
            // false.
            bool ret_flg = false;

            // A new connection to the configured local database is opened for each logged page;
            // nothing is cached between calls.
            using (var con = new SqlCeConnection(Properties.Settings.Default.AppData))
            {
                // Declared outside the try so the catch can roll back a transaction that was
                // started before the failure.
                SqlCeTransaction Tx = null;
                try
                {
                    // Open
                    con.Open();

                    // トランザクション開始
                    Tx = con.BeginTransaction();

                    // The command is bound to the transaction; without that, SQL CE would refuse
                    // to run it on a connection that has an open transaction.
                    var cmd = con.CreateCommand();
                    cmd.Transaction = Tx;

                    // Builds one INSERT into My_Log with nine named parameters. The values go in
                    // as parameters, not text, so quotes in page content cannot break the
                    // statement.
                    cmd.CommandText = "INSERT INTO My_Log (\r\n";
                    cmd.CommandText += "doctext,\r\n";
                    cmd.CommandText += "ie_ver,\r\n";
                    cmd.CommandText += "url,\r\n";
                    cmd.CommandText += "title,\r\n";
                    cmd.CommandText += "type,\r\n";
                    cmd.CommandText += "tab,\r\n";
                    cmd.CommandText += "ready,\r\n";
                    cmd.CommandText += "staustxt,\r\n";
                    cmd.CommandText += "stime\r\n";
                    cmd.CommandText += ") VALUES (\r\n";
                    cmd.CommandText += "@docData,\r\n";
                    cmd.CommandText += "@ie_ver,\r\n";
                    cmd.CommandText += "@url,\r\n";
                    cmd.CommandText += "@title,\r\n";
                    cmd.CommandText += "@type,\r\n";
                    cmd.CommandText += "@tab,\r\n";
                    cmd.CommandText += "@ready,\r\n";
                    cmd.CommandText += "@staustxt,\r\n";
                    cmd.CommandText += "@stime\r\n";
                    cmd.CommandText += ")\r\n";

                    // The page text is stored as UTF-8 bytes rather than a string. For example, a
                    // 1,000-character Japanese page becomes about 3,000 bytes. A null doctext
                    // makes GetBytes throw, which lands in the catch.
                    cmd.Parameters.AddWithValue("@docData", Encoding.UTF8.GetBytes(doctext));
                    // The other values go through sql_param, so an empty or blank string becomes a
                    // database NULL.
                    cmd.Parameters.AddWithValue("@ie_ver", sql_param(ie_ver));
                    cmd.Parameters.AddWithValue("@url", sql_param(url));
                    cmd.Parameters.AddWithValue("@title", sql_param(title));
                    cmd.Parameters.AddWithValue("@type", sql_param(type));
                    cmd.Parameters.AddWithValue("@tab", sql_param(tab));
                    cmd.Parameters.AddWithValue("@ready", sql_param(ready));
                    cmd.Parameters.AddWithValue("@staustxt", sql_param(staustxt));
                    cmd.Parameters.AddWithValue("@stime", sql_param(stime));

                    // Inserts exactly one row per call.
                    cmd.ExecuteNonQuery();

                    // コミット
                    Tx.Commit();
                    // Set only after Commit returns, so a commit failure also yields false.
                    ret_flg = true;
                }
                catch (Exception ex)
                {
                    // ロールバック
                    if (Tx != null)
                    {
                        // Undoes the partial insert when the transaction was started before the
                        // failure.
                        Tx.Rollback();
                    }

                    // Static method, so the dialog is shown without an owner window.
                    MessageBox.Show(ex.Message, "エラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }

                finally
                {
                    // Closing here and then leaving the using block both release the connection;
                    // the early Close happens before the method returns its flag.
                    if (con != null)
                    {
                        con.Close();
                        con.Dispose();
                    }
                }
            }

            // The callers treat false as a reason to stop: the main handler aborts the run, while
            // the popup handlers just return.
            return ret_flg;
        }


        /// <summary>
        ///  パラメータ値の変換（空白のみの値は null）。
        /// </summary>
        /// <param name="atai">変換する値。</param>
        /// <returns> 結果。</returns>
        private static object sql_param(System.Object atai)
        {
            // Null, empty and whitespace-only values map to DBNull. For example, "   " trims to
            // length 0 and becomes NULL, while " a " is kept whole, leading and trailing spaces
            // included.
            if (atai == null || String.IsNullOrEmpty(atai.ToString()) || atai.ToString().TrimEnd().Length == 0)
            {
                return DBNull.Value;
            }

            // Non-string values are stored as their ToString text.
            return atai.ToString();
        }


        // Handles 2nd browser window's creation.
        private void Browser1_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {

            // Only one tab 2 exists at a time. A second popup from browser 1 first tears down the
            // old tab 2 through its closing handler, then replaces it.
            if (Browser2 != null)
            {
                // The closing handler ignores its arguments, so passing this event's sender and
                // args is harmless.
                Browser2_WindowClosing(sender, e);
                Browser2 = null;
            }

            // The new browser is wired the same way as the main one, but its completions only go
            // to the logging handler.
            this.Browser2 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser2.Dock = System.Windows.Forms.DockStyle.Fill;
            // Chains popups onward: a popup opened from tab 2 becomes tab 3, and so on up to tab
            // 10.
            this.Browser2.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser2_NewWindow2);
            this.Browser2.WindowClosing += new EventHandler(this.Browser2_WindowClosing);
            this.Browser2.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser2_DocumentCompleted);

            // The tab is added and selected, so the popup becomes the visible tab.
            TabPage2 = new System.Windows.Forms.TabPage("2");
            TabPage2.Controls.Add(this.Browser2);

            TabControl.Controls.Add(TabPage2);
            TabControl.SelectedTab = TabPage2;

            // Handing the new control's Application object back through ppDisp makes the popup
            // load inside this embedded browser instead of opening a separate window.
            e.ppDisp = this.Browser2.Application;

            // Registering as a browser lets scripts find and target this window by name.
            Browser2.RegisterAsBrowser = true;

            // Suppresses script error dialogs in the popup just as in the main browser.
            Browser2.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Same pattern one level down: a popup from tab 2 replaces any existing tab 3 and loads
        /// there.
        /// </summary>
        private void Browser2_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {

            if (Browser3 != null)
            {
                Browser3_WindowClosing(sender, e);
                Browser3 = null;
            }

            this.Browser3 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser3.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser3_NewWindow2);
            this.Browser3.WindowClosing += new EventHandler(this.Browser3_WindowClosing);
            this.Browser3.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser3_DocumentCompleted);

            TabPage3 = new System.Windows.Forms.TabPage("3");
            TabPage3.Controls.Add(this.Browser3);

            TabControl.Controls.Add(TabPage3);
            TabControl.SelectedTab = TabPage3;

            e.ppDisp = this.Browser3.Application;

            Browser3.RegisterAsBrowser = true;

            Browser3.ScriptErrorsSuppressed = true;
        }
        /// <summary>
        /// Popup from tab 3 goes to tab 4; any existing tab 4 is closed first.
        /// </summary>
        private void Browser3_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser4 != null)
            {
                Browser4_WindowClosing(sender, e);
                Browser4 = null;
            }

            this.Browser4 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser4.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser4_NewWindow2);
            this.Browser4.WindowClosing += new EventHandler(this.Browser4_WindowClosing);
            this.Browser4.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser4_DocumentCompleted);
            TabPage4 = new System.Windows.Forms.TabPage("4");
            TabPage4.Controls.Add(this.Browser4);
            TabControl.Controls.Add(TabPage4);
            TabControl.SelectedTab = TabPage4;

            e.ppDisp = this.Browser4.Application;

            Browser4.RegisterAsBrowser = true;

            Browser4.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Popup from tab 4 goes to tab 5; any existing tab 5 is closed first.
        /// </summary>
        private void Browser4_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser5 != null)
            {
                Browser5_WindowClosing(sender, e);
                Browser5 = null;
            }

            this.Browser5 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser5.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser5_NewWindow2);
            this.Browser5.WindowClosing += new EventHandler(this.Browser5_WindowClosing);
            this.Browser5.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser5_DocumentCompleted);
            TabPage5 = new System.Windows.Forms.TabPage("5");
            TabPage5.Controls.Add(this.Browser5);
            TabControl.Controls.Add(TabPage5);
            TabControl.SelectedTab = TabPage5;

            e.ppDisp = this.Browser5.Application;

            Browser5.RegisterAsBrowser = true;

            Browser5.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Popup from tab 5 goes to tab 6; any existing tab 6 is closed first.
        /// </summary>
        private void Browser5_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser6 != null)
            {
                Browser6_WindowClosing(sender, e);
                Browser6 = null;
            }

            this.Browser6 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser6.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser6_NewWindow2);
            this.Browser6.WindowClosing += new EventHandler(this.Browser6_WindowClosing);
            this.Browser6.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser6_DocumentCompleted);
            TabPage6 = new System.Windows.Forms.TabPage("6");
            TabPage6.Controls.Add(this.Browser6);
            TabControl.Controls.Add(TabPage6);
            TabControl.SelectedTab = TabPage6;

            e.ppDisp = this.Browser6.Application;


            Browser6.RegisterAsBrowser = true;

            Browser6.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Popup from tab 6 goes to tab 7; any existing tab 7 is closed first.
        /// </summary>
        private void Browser6_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser7 != null)
            {
                Browser7_WindowClosing(sender, e);
                Browser7 = null;
            }

            this.Browser7 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser7.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser7_NewWindow2);
            this.Browser7.WindowClosing += new EventHandler(this.Browser7_WindowClosing);
            this.Browser7.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser7_DocumentCompleted);
            TabPage7 = new System.Windows.Forms.TabPage("7");
            TabPage7.Controls.Add(this.Browser7);
            TabControl.Controls.Add(TabPage7);
            TabControl.SelectedTab = TabPage7;

            e.ppDisp = this.Browser7.Application;


            Browser7.RegisterAsBrowser = true;

            Browser7.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Popup from tab 7 goes to tab 8; any existing tab 8 is closed first.
        /// </summary>
        private void Browser7_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser8 != null)
            {
                Browser8_WindowClosing(sender, e);
                Browser8 = null;
            }

            this.Browser8 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser8.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser8_NewWindow2);
            this.Browser8.WindowClosing += new EventHandler(this.Browser8_WindowClosing);
            this.Browser8.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser8_DocumentCompleted);
            TabPage8 = new System.Windows.Forms.TabPage("8");
            TabPage8.Controls.Add(this.Browser8);
            TabControl.Controls.Add(TabPage8);
            TabControl.SelectedTab = TabPage8;

            e.ppDisp = this.Browser8.Application;

            Browser8.RegisterAsBrowser = true;

            Browser8.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Popup from tab 8 goes to tab 9; any existing tab 9 is closed first.
        /// </summary>
        private void Browser8_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser9 != null)
            {
                Browser9_WindowClosing(sender, e);
                Browser9 = null;
            }

            this.Browser9 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser9.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser9_NewWindow2);
            this.Browser9.WindowClosing += new EventHandler(this.Browser9_WindowClosing);
            this.Browser9.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser9_DocumentCompleted);
            TabPage9 = new System.Windows.Forms.TabPage("9");
            TabPage9.Controls.Add(this.Browser9);
            TabControl.Controls.Add(TabPage9);
            TabControl.SelectedTab = TabPage9;

            e.ppDisp = this.Browser9.Application;

            Browser9.RegisterAsBrowser = true;

            Browser9.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// Popup from tab 9 goes to tab 10, the last one created by this chain.
        /// </summary>
        private void Browser9_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            if (Browser10 != null)
            {
                Browser10_WindowClosing(sender, e);
                Browser10 = null;
            }

            this.Browser10 = new WebBrowserApp.ExtendedWebBrowser();
            this.Browser10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Browser10.NewWindow2 += new WebBrowserNewWindow2EventHandler(this.Browser10_NewWindow2);
            this.Browser10.WindowClosing += new EventHandler(this.Browser10_WindowClosing);
            this.Browser10.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.Browser10_DocumentCompleted);
            TabPage10 = new System.Windows.Forms.TabPage("10");
            TabPage10.Controls.Add(this.Browser10);
            TabControl.Controls.Add(TabPage10);
            TabControl.SelectedTab = TabPage10;

            e.ppDisp = this.Browser10.Application;

            Browser10.RegisterAsBrowser = true;

            Browser10.ScriptErrorsSuppressed = true;

        }
        /// <summary>
        /// The handler for the last tab sets nothing on the event args, so no eleventh tab is
        /// created here.
        /// </summary>
        private void Browser10_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
        }


        /// <summary>
        /// Standard form disposal; the browsers and tabs are released through the form's control
        /// tree or through their closing handlers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// When a page script closes the main browser window, its tab and browser are disposed and
        /// the whole form closes.
        /// </summary>
        private void Browser1_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage1);
            Browser1.Dispose();
            TabPage1.Dispose();
            // Close then triggers FormClosing, which closes the text log.
            Close();

        }
        /// <summary>
        /// Removes and disposes tab 2 and its browser, then reselects tab 1. The field still refers
        /// to the disposed browser until Browser1_NewWindow2 sets it to null or replaces it.
        /// </summary>
        private void Browser2_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage2);
            Browser2.Dispose();
            TabPage2.Dispose();
            // Selects the previous tab so a visible page remains after the popup goes away.
            TabControl.SelectedTab = TabPage1;
        }
        /// <summary>
        /// Tab 3 closing: same teardown, then tab 2 is selected.
        /// </summary>
        private void Browser3_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage3);
            Browser3.Dispose();
            TabPage3.Dispose();
            TabControl.SelectedTab = TabPage2;
        }
        /// <summary>
        /// Tab 4 closing: same teardown, then tab 3 is selected.
        /// </summary>
        private void Browser4_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage4);
            Browser4.Dispose();
            TabPage4.Dispose();
            TabControl.SelectedTab = TabPage3;
        }
        /// <summary>
        /// Tab 5 closing: same teardown, then tab 4 is selected.
        /// </summary>
        private void Browser5_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage5);
            Browser5.Dispose();
            TabPage5.Dispose();
            TabControl.SelectedTab = TabPage4;
        }
        /// <summary>
        /// Tab 6 closing: same teardown, then tab 5 is selected.
        /// </summary>
        private void Browser6_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage6);
            Browser6.Dispose();
            TabPage6.Dispose();
            TabControl.SelectedTab = TabPage5;
        }
        /// <summary>
        /// Tab 7 closing: same teardown, then tab 6 is selected.
        /// </summary>
        private void Browser7_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage7);
            Browser7.Dispose();
            TabPage7.Dispose();
            TabControl.SelectedTab = TabPage6;
        }
        /// <summary>
        /// Tab 8 closing: same teardown, then tab 7 is selected.
        /// </summary>
        private void Browser8_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage8);
            Browser8.Dispose();
            TabPage8.Dispose();
            TabControl.SelectedTab = TabPage7;
        }
        /// <summary>
        /// Tab 9 closing: same teardown, then tab 8 is selected.
        /// </summary>
        private void Browser9_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage9);
            Browser9.Dispose();
            TabPage9.Dispose();
            TabControl.SelectedTab = TabPage8;
        }
        /// <summary>
        /// Tab 10 closing: same teardown, then tab 9 is selected.
        /// </summary>
        private void Browser10_WindowClosing(object sender, EventArgs e)
        {
            this.TabControl.Controls.Remove(TabPage10);
            Browser10.Dispose();
            TabPage10.Dispose();
            TabControl.SelectedTab = TabPage9;
        }

        /// <summary>
        /// Closing the writer flushes the buffered log lines to the file. This is the point where
        /// the messages written during the run reach disk.
        /// </summary>
        private void Frm_SetteiGet_FormClosing(object sender, FormClosingEventArgs e)
        {

            // The writer is null when Load failed to open the log, so the check avoids a null
            // dereference on that path.
            if (sr1_log != null)
            {
                sr1_log.Close();
                sr1_log.Dispose();
                // Clearing the field keeps a second closing event from closing the writer again.
                sr1_log = null;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: a fixed, non-resizable window centred on screen, showing a caption
        /// label and the progress bar over a coloured filler picture box. It also wires the Load
        /// and FormClosing handlers that start and end the run.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frm_SetteiGet));
            this.pBar_Kensaku = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pBar_Kensaku
            // 
            this.pBar_Kensaku.Location = new System.Drawing.Point(103, 68);
            this.pBar_Kensaku.Name = "pBar_Kensaku";
            this.pBar_Kensaku.Size = new System.Drawing.Size(214, 18);
            this.pBar_Kensaku.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(71, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(279, 24);
            this.label1.TabIndex = 5;
            this.label1.Text = "　日報設定データ取込中　";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(420, 111);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // Frm_SetteiGet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 111);
            this.Controls.Add(this.pBar_Kensaku);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_SetteiGet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "日報データ自動取得システムＤＴ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_SetteiGet_FormClosing);
            this.Load += new System.EventHandler(this.Frm_SetteiGet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
