/*
 * Drives a multi-step web session from the page-load events of the second browser control, using
 * the shared field navi_cnt as the step marker. Each completed load is logged with write_log_db
 * and checked for browser or server error pages. At step 4 the detail page is converted by
 * henkan_syori2, its cached photos may be copied to disk, and the next property link is clicked in
 * Browser1. At the end of a list page the code goes to summary PDF output (step 10), floor-plan
 * output (step 20), the next result page or logout. Step 999 ends the run and closes the form, and
 * any error saves Error_Flg as "Err". Shared state includes click_bukken_no, bukken_no,
 * bukken_no_cnt, click_bukken_page, click_bukken_no_raretsu, bukken_no_raretsu_cnt and the sr1_log
 * writer.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.IO;

namespace ReinsNippou2011
{
    /// <summary>
    /// 日報取得画面クラス
    /// </summary>
    public partial class Frm_NippouGet : Form
    {
        /// <summary>
        /// Fires for every completed load in Browser2, so it filters first. The navi_cnt blocks
        /// below are tested in sequence within one call, and an earlier block can change navi_cnt
        /// before a later test. Step 4 can set 10, and the step-10 block then runs in the same
        /// call, held back only by its URL test. Step 10 can set 4 or 20, but those blocks come
        /// earlier and do not run again. Any block that sets 999 skips the rest and reaches the
        /// close at the end.
        /// </summary>
        private void Browser2_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            //======================================
            //プロパティの初期値設定
            //======================================
            try
            {
                // Loads whose URL ends in "#" come from anchor or script links, and blank pages
                // have no content. Both are ignored before anything is logged.
                if (Browser2.Document.Url.AbsoluteUri.EndsWith("#"))
                { return; }
                if (Browser2.Document.Url.AbsoluteUri == "about:blank")
                { return; }
                // The empty branch ignores events raised before the control reports Complete, such
                // as a frame finishing while the top page still loads. All work is done in the
                // else branch.
                if (((WebBrowser)(sender)).ReadyState != WebBrowserReadyState.Complete)
                { }
                else
                {
                    // Takes one snapshot of the page and reuses it. p1 (HTML) is searched for
                    // server error text, p3 (URL) identifies the PDF output page, and p4 (title)
                    // is checked for the browser's own error page. p6 "2" tags the log row as
                    // coming from Browser2. p8 holds the status text here, but the exception
                    // message in the catch block.
                    string p1 = Browser2.DocumentText;
                    string p2 = Browser2.Version.ToString();
                    string p3 = Browser2.Url.ToString();
                    string p4 = Browser2.DocumentTitle;
                    string p5 = Browser2.DocumentType;
                    string p6 = "2";
                    string p7 = Browser2.ReadyState.ToString();
                    string p8 = Browser2.StatusText;
                    string p9 = System.DateTime.Now.ToString();

                    // If the log row cannot be written, the run stops with the error flag set.
                    if (!write_log_db(p1, p2, p3, p4, p5, p6, p7, p8, p9))
                    {
                        // The flag is saved at once so it is kept in settings even though the form
                        // closes on the next line.
                        Properties.Settings.Default.Error_Flg = "Err";
                        Properties.Settings.Default.Save();
                        this.Close();
                        return;
                    }

                    //======================================
                    //クラスの初期化
                    //======================================
                    b2_url = "";

                    if (Browser2.Document == null)
                    { }
                    else
                    {
                        // The title check catches the control's built-in "cannot display this
                        // page" screen, where the request never returned a site page. The message
                        // reused here is the conversion-error text. Setting navi_cnt to 999 skips
                        // every step block below and closes the form at the end of this call.
                        if (p4.IndexOf("このページを表示できません") < 0)
                        { }
                        else
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "取得したHTMLからCSVデータに変換する処理でエラーが発生しました。");
                            MessageBox.Show(this, "取得したHTMLからCSVデータに変換する処理でエラーが発生しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999;
                        }
                    }
                    if (Browser2.Document == null)
                    { }
                    else
                    {
                        // A server error page is found by text in the raw HTML. A more specific
                        // sub-message picks one of three log and message variants, and the generic
                        // one is the fallback. All three end the run the same way, by saving
                        // Error_Flg and setting navi_cnt to 999.
                        if (p1.IndexOf("エラー500") >= 0 || p1.IndexOf("システムで処理中にエラーが発生しました。") >= 0)
                        {
                            if (p1.IndexOf("指定された物件は存在しません") >= 0)
                            {
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」");
                                MessageBox.Show(this, "データ取得中に次のエラーが表示されました。" + Environment.NewLine +
                                                                 "「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else if (p1.IndexOf("予期せぬエラーが発生しました") >= 0)
                            {
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 予期せぬエラーが発生しました。」");
                                MessageBox.Show(this, "データ取得中に次のエラーが表示されました。" + Environment.NewLine +
                                                                 "「エラー500 システムで処理中にエラーが発生しました。 予期せぬエラーが発生しました。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。」");
                                MessageBox.Show(this, "データ取得中に次のエラーが表示されました。" + Environment.NewLine +
                                                                 "「エラー500 システムで処理中にエラーが発生しました。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999;
                        }
                    }

                    // Step 4 means Browser2 shows one property's detail page, opened from a link
                    // in Browser1's result list. henkan_syori2 turns its HTML into CSV data. If
                    // that returns false the run ends, and the photo and navigation work below is
                    // skipped.
                    if (navi_cnt == 4)
                    {
                        string post_html_hyousi = Browser2.DocumentText;
                        if (henkan_syori2(post_html_hyousi) == false)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "取得したHTMLからCSVデータに変換する処理でエラーが発生しました。");
                            MessageBox.Show(this, "取得したHTMLからCSVデータに変換する処理でエラーが発生しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999;
                        }
                        else
                        {
                            //画像保存処理記述領域ここから
                            if (Properties.Settings.Default.Chk_Gazou == "ON")
                            {
                                // Builds the photo folders from the configured path, dropping its
                                // extension. For example, Txt_Gazou_Path "C:\out\photo.csv" with
                                // property number 12345 gives C:\out\photo, then
                                // C:\out\photo\photo-b12345, and files named
                                // C:\out\photo\photo-b12345\photo-b12345_1.jpg. bukken_no is
                                // indexed by click_bukken_no, the current position in the list.
                                String foldername1 = Properties.Settings.Default.Txt_Gazou_Path;
                                String foldername2 = Path.GetDirectoryName(foldername1);
                                String foldername3 = Path.GetFileNameWithoutExtension(foldername1);
                                String foldername4 = foldername2 + @"\" + foldername3;
                                String foldername5 = foldername4 + @"\" + foldername3 + "-b" + bukken_no[click_bukken_no];
                                String foldername6 = foldername5 + @"\" + foldername3 + "-b" + bukken_no[click_bukken_no];
                                //---------------
                                String urlName = "in0300/in030001_outputGazou";

                                // Photos are not fetched again. They are taken from the WinInet
                                // URL cache, which the browser control filled while rendering the
                                // page. Each returned entry gives a source URL, matched below, and
                                // a local file path that is copied.
                                ArrayList entries = WebCacheTool.WinInetAPI.FindUrlCacheEntries(urlName);

                                // Each cache entry is tested against the ten photo numbers. A
                                // photo is copied only when the current page's HTML also holds a
                                // popup link for that same number, so numbers this page does not
                                // show are skipped. If several entries match one number, each copy
                                // overwrites the file, because overwrite is true.
                                foreach (WebCacheTool.WinInetAPI.INTERNET_CACHE_ENTRY_INFO entry in entries)
                                {
                                    // "num=1" is a prefix of "num=10", so the tenth photo's URL
                                    // is left to the num=10 branch.
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=1") >= 0 &&
                                        entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=10") < 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=1") < 0)
                                        { }
                                        else
                                        {
                                            // CreateDirectory does nothing when the folder already
                                            // exists, so calling it for each photo needs no
                                            // existence check. It runs before the copy because
                                            // File.Copy does not create folders.
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_1.jpg", true);
                                        }
                                    }
                                    // Numbers 2 to 9 need no exclusion like number 1, since none
                                    // of the other tested numbers begins with their digit.
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=2") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=2") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_2.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=3") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=3") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_3.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=4") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=4") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_4.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=5") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=5") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_5.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=6") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=6") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_6.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=7") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=7") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_7.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=8") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=8") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_8.jpg", true);
                                        }
                                    }
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=9") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=9") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_9.jpg", true);
                                        }
                                    }
                                    // This match string also contains "num=1", which is why the
                                    // first branch excludes "num=10".
                                    if (entry.lpszSourceUrlName.IndexOf(@"/reinsip/in0300/in030001_outputGazou.do?num=10") >= 0)
                                    {
                                        if (post_html_hyousi.IndexOf("goodsImagePopup('/reinsip/in0300/in030001_outputGazou.do?num=10") < 0)
                                        { }
                                        else
                                        {
                                            Directory.CreateDirectory(foldername4);
                                            Directory.CreateDirectory(foldername5);
                                            System.IO.File.Copy(entry.lpszLocalFileName, foldername6 + "_10.jpg", true);
                                        }
                                    }
                                }
                            }
                            //画像保存処理記述領域ここまで

                            Txt_Syousai.Text = "［" + click_bukken_no.ToString() + "］";
                            // Clears the second progress boxes, which only the PDF output steps
                            // fill.
                            Txt_Syorityu2.Text = "";
                            Txt_Syousai2.Text = "";

                            // Pauses by the Machijikan setting, 200 ms per unit, so "5" gives 1 s.
                            // The UI thread is blocked during the sleep. A non-numeric setting
                            // makes int.Parse throw, which lands in the catch block and ends the
                            // run.
                            System.Threading.Thread.Sleep(200 * int.Parse(Properties.Settings.Default.Machijikan));
                            bool hit_flg = false;


                            // Looks for the detail page's "閉じる" (Close) button, an INPUT with type
                            // "button", and clicks the first one found to dismiss the detail view.
                            // The element collection is fetched again on each pass of the loop.
                            if (Browser2.Document != null)
                            {
                                for (int i = 0; i < Browser2.Document.GetElementsByTagName("INPUT").Count; i++)
                                {
                                    if (Browser2.Document.GetElementsByTagName("INPUT")[i].GetAttribute("value") == "閉じる" && Browser2.Document.GetElementsByTagName("INPUT")[i].GetAttribute("type") == "button")
                                    {
                                        hit_flg = true;
                                        Browser2.Document.GetElementsByTagName("INPUT")[i].InvokeMember("click");
                                        break;
                                    }
                                }
                                // With no Close button, the body text is checked for the same
                                // three server error variants as above, this time in rendered text
                                // rather than raw HTML. tabpage_close_all runs whether or not an
                                // error text was found. navi_cnt is not changed here, so the loop
                                // moves on to the next property.
                                if (hit_flg == false)
                                {
                                    if (Browser2.Document.Body.InnerText.IndexOf("エラー500") >= 0 || Browser2.Document.Body.InnerText.IndexOf("システムで処理中にエラーが発生しました。") >= 0)
                                    {
                                        if (Browser2.Document.Body.InnerText.IndexOf("指定された物件は存在しません") >= 0)
                                        {
                                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」");
                                            MessageBox.Show(this, "データ取得中に次のエラーが表示されました。" + Environment.NewLine +
                                                                             "「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        else if (Browser2.Document.Body.InnerText.IndexOf("予期せぬエラーが発生しました") >= 0)
                                        {
                                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 予期せぬエラーが発生しました。」");
                                            MessageBox.Show(this, "データ取得中に次のエラーが表示されました。" + Environment.NewLine +
                                                                             "「エラー500 システムで処理中にエラーが発生しました。 予期せぬエラーが発生しました。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                        else
                                        {
                                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。」");
                                            MessageBox.Show(this, "データ取得中に次のエラーが表示されました。" + Environment.NewLine +
                                                                             "「エラー500 システムで処理中にエラーが発生しました。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        }
                                    }
                                    tabpage_close_all();
                                }
                            }

                            // Lets queued messages, such as the Close click, be processed before
                            // Browser1 is driven again.
                            System.Windows.Forms.Application.DoEvents();

                            // Moves to the next property on this list page. The <= test means
                            // bukken_no is used from 1 up to bukken_no_cnt inclusive. With 3
                            // properties, after the third detail page click_bukken_no becomes 4
                            // and the end-of-page branch runs.
                            click_bukken_no++;
                            if (click_bukken_no <= bukken_no_cnt)
                            {
                                // Opens the next detail page by clicking the first Browser1 link
                                // whose text starts with that property number. The resulting
                                // Browser2 load runs this handler again with navi_cnt still 4. If
                                // no link matches, nothing is clicked and this call starts no
                                // further load.
                                for (int i = 0; i < Browser1.Document.Links.Count; i++)
                                {
                                    if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.StartsWith(bukken_no[click_bukken_no].ToString()))
                                    {
                                        Browser1.Document.Links[i].InvokeMember("click");
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // End of the list page with neither summary PDF nor floor-plan
                                // output enabled, so the code goes straight to the next result
                                // page or to logout.
                                if (Properties.Settings.Default.Chk_BuGaiyousyo != "ON"
                                    && Properties.Settings.Default.Chk_Zumen != "ON")
                                {
                                    System.Windows.Forms.Application.DoEvents();
                                    // navi_cnt stays 4 so the next page's detail loads are handled
                                    // by the step-4 block. The first link starting with "次へ"
                                    // (Next) is clicked, and click_bukken_page is raised because
                                    // it appears in the PDF file names.
                                    navi_cnt = 4;
                                    bool hit_flg1 = false;
                                    for (int i = 0; i < Browser1.Document.Links.Count; i++)
                                    {
                                        if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.StartsWith("次へ"))
                                        {
                                            click_bukken_page++;
                                            hit_flg1 = true;
                                            Browser1.Document.Links[i].InvokeMember("click");
                                            break;
                                        }
                                    }
                                    // No Next link means this was the last page. The progress bar
                                    // is filled to COUNT_BUKKEN_NO, success is logged, navi_cnt
                                    // becomes 999 and the "ログアウト" (Logout) link is clicked. The
                                    // 999 check at the end of this call then closes the form.
                                    if (hit_flg1 == false)
                                    {
                                        pBar_Kensaku.Value = COUNT_BUKKEN_NO;
                                        for (int i = 0; i < Browser1.Document.Links.Count; i++)
                                        {
                                            if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.StartsWith("ログアウト"))
                                            {

                                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "日報データの取得処理が成功しました。");
                                                navi_cnt = 999;
                                                Browser1.Document.Links[i].InvokeMember("click");
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // With summary or floor-plan output on, the page's own
                                    // allSelect and forward3 functions are called through eval in
                                    // Browser1. They select every row and post the list form to
                                    // the summary-output action. The step-10 block below runs in
                                    // this same call, and its URL test keeps it from acting on the
                                    // detail page just handled.
                                    navi_cnt = 10;
                                    Browser1.Document.InvokeScript("eval", new object[] { "allSelect(true)" });
                                    Browser1.Document.InvokeScript("eval", new object[] { "forward3( 'Kn020001_nippouKensakuKekkaItiranForm' , 'kn0200/kn020001_outputGaiyousyo' )" });
                                }
                            }
                        }
                    }

                    // Step 20 is the multi-row floor-plan output page in Browser2. It is acted on
                    // only when the URL is that page, and the downloads run only if Chk_Zumen is
                    // ON.
                    if (navi_cnt == 20)
                    {
                        if (p3.IndexOf(@"/reinsip/in0500/in050001_init.do") >= 0)
                        {
                            if (Properties.Settings.Default.Chk_Zumen == "ON")
                            {
                                string post_html_hyousi = Browser2.DocumentText;
                                // get_bukken_no_raretsu parses the output page HTML. The loop
                                // below uses bukken_no_raretsu_cnt as the number of rows to
                                // output.
                                if (get_bukken_no_raretsu(post_html_hyousi) == false)
                                {
                                    sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "物件番号の羅列を取得する処理でエラーが発生しました。");
                                    MessageBox.Show(this, "物件番号の羅列を取得する処理でエラーが発生しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    Properties.Settings.Default.Error_Flg = "Err";
                                    Properties.Settings.Default.Save();
                                    navi_cnt = 999;
                                }

                                System.Windows.Forms.Application.DoEvents();

                                // Outputs one PDF per row. For row n, element n-1 named
                                // meisaiSentaku is clicked, forward() is called, and the code
                                // waits and then downloads. The switch maps rows 1 to 10 to
                                // indexes 0 to 9, and any other row falls back to index 0. For
                                // example, row 3 clicks element [2] and, on page 1, saves a file
                                // ending "-p01-n03.pdf".
                                for (click_bukken_no_raretsu = 1; click_bukken_no_raretsu <= bukken_no_raretsu_cnt; click_bukken_no_raretsu++)
                                {
                                    // D2 pads the page and row numbers to two digits, so page 2,
                                    // row 7 shows as "-p02-n07.pdf", the same name as the saved
                                    // file.
                                    Txt_Syorityu2.Text = "図面出力処理中　　" + "-p" + click_bukken_page.ToString("D2") + "-n" + click_bukken_no_raretsu.ToString("D2") + ".pdf";
                                    Txt_Syousai2.Text = "［" + click_bukken_no_raretsu.ToString() + "/" + bukken_no_raretsu_cnt.ToString() + "］";

                                    switch (click_bukken_no_raretsu)
                                    {
                                        case 1:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[0].InvokeMember("click");
                                            break;
                                        case 2:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[1].InvokeMember("click");
                                            break;
                                        case 3:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[2].InvokeMember("click");
                                            break;
                                        case 4:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[3].InvokeMember("click");
                                            break;
                                        case 5:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[4].InvokeMember("click");
                                            break;
                                        case 6:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[5].InvokeMember("click");
                                            break;
                                        case 7:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[6].InvokeMember("click");
                                            break;
                                        case 8:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[7].InvokeMember("click");
                                            break;
                                        case 9:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[8].InvokeMember("click");
                                            break;
                                        case 10:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[9].InvokeMember("click");
                                            break;
                                        default:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[0].InvokeMember("click");
                                            break;
                                    }

                                    // forward() is the page's own script, run through eval to
                                    // submit the selected row. The PDF itself is fetched below
                                    // with a separate request.
                                    Browser2.Document.InvokeScript("eval", new object[] { "forward();" });

                                    // Waits DownLoad_Machijikan seconds, as 5 passes of 200 ms per
                                    // unit, and pumps messages on each pass so the browser can
                                    // finish the submit. A value of "3" gives 15 passes, about 3
                                    // s.
                                    for (int i = 0; i < 5 * int.Parse(Properties.Settings.Default.DownLoad_Machijikan); i++)
                                    {
                                        System.Windows.Forms.Application.DoEvents();
                                        System.Threading.Thread.Sleep(200);
                                    }

                                    // The folder is derived like the photo path. Txt_Zumen_Path
                                    // "D:\out\plan.pdf" gives the folder D:\out\plan and, for page
                                    // 1, row 3, the file D:\out\plan\plan-p01-n03.pdf.
                                    String foldername1 = Properties.Settings.Default.Txt_Zumen_Path;
                                    String foldername2 = Path.GetDirectoryName(foldername1);
                                    String foldername3 = Path.GetFileNameWithoutExtension(foldername1);
                                    String foldername4 = foldername2 + @"\" + foldername3;
                                    String filename1 = foldername4 + @"\" + foldername3 + "-p" + click_bukken_page.ToString("D2") + "-n" + click_bukken_no_raretsu.ToString("D2") + ".pdf";
                                    Directory.CreateDirectory(foldername4);

                                    // WebClient keeps no cookies of its own, so the browser
                                    // document's cookie string is sent as a Cookie header. This
                                    // ties the download request to the same session as the
                                    // forward() submit.
                                    String cook = Browser2.Document.Cookie;

                                    System.Net.WebClient wc = new System.Net.WebClient();
                                    wc.Headers.Add("Cookie", cook);
                                    // DownloadFile blocks until the transfer ends and writes
                                    // filename1, replacing any file of that name.
                                    wc.DownloadFile("https://reins.kinkireins.or.jp/reinsip/in0500/in050001_download.do", filename1);
                                    wc.Dispose();
                                }
                            }
                            // Stores the output page URL in b2_url before the window goes away.
                            // The script then closes the Browser2 window, setting opener to the
                            // window itself before close() so the browser does not ask the user to
                            // confirm closing a window that script did not open.
                            b2_url = Browser2.Url.ToString();
                            Browser2.Document.InvokeScript("eval", new object[] { "(window.open('', '_self').opener = window).close();" });
                            System.Windows.Forms.Application.DoEvents();
                        }
                    }

                    ////物件概要書出力・図面出力
                    //==========================================================================
                    // 画面2の処理　メインブラウザ―上で表示されている部分　物件概要書出力開始
                    //==========================================================================
                    if (navi_cnt == 10)
                    {
                        // Step 10 is the summary output page in Browser2. The download loop runs
                        // only with Chk_BuGaiyousyo ON. The floor-plan and next-page steps after
                        // it run whenever this URL matches.
                        if (p3.IndexOf(@"/reinsip/in0500/in050001_init.do") >= 0)
                        {
                            if (Properties.Settings.Default.Chk_BuGaiyousyo == "ON")
                            {
                                //======================================
                                //物件番号羅列を取得
                                //======================================
                                string post_html_hyousi = Browser2.DocumentText;
                                // This uses the same row parse as the floor-plan step, but a
                                // failure here closes the form at once.
                                if (get_bukken_no_raretsu(post_html_hyousi) == false)
                                {
                                    sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "物件番号の羅列を取得する処理でエラーが発生しました。");
                                    MessageBox.Show(this, "物件番号の羅列を取得する処理でエラーが発生しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    Properties.Settings.Default.Error_Flg = "Err";
                                    Properties.Settings.Default.Save();
                                    navi_cnt = 999;
                                    // The floor-plan step below would move navi_cnt on again, so
                                    // the run stops here.
                                    this.Close();
                                    return;
                                }

                                //======================================
                                //PDF取得処理
                                //======================================
                                System.Windows.Forms.Application.DoEvents();

                                for (click_bukken_no_raretsu = 1; click_bukken_no_raretsu <= bukken_no_raretsu_cnt; click_bukken_no_raretsu++)
                                {
                                    Txt_Syorityu2.Text = "物件概要書出力処理中　　" + "-p" + click_bukken_page.ToString("D2") + "-n" + click_bukken_no_raretsu.ToString("D2") + ".pdf";
                                    Txt_Syousai2.Text = "［" + click_bukken_no_raretsu.ToString() + "/" + bukken_no_raretsu_cnt.ToString() + "］";

                                    // The member category is chosen once, on the first row, from
                                    // Btn_KaiinKbn. "1" to "3" click radio indexes 0 to 2 named
                                    // kaiinKubun, and any other value clicks the first one.
                                    if (click_bukken_no_raretsu == 1) //会員区分を指定
                                    {
                                        String btn_KaiinKbn = Properties.Settings.Default.Btn_KaiinKbn;
                                        String btn_SyozaichiKbn = Properties.Settings.Default.Btn_SyozaichiKbn;
                                        switch (btn_KaiinKbn)
                                        {
                                            case "1":
                                                Browser2.Document.All.GetElementsByName("kaiinKubun")[0].InvokeMember("click");
                                                break;
                                            case "2":
                                                Browser2.Document.All.GetElementsByName("kaiinKubun")[1].InvokeMember("click");
                                                break;
                                            case "3":
                                                Browser2.Document.All.GetElementsByName("kaiinKubun")[2].InvokeMember("click");
                                                break;
                                            default:
                                                Browser2.Document.All.GetElementsByName("kaiinKubun")[0].InvokeMember("click");
                                                break;
                                        }
                                    }

                                    // Selects row n at meisaiSentaku index n-1, falling back to
                                    // index 0 as in the floor-plan loop.
                                    switch (click_bukken_no_raretsu)
                                    {
                                        case 1:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[0].InvokeMember("click");
                                            break;
                                        case 2:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[1].InvokeMember("click");
                                            break;
                                        case 3:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[2].InvokeMember("click");
                                            break;
                                        case 4:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[3].InvokeMember("click");
                                            break;
                                        case 5:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[4].InvokeMember("click");
                                            break;
                                        case 6:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[5].InvokeMember("click");
                                            break;
                                        case 7:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[6].InvokeMember("click");
                                            break;
                                        case 8:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[7].InvokeMember("click");
                                            break;
                                        case 9:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[8].InvokeMember("click");
                                            break;
                                        case 10:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[9].InvokeMember("click");
                                            break;
                                        default:
                                            Browser2.Document.All.GetElementsByName("meisaiSentaku")[0].InvokeMember("click");
                                            break;
                                    }

                                    // Submits the selected row through the page's forward()
                                    // script, then waits the same way before fetching the PDF with
                                    // the session cookie.
                                    Browser2.Document.InvokeScript("eval", new object[] { "forward();" });

                                    for (int i = 0; i < 5 * int.Parse(Properties.Settings.Default.DownLoad_Machijikan); i++)
                                    {
                                        System.Windows.Forms.Application.DoEvents();
                                        System.Threading.Thread.Sleep(200);
                                    }

                                    // Output goes to a folder named after Txt_BuGaiyousyo_Path
                                    // without its extension. Files are named with the
                                    // "-pNN-nNN.pdf" pattern, so a later page never overwrites an
                                    // earlier page's summaries.
                                    String foldername1 = Properties.Settings.Default.Txt_BuGaiyousyo_Path;
                                    String foldername2 = Path.GetDirectoryName(foldername1);
                                    String foldername3 = Path.GetFileNameWithoutExtension(foldername1);
                                    String foldername4 = foldername2 + @"\" + foldername3;
                                    String filename1 = foldername4 + @"\" + foldername3 + "-p" + click_bukken_page.ToString("D2") + "-n" + click_bukken_no_raretsu.ToString("D2") + ".pdf";
                                    Directory.CreateDirectory(foldername4);

                                    String cook = Browser2.Document.Cookie;

                                    System.Net.WebClient wc = new System.Net.WebClient();
                                    wc.Headers.Add("Cookie", cook);
                                    wc.DownloadFile("https://reins.kinkireins.or.jp/reinsip/in0500/in050001_download.do", filename1);
                                    wc.Dispose();
                                }
                            }

                            //======================================
                            //図面出力処理
                            //======================================
                            System.Windows.Forms.Application.DoEvents();

                            // count_zumen_gif reads Browser1's list HTML, and its result picks the
                            // floor-plan path. Above 10, the code posts to the floor-plan page in
                            // Browser2 as step 20, with Chk_Zumen checked there. From 1 to 10, it
                            // makes one direct download if Chk_Zumen is ON. At 0, it goes straight
                            // to paging.
                            int b = count_zumen_gif(Browser1.DocumentText);
                            if (b > 10)
                            {
                                navi_cnt = 20;
                                Browser1.Document.InvokeScript("eval", new object[] { "allSelect(true)" });
                                Browser1.Document.InvokeScript("eval", new object[] { "forward2( 'Kn020001_nippouKensakuKekkaItiranForm' , 'kn0200/kn020001_requireZumen' )" });
                            }
                            else
                            {

                                if (b >= 1)
                                {
                                    if (Properties.Settings.Default.Chk_Zumen == "ON")
                                    {
                                        // Treats the output as a single file, so the counters are
                                        // set to 1, the name ends "-n01.pdf" and the progress box
                                        // shows [1/1]. The list is posted with forward2 and, after
                                        // the wait, the file comes from a different download
                                        // action, using Browser1's cookie.
                                        click_bukken_no_raretsu = 1;
                                        bukken_no_raretsu_cnt = 1;
                                        Txt_Syorityu2.Text = "図面出力処理中　　" + "-p" + click_bukken_page.ToString("D2") + "-n" + click_bukken_no_raretsu.ToString("D2") + ".pdf";
                                        Txt_Syousai2.Text = "［" + click_bukken_no_raretsu.ToString() + "/" + bukken_no_raretsu_cnt.ToString() + "］";
                                        navi_cnt = 20;
                                        Browser1.Document.InvokeScript("eval", new object[] { "allSelect(true)" });
                                        Browser1.Document.InvokeScript("eval", new object[] { "forward2( 'Kn020001_nippouKensakuKekkaItiranForm' , 'kn0200/kn020001_requireZumen' )" });

                                        for (int i = 0; i < 5 * int.Parse(Properties.Settings.Default.DownLoad_Machijikan); i++)
                                        {
                                            System.Windows.Forms.Application.DoEvents();
                                            System.Threading.Thread.Sleep(200);
                                        }

                                        String foldername1 = Properties.Settings.Default.Txt_Zumen_Path;
                                        String foldername2 = Path.GetDirectoryName(foldername1);
                                        String foldername3 = Path.GetFileNameWithoutExtension(foldername1);
                                        String foldername4 = foldername2 + @"\" + foldername3;
                                        String filename1 = foldername4 + @"\" + foldername3 + "-p" + click_bukken_page.ToString("D2") + "-n" + click_bukken_no_raretsu.ToString("D2") + ".pdf";
                                        Directory.CreateDirectory(foldername4);

                                        String cook = Browser1.Document.Cookie;

                                        System.Net.WebClient wc = new System.Net.WebClient();
                                        wc.Headers.Add("Cookie", cook);
                                        wc.DownloadFile("https://reins.kinkireins.or.jp/reinsip/in0200/in020001_zumenDownload.do", filename1);
                                        wc.Dispose();
                                    }
                                }

                                // Whether or not a floor plan was fetched here, navi_cnt returns
                                // to 4 so the next list page's detail loads are processed. This
                                // overrides the 20 set just above.
                                System.Windows.Forms.Application.DoEvents();
                                navi_cnt = 4;
                                //======================================
                                //表示対象のHTMLデータを取得 次のページヘ
                                //======================================

                                bool hit_flg = false;
                                // Pages forward in the same way as the path without PDF output.
                                // The first link starting with "次へ" is clicked, and
                                // click_bukken_page is raised for the next page's file names.
                                for (int i = 0; i < Browser1.Document.Links.Count; i++)
                                {
                                    if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.StartsWith("次へ"))
                                    {
                                        click_bukken_page++;
                                        hit_flg = true;
                                        Browser1.Document.Links[i].InvokeMember("click");
                                        break;
                                    }
                                }
                                // The last page ends the run in the same way as the path without
                                // PDF output. The progress bar is filled, success is logged,
                                // navi_cnt is set to 999 and the Logout link is clicked.
                                if (hit_flg == false)
                                {
                                    pBar_Kensaku.Value = COUNT_BUKKEN_NO;
                                    for (int i = 0; i < Browser1.Document.Links.Count; i++)
                                    {
                                        if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.StartsWith("ログアウト"))
                                        {
                                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "日報データの取得処理が成功しました。");
                                            navi_cnt = 999;
                                            Browser1.Document.Links[i].InvokeMember("click");
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // This is the single exit for the normal and error paths that set 999 during
                    // this call without returning early.
                    if (navi_cnt == 999)
                    {
                        this.Close();
                    }
                }
            }
            catch (System.Exception exc)
            {
                // Any exception in the handler ends the run here. Examples are a non-numeric wait
                // setting, a missing page element index, or a failed download. The page snapshot
                // is logged with the exception message in place of the status text, and the tabs
                // are closed.
                try
                {
                    string p1 = Browser2.DocumentText;
                    string p2 = Browser2.Version.ToString();
                    string p3 = Browser2.Url.ToString();
                    string p4 = Browser2.DocumentTitle;
                    string p5 = Browser2.DocumentType;
                    string p6 = "2";
                    string p7 = Browser2.ReadyState.ToString();
                    string p8 = exc.Message.ToString();
                    string p9 = System.DateTime.Now.ToString();

                    // The write_log_db result is not checked, since the finally block ends the run
                    // either way.
                    if (!write_log_db(p1, p2, p3, p4, p5, p6, p7, p8, p9))
                    { }
                    tabpage_close_all();
                }
                catch (System.Exception exc2)
                { MessageBox.Show(this, exc2.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                finally
                {
                    // The finally block runs whether or not logging above failed. It writes the
                    // error to the text log, shows it, saves Error_Flg, sets navi_cnt to 999 and
                    // closes the form.
                    sr1_log.WriteLine(System.DateTime.Now.ToString() + ": " + "変換処理２エラーが発生しました。（" + exc.Message + "）");
                    MessageBox.Show(this, "変換処理２エラーエラーが発生しました。（" + exc.Message + "）", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Properties.Settings.Default.Error_Flg = "Err";
                    Properties.Settings.Default.Save();
                    navi_cnt = 999;
                    this.Close();
                }
            }
        }
    }
}
