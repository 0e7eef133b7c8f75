/*
 * Hosts an embedded browser in a tab control: it opens a configured start page in the first tab
 * and loads any pop-up window into a second tab. On load, init opens a Shift_JIS log writer and
 * three CSV writers. If any of them cannot be opened, the "Err" error flag is saved to settings
 * and the form closes without navigating. The toolbar shows or hides the status widgets, switches
 * the background color, and saves the HTML of whichever tab is selected. The counters and arrays
 * declared here hold gathered data across navigations, and init sets the three nippou counts and
 * bukken_soukensu to zero.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.IO;
using WebBrowserApp;
using WebCacheTool;
using HtmlAgilityPack;
using System.Xml.Linq;


namespace ReinsNippou2011
{
    public partial class Frm_NippouGet : Form
    {
        //書く処理の作業枠を決めておくカウンタ
        private const int COUNT_NIPPO_NAME = 1;
        /// <summary>
        /// Each array below gets one more slot than its constant, so COUNT_BUKKEN_NO = 100 gives
        /// bukken_no and bukken_title 101 elements, indexes 0 through 100.
        /// </summary>
        private const int COUNT_BUKKEN_NAME = 10;
        private const int COUNT_BUKKEN_NO = 100;
        private const int COUNT_BUKKEN_NO_RARETSU = 10;

        private int count_detail_item = 0;

        //XML取得用
        private XDocument xml;
        private XNamespace ns;

        //データ出力用ストリームの設定
        StreamWriter sr1;                   //CSV1
        /// <summary>
        /// The log writer is opened in append mode so entries from earlier runs are kept, while the
        /// three CSV writers overwrite their files on every run.
        /// </summary>
        StreamWriter sr1_log;               //CSV1のログ
        StreamWriter sr2;                   //CSV2
        StreamWriter sr4;                   //CSV4

        //ブラウザ
        private ExtendedWebBrowser Browser1;
        /// <summary>
        /// Browser2 is rebuilt for each pop-up window, and only one instance exists at a time.
        /// </summary>
        private ExtendedWebBrowser Browser2;
        private ExtendedWebBrowser Browser3;
        private ExtendedWebBrowser Browser4;
        private ExtendedWebBrowser Browser5;
        private ExtendedWebBrowser Browser6;
        private ExtendedWebBrowser Browser7;
        private ExtendedWebBrowser Browser8;
        private ExtendedWebBrowser Browser9;
        private ExtendedWebBrowser Browser10;

        //ブラウザ表示用タブ
        private TabPage TabPage1;
        private TabPage TabPage2;
        private TabPage TabPage3;
        private TabPage TabPage4;
        private TabPage TabPage5;
        private TabPage TabPage6;
        private TabPage TabPage7;
        private TabPage TabPage8;
        private TabPage TabPage9;
        private TabPage TabPage10;

        //ブラウザ制御
        private WebBrowserControler WebBrowerCtrl1;
        private WebBrowserControler WebBrowerCtrl2;
        private WebBrowserControler WebBrowerCtrl3;
        private WebBrowserControler WebBrowerCtrl4;
        private WebBrowserControler WebBrowerCtrl5;
        private WebBrowserControler WebBrowerCtrl6;
        private WebBrowserControler WebBrowerCtrl7;
        private WebBrowserControler WebBrowerCtrl8;
        private WebBrowserControler WebBrowerCtrl9;
        private WebBrowserControler WebBrowerCtrl10;

        //画面部品
        private System.Windows.Forms.ProgressBar pBar_Kensaku;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.TextBox Txt_Syorityu;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox Txt_Syousai;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox Txt_Syorityu2;
        private System.Windows.Forms.TextBox Txt_Syousai2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripLabel tsl_jyoutai_hyouji;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton3;
        private System.Windows.Forms.ToolStripMenuItem tmi_ari;
        private System.Windows.Forms.ToolStripMenuItem tmi_nashi;
        private System.Windows.Forms.ToolStripLabel toolStripLabel3;
        private System.Windows.Forms.ToolStripLabel toolStripLabel4;
        private System.Windows.Forms.ToolStripLabel tsl_haikeisyoku;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton4;
        private System.Windows.Forms.ToolStripMenuItem tmi_kiiro;
        private System.Windows.Forms.ToolStripMenuItem tmi_toumei;
        private System.Windows.Forms.ToolStripLabel toolStripLabel6;
        private System.Windows.Forms.ToolStripButton tsb_html_save;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;


        //****************************************
        //情報格納配列
        //日報情報
        string[] nippou_name = new string[2];
        /// <summary>
        /// These three counts are reset to zero by init each time it succeeds.
        /// </summary>
        int nippou_cnt = 0;     //これまでに取得した日報登録数
        int nippou2_cnt = 0;     //これまでに取得した日報登録数
        int nippou4_cnt = 0;     //これまでに取得した日報登録数


        //物件情報
        string[] bukken_name = new string[COUNT_BUKKEN_NAME + 1];
        string[] bukken_no = new string[COUNT_BUKKEN_NO + 1];
        string[] bukken_no_raretsu = new string[COUNT_BUKKEN_NO_RARETSU + 1];
        string[] bukken_title = new string[COUNT_BUKKEN_NO + 1];
        int bukken_cnt = 0;     //これまでに取得した件物件件数
        int bukken_no_cnt = 0;     //これまでに取得した物件No件数
        int bukken_no_raretsu_cnt = 0;     //これまでに取得した物件No件数


        /// <summary>
        /// The click counters start at 1, not 0.
        /// </summary>
        int click_bukken_no = 1;
        int click_bukken_no_raretsu = 1;
        int click_bukken_page = 1;
        /// <summary>
        /// Load sets this to 1 immediately before the start page is requested.
        /// </summary>
        int navi_cnt = 0;

        /// <summary>
        /// Static, so the value is shared by every instance of the form; init resets it to zero.
        /// </summary>
        public static int bukken_soukensu = 0;
        string bukken_out_name = "";

        //データ出力用ストリームの設定
        //CSV出力保存先
        string csv1Path = ReinsNippou2011.Properties.Settings.Default.csvPath1;
        string csv2Path = ReinsNippou2011.Properties.Settings.Default.csvPath2;
        /// <summary>
        /// Inserts a "$" before the file name of the configured path, so a setting of dir\data.csv
        /// becomes dir\$data.csv.
        /// </summary>
        string csv4Path = System.IO.Path.GetDirectoryName(ReinsNippou2011.Properties.Settings.Default.csvPath4) + "\\$" + System.IO.Path.GetFileName(ReinsNippou2011.Properties.Settings.Default.csvPath4);
        string logPath = ReinsNippou2011.Properties.Settings.Default.logPath;

        string b2_url = "";

        /// <summary>
        /// A field with the same name as its type, created with the form; Load docks it, adds the
        /// first tab and places it on the form.
        /// </summary>
        TabControl TabControl = new TabControl();

        private System.ComponentModel.IContainer components = null;

        public Frm_NippouGet()
        {
            InitializeComponent();
        }


        /// <summary>
        /// フォーム読み込み処理
        /// ブラウザを準備して指定ページを開く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Frm_NippouGet_Load(object sender, EventArgs e)
        {
            // Makes every status widget visible, which matches the "有り" state the toolbar is given
            // just below; set_jyoutai_hyouji toggles this same set of widgets.
            label1.Visible = true;
            label2.Visible = true;
            label4.Visible = true;
            label5.Visible = true;
            label6.Visible = true;
            label7.Visible = true;
            pBar_Kensaku.Visible = true;
            Txt_Syorityu.Visible = true;
            Txt_Syorityu2.Visible = true;
            Txt_Syousai.Visible = true;
            Txt_Syousai2.Visible = true;
            pictureBox1.Visible = true;

            //ツールバー表示の初期化
            tsl_jyoutai_hyouji.Text = "有り";
            tmi_ari.Checked = true;
            tmi_nashi.Checked = false;

            tsl_haikeisyoku.Text = "黄色";
            tmi_kiiro.Checked = true;
            tmi_toumei.Checked = false;

            //------------------------------------
            Browser1 = new ExtendedWebBrowser();
            Browser1.Dock = DockStyle.Fill;
            Browser1.NewWindow2 += new WebBrowserNewWindow2EventHandler(Browser1_NewWindow2);
            Browser1.DocumentCompleted
                += new WebBrowserDocumentCompletedEventHandler(
                    Browser1_DocumentCompleted);
            // Closing the main browser window ends the whole form, through Browser1_WindowClosing.
            Browser1.WindowClosing += new EventHandler(Browser1_WindowClosing);

            TabPage1 = new TabPage("1");
            TabPage1.Controls.Add(Browser1);

            //tabControlの設定
            TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            TabControl.TabPages.Add(TabPage1);

            this.Controls.Add(TabControl);

           //------------------------------------
            //Scriptエラーを出さないようにする
            Browser1.ScriptErrorsSuppressed = true;
            // The controller wraps Browser1 to adjust its download flags. The image bit is set
            // only when Chk_Gazou is exactly "ON" and is cleared for any other value. Browser2's
            // controller later copies these flags.
            WebBrowerCtrl1 = new WebBrowserControler(Browser1);
            //画像表示の設定
            if (ReinsNippou2011.Properties.Settings.Default.Chk_Gazou == "ON")
                WebBrowerCtrl1.DlControl = WebBrowerCtrl1.DlControl | DLCTL.DLIMAGES;
            else
                WebBrowerCtrl1.DlControl = WebBrowerCtrl1.DlControl & ~DLCTL.DLIMAGES;

            // Clears the progress bar and the four status boxes before any page is loaded.
            pBar_Kensaku.Value = 0;
            Txt_Syorityu.Text = "";
            Txt_Syousai.Text = "";
            Txt_Syorityu2.Text = "";
            Txt_Syousai2.Text = "";

            // The writers must be open before any page loads. When init fails it has already shown
            // its messages and saved the error flag, so the only thing left here is to close.
            if (!init())
            {
                this.Close();
                return;
            }
            else
            {
                try
                {
                    // The navigation count becomes 1 just before the start page is requested.
                    navi_cnt = 1;
                    Browser1.Navigate(ReinsNippou2011.Properties.Settings.Default.naviGate);
                    Browser1.Refresh();
                }
                catch
                {
                    // An exception from Navigate or Refresh persists the "Err" flag and closes the
                    // form, as an init failure does.
                    ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                    ReinsNippou2011.Properties.Settings.Default.Save();
                    this.Close();
                    return;
                }
            }
        }

        /// <summary>
        /// ログ出力（コントローラ側ＤＢ）。Frm_SetteiGet と同じメンテナンスログに書く。
        /// </summary>
        private bool write_log_db(string doctext, string ie_ver, string url, string title, string type, string tab, string ready, string staustxt, string stime)
        {
            // Forwards every argument to the static method on Frm_SetteiGet and returns its result
            // unchanged.
            return Frm_SetteiGet.write_log_db(doctext, ie_ver, url, title, type, tab, ready, staustxt, stime);
        }

        /// <summary>
        /// 物件詳細はポップアップで開くので、2 つ目のタブのブラウザに開かせる。
        /// </summary>
        private void Browser1_NewWindow2(object sender, WebBrowserNewWindow2EventArgs e)
        {
            // Only one pop-up tab is kept. Any existing one is removed and disposed through the
            // same handler its own close uses, and then the field is cleared before the new
            // browser is created.
            if (Browser2 != null)
            {
                Browser2_WindowClosing(sender, e);
                Browser2 = null;
            }

            Browser2 = new ExtendedWebBrowser();
            Browser2.Dock = DockStyle.Fill;
            Browser2.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(Browser2_DocumentCompleted);
            Browser2.WindowClosing += new EventHandler(Browser2_WindowClosing);

            TabPage2 = new TabPage("2");
            TabPage2.Controls.Add(Browser2);
            // The new tab is added and selected at once, so the pop-up becomes the visible page.
            TabControl.Controls.Add(TabPage2);
            TabControl.SelectedTab = TabPage2;

            // Passing the new browser's Application object back through ppDisp makes the pop-up
            // open inside this tab instead of in a separate window.
            e.ppDisp = Browser2.Application;
            Browser2.RegisterAsBrowser = true;
            Browser2.ScriptErrorsSuppressed = true;

            //物件画像はブラウザのキャッシュからコピーするので、画像保存のときは画像も読み込む
            WebBrowerCtrl2 = new WebBrowserControler(Browser2);
            // Copies Browser1's download flags, so pop-ups follow the same Chk_Gazou image setting
            // as the main page.
            WebBrowerCtrl2.DlControl = WebBrowerCtrl1.DlControl;
        }

        /// <summary>
        /// メインのブラウザが閉じられたら、フォームごと終了する。
        /// </summary>
        private void Browser1_WindowClosing(object sender, EventArgs e)
        {
            // The tab is detached from the control before the browser and the page are disposed.
            // Close then shuts the form.
            TabControl.Controls.Remove(TabPage1);
            Browser1.Dispose();
            TabPage1.Dispose();
            Close();
        }

        /// <summary>
        /// Called both when the pop-up closes itself and when Browser1_NewWindow2 replaces it. It
        /// removes and disposes the second tab and returns the selection to the first tab.
        /// </summary>
        private void Browser2_WindowClosing(object sender, EventArgs e)
        {
            TabControl.Controls.Remove(TabPage2);
            Browser2.Dispose();
            TabPage2.Dispose();
            TabControl.SelectedTab = TabPage1;
        }

        //ツールバー：状態表示
        private void tmi_ari_Click(object sender, EventArgs e)
        {
            set_jyoutai_hyouji(true);
        }

        private void tmi_nashi_Click(object sender, EventArgs e)
        {
            set_jyoutai_hyouji(false);
        }

        /// <summary>
        /// Shows or hides the same widget set that Load made visible. It also keeps the toolbar
        /// label and the two check marks consistent, so exactly one menu item is checked.
        /// </summary>
        private void set_jyoutai_hyouji(bool hyouji)
        {
            label1.Visible = hyouji;
            label2.Visible = hyouji;
            label4.Visible = hyouji;
            label5.Visible = hyouji;
            label6.Visible = hyouji;
            label7.Visible = hyouji;
            pBar_Kensaku.Visible = hyouji;
            Txt_Syorityu.Visible = hyouji;
            Txt_Syorityu2.Visible = hyouji;
            Txt_Syousai.Visible = hyouji;
            Txt_Syousai2.Visible = hyouji;
            pictureBox1.Visible = hyouji;

            tsl_jyoutai_hyouji.Text = hyouji ? "有り" : "無し";
            tmi_ari.Checked = hyouji;
            tmi_nashi.Checked = !hyouji;
        }

        //ツールバー：背景色
        private void tmi_kiiro_Click(object sender, EventArgs e)
        {
            // Yellow is RGB(255, 255, 128), the color the "黄色" label set in Load describes.
            BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
            tsl_haikeisyoku.Text = "黄色";
            tmi_kiiro.Checked = true;
            tmi_toumei.Checked = false;
        }

        private void tmi_toumei_Click(object sender, EventArgs e)
        {
            // The "透明" choice restores the standard system control color.
            BackColor = System.Drawing.SystemColors.Control;
            tsl_haikeisyoku.Text = "透明";
            tmi_kiiro.Checked = false;
            tmi_toumei.Checked = true;
        }

        //ツールバー：表示中のページのHTMLを保存
        private void tsb_html_save_Click(object sender, EventArgs e)
        {
            // The selected tab's first control is taken as its browser, because each tab page is
            // built with its browser as the only child. The page's DocumentText is written as
            // UTF-8 whatever encoding the page used.
            WebBrowser browser = (WebBrowser)TabControl.SelectedTab.Controls[0];
            if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllText(saveFileDialog1.FileName, browser.DocumentText, Encoding.UTF8);
            }
        }

        /// <summary>
        /// 【処理】【初期化処理】
        /// CSVファイルの保存先パスを取得して　ストリーム設定の準備をする
        /// </summary>
        /// <returns></returns>
        public bool init()
        {
            //文字コードの指定
            System.Text.Encoding cd = System.Text.Encoding.GetEncoding("Shift_JIS");

            //ログファイル保存先の指定
            try
            {
                // Append mode (true), so the log keeps growing across runs.
                sr1_log = new StreamWriter(logPath, true, cd);
            }
            catch (System.Exception e)
            {
                // Two dialogs in turn: first the exception message, then a hint to check the
                // configured path.
                System.Windows.Forms.MessageBox.Show(
                this, e.Message, "エラー",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(
                this, "ログファイルの出力先パス名を確認して下さい。", "確認",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // The error flag is written to user settings and saved before returning false, so
                // the failure is recorded even though the form closes.
                ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                ReinsNippou2011.Properties.Settings.Default.Save();
                return false;
            }

            //CSVファイル保存先の指定
            try
            {
                // The writers are opened in a fixed order: log, CSV1, CSV2, CSV4. The first
                // failure returns false, and the writers after it are not attempted.
                sr1 = new StreamWriter(csv1Path, false, cd);
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(
                this, e.Message, "エラー",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(
                this, "CSV1の出力先パス名を確認して下さい。", "確認",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                ReinsNippou2011.Properties.Settings.Default.Save();
                return false;
            }
            //CSV２ファイル保存先の指定
            try
            {
                sr2 = new StreamWriter(csv2Path, false, cd);
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(
                this, e.Message, "エラー",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(
                this, "CSV2の出力先パス名を確認して下さい。", "確認",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                ReinsNippou2011.Properties.Settings.Default.Save();
                return false;
            }
            //CSV４ファイル保存先の指定
            try
            {
                // Uses the "$"-prefixed path derived in the field initializer, not the raw
                // csvPath4 setting.
                sr4 = new StreamWriter(csv4Path, false, cd);
            }
            catch (System.Exception e)
            {
                System.Windows.Forms.MessageBox.Show(
                this, e.Message, "エラー",
                MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Windows.Forms.MessageBox.Show(
                this, "CSV4の出力先パス名を確認して下さい。", "確認",
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                ReinsNippou2011.Properties.Settings.Default.Error_Flg = "Err";
                ReinsNippou2011.Properties.Settings.Default.Save();
                return false;
            }

            //変数処理回数の初期化
            nippou_cnt = 0;     //これまでに取得した日報登録数
            nippou2_cnt = 0;     //これまでに取得した日報登録数
            nippou4_cnt = 0;     //これまでに取得した日報登録数
            // bukken_soukensu is static, so this resets the shared count for all instances.
            bukken_soukensu = 0;  //これまでに取得した物件数
            // Reached only when all four writers opened successfully.
            return true;
        }
    }
}
