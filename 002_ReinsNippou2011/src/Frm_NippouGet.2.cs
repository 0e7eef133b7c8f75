/*
 * Runs an automated retrieval session in a WebBrowser control as a small state machine kept in the
 * form field navi_cnt. Each completed page load re-enters Browser1_DocumentCompleted, which logs
 * the page to the database, screens it for site error pages, and then acts on the current state.
 * State 1 fills in and submits the login form. State 2 checks the login and opens the search page.
 * State 3 ticks the configured selections and starts the batch search, and state 4 converts the
 * result HTML through henkan_syori and clicks into a record. State 999 closes the form. Outcomes
 * are reported through the persisted Error_Flg setting and the sr1_log writer, and any exception
 * ends the run through the same error path.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO.Compression;
using System.Media;
using System.Xml.XPath;
using System.Xml.Schema;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Net.Mail;
using System.Data.SqlServerCe;
using System.Security.Cryptography;


namespace ReinsNippou2011
{
    public partial class Frm_NippouGet : Form
    {
        /// <summary>
        /// Runs once per DocumentCompleted event. The state branches are tested from 4 down to 1,
        /// so a branch that advances navi_cnt (1→2, 2→3, 3→4) is not picked up again by a later
        /// test in the same call. The new state is only acted on when the next page finishes
        /// loading. Testing the states in ascending order would make one event handle two states on
        /// the same page.
        /// </summary>
        private void Browser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Everything is inside this try, including reading Browser1.Document.Url while
            // Document is null. Any exception therefore lands in the catch at the bottom, which
            // marks the run as an error and closes the form.
            try
            {
                // "#" とか"about:blank"が、イベントを発生させる様子
                if (Browser1.Document.Url.AbsoluteUri.EndsWith("#"))
                {
                    return;
                }
                if (Browser1.Document.Url.AbsoluteUri == "about:blank")
                {
                    return;
                }

                // ReadyStateプロパティがCompleteか
                if (((WebBrowser)sender).ReadyState == WebBrowserReadyState.Complete)
                {
                    // ログを出力する予定のデータを準備
                    string log_html = Browser1.DocumentText;
                    // The nine values are passed by position to write_log_db, and each slot
                    // receives what its right-hand side reads: the full HTML, the browser version,
                    // the URL, the page title, the document type, a fixed "1", the ready state,
                    // the status text and the current time as text.
                    string log_title = Browser1.Version.ToString();
                    string log_status = Browser1.Url.ToString();
                    string log_tag = Browser1.DocumentTitle;
                    string log_machine = Browser1.DocumentType;
                    string log_user = "1";
                    string log_date = Browser1.ReadyState.ToString();
                    string log_error = Browser1.StatusText;
                    string log_seq = System.DateTime.Now.ToString();

                    // When the page cannot be written to the log database, the run stops with the
                    // error flag set.
                    if (!write_log_db(log_html, log_title, log_status, log_tag, log_machine, log_user, log_date, log_error, log_seq))
                    {
                        // Unlike the checks below, this path closes and returns at once, so no
                        // message box or sr1_log line is written and no state branch runs for this
                        // page.
                        Properties.Settings.Default.Error_Flg = "Err";
                        Properties.Settings.Default.Save();
                        Close();
                        return;
                    }

                    // None of the error checks that follow returns. Each one sets navi_cnt to 999,
                    // so later checks still run, and a page that matches more than one of them
                    // shows more than one message box. The final 999 test then closes the form.
                    if (Browser1.Document != null)
                    {
                        //********************変換処理でエラーが発生しました。**********************
                        if (Browser1.DocumentTitle.IndexOf("このページを表示できません") >= 0)
                        {
                            // A title containing this text ends the run as an error. The logged
                            // and shown text is the same one used when henkan_syori fails further
                            // down.
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 取得したHTMLからCSVデータに変換する処理でエラーが発生しました。");
                            MessageBox.Show(this,"CSVデータに変換する処理でエラーが発生しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999; //終了
                        }

                    }

                    //*********************************物件が存在しない場合*********************************
                    if (Browser1.Document != null)
                    {
                        // The markers are searched in the same HTML that was logged, and either
                        // one alone triggers this block. The inner tests only choose which detail
                        // text to log and show, and all three paths end with "Err" and state 999.
                        if (log_html.IndexOf("エラー500") >= 0 || log_html.IndexOf("システムで処理中にエラーが発生しました。") >= 0)
                        {
                            if (log_html.IndexOf("指定された物件は存在しません") >= 0)
                            {
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」");
                                MessageBox.Show(this, "データ取得中に次のエラーが表示されました。\r\n「エラー500 システムで処理中にエラーが発生しました。 指定された物件は存在しません。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            //************************************************************
                            //近畿レインズで一時的にこのエラー発生を誘発するケースがあります。
                            else if (log_html.IndexOf("予期せぬエラーが発生しました") >= 0)
                            {
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。 予期せぬエラーが発生しました。」");
                                MessageBox.Show(this, "データ取得中に次のエラーが表示されました。\r\n「エラー500 システムで処理中にエラーが発生しました。 予期せぬエラーが発生しました。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                // Fallback when neither detail text appears in the error page.
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": データ取得中に次のエラーが表示されました。「エラー500 システムで処理中にエラーが発生しました。」");
                                MessageBox.Show(this, "データ取得中に次のエラーが表示されました。\r\n「エラー500 システムで処理中にエラーが発生しました。」", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }

                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999; //終了
                        }
                    }
                    //************************************************************



                    //***********************近畿レインズの清算チェック*************************
                    if (Browser1.Document != null)
                    {
                        // Either element id on the page is read as the pending-settlement prompt
                        // described in the message. The run ends as an error, so no state branch
                        // clicks anything on that page.
                        if (Browser1.Document.GetElementById("RN020001_suguniseisansuru") != null || Browser1.Document.GetElementById("RN020001_skip") != null)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズの清算処理がまだのようです。清算処理を完了させてから、再度、本システムを起動して下さい。");
                            MessageBox.Show(this, "近畿レインズの清算処理がまだのようです。\n清算処理を完了させてから、再度、本システムを起動して下さい。", "清算チェック", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999; //終了
                        }
                    }
                    //************************************************************

                    //近畿ログイン後の日報検索・近畿の場合
                    if (navi_cnt == 4)
                    {
                        //検索結果が1ページに入りきれない場合
                        if ((bukken_no_cnt != 0) && (click_bukken_no > bukken_no_cnt))
                        {
                            // Once the click position has passed the count of known record
                            // numbers, the output name is cleared and the position goes back to 1,
                            // which sends this page through the conversion step again. Example:
                            // bukken_no_cnt 20 with click_bukken_no 21 resets to 1, but with
                            // bukken_no_cnt 0 the reset never happens.
                            bukken_out_name = "";
                            click_bukken_no = 1;
                        }
                        //********************変換処理**********************
                        if (click_bukken_no == 1)
                        {
                            {
                                string log_html1 = Browser1.DocumentText;
                                // henkan_syori receives the whole result page. A false result is
                                // split into the empty-search case and a real conversion failure
                                // by looking for the zero-results text in the same HTML.
                                if (henkan_syori(log_html1) == false)
                                {
                                    //検索結果が0件でした。
                                    if (log_html1.IndexOf("検索結果が0件でした。") != -1)
                                    {
                                        sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 取得する日報データが0件でした。");
                                        // "NoData" is persisted apart from "Err", so an empty
                                        // search is recorded as its own outcome. It is logged but
                                        // shows no message box.
                                        Properties.Settings.Default.Error_Flg = "NoData";
                                        Properties.Settings.Default.Save();
                                        navi_cnt = 999; //終了
                                    }
                                    else
                                    {
                                        sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 取得したHTMLからCSVデータに変換する処理でエラーが発生しました。");
                                        MessageBox.Show(this, "CSVデータに変換する処理でエラーが発生しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        Properties.Settings.Default.Error_Flg = "Err";
                                        Properties.Settings.Default.Save();
                                        navi_cnt = 999; //終了
                                    }
                                }
                                else
                                {
                                    // Blocks the UI thread for 200 ms per unit of the Machijikan
                                    // setting, so "5" gives 1000 ms. A non-numeric value makes
                                    // int.Parse throw, which goes to the error path in the catch.
                                    Thread.Sleep(200 * int.Parse(Properties.Settings.Default.Machijikan));
                                    click_bukken_no = 1;

                                    // Looks for the record number held in bukken_no[1], since
                                    // click_bukken_no was just set to 1. navi_cnt stays 4, so the
                                    // page that the click opens comes back into this branch.
                                    // Because the test is StartsWith, a number such as 12 also
                                    // matches a link reading 123 if that link comes first.
                                    for (int k = 0; k < Browser1.Document.Links.Count; k++)
                                    {
                                        //データリストの番号前後が取得できないので、番号を判別して物件詳細表示をクリックする
                                        if (Browser1.Document.Links[k].InnerText != null && (Browser1.Document.Links[k].InnerText.StartsWith(bukken_no[click_bukken_no].ToString() ) ) )
                                        {
                                            // break stops after the first match, so at most one
                                            // navigation is started from this page. With no match
                                            // nothing is clicked.
                                            Browser1.Document.Links[k].InvokeMember("click");
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                    }


                    if (navi_cnt == 3)
                    {
                        // With ZenShitei "ON", the page's own allSelect script is called with
                        // true. Otherwise each of the hundred nippou_CHK settings may tick one
                        // checkbox.
                        if (Properties.Settings.Default.ZenShitei == "ON")
                        {
                            //全選択したとき
                            object[] obj = new object[1];
                            // InvokeScript takes its arguments as an object array, so the single
                            // true is wrapped in a one-element array.
                            obj[0] = true;

                            Browser1.Document.InvokeScript("allSelect", obj);
                        }
                        else
                        {
                            //選択・個別
                            try
                            {
                                // nippou_CHKn maps to the element named selectIdx(n-1), so
                                // nippou_CHK1 maps to selectIdx0 and nippou_CHK100 to selectIdx99.
                                // Only the first element of each name is clicked, and clicking
                                // toggles, so a box that is already ticked ends up cleared. If a
                                // name is absent, indexing [0] throws and the empty catch swallows
                                // it, so every later setting in this block is skipped.
                                if (Properties.Settings.Default.nippou_CHK1 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx0")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK2 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx1")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK3 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx2")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK4 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx3")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK5 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx4")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK6 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx5")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK7 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx6")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK8 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx7")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK9 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx8")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK10 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx9")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK11 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx10")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK12 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx11")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK13 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx12")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK14 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx13")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK15 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx14")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK16 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx15")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK17 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx16")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK18 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx17")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK19 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx18")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK20 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx19")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK21 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx20")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK22 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx21")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK23 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx22")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK24 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx23")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK25 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx24")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK26 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx25")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK27 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx26")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK28 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx27")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK29 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx28")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK30 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx29")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK31 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx30")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK32 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx31")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK33 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx32")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK34 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx33")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK35 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx34")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK36 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx35")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK37 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx36")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK38 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx37")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK39 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx38")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK40 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx39")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK41 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx40")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK42 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx41")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK43 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx42")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK44 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx43")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK45 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx44")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK46 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx45")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK47 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx46")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK48 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx47")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK49 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx48")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK50 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx49")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK51 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx50")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK52 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx51")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK53 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx52")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK54 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx53")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK55 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx54")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK56 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx55")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK57 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx56")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK58 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx57")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK59 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx58")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK60 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx59")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK61 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx60")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK62 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx61")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK63 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx62")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK64 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx63")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK65 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx64")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK66 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx65")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK67 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx66")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK68 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx67")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK69 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx68")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK70 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx69")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK71 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx70")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK72 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx71")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK73 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx72")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK74 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx73")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK75 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx74")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK76 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx75")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK77 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx76")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK78 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx77")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK79 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx78")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK80 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx79")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK81 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx80")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK82 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx81")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK83 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx82")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK84 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx83")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK85 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx84")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK86 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx85")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK87 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx86")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK88 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx87")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK89 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx88")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK90 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx89")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK91 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx90")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK92 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx91")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK93 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx92")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK94 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx93")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK95 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx94")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK96 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx95")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK97 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx96")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK98 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx97")[0].InvokeMember("click");
                                }
                                if (Properties.Settings.Default.nippou_CHK99 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx98")[0].InvokeMember("click");
                                }
                                // The settings are applied in ascending order, which decides which
                                // clicks have already happened when a missing element stops the
                                // block.
                                if (Properties.Settings.Default.nippou_CHK100 == "ON")
                                {
                                    Browser1.Document.All.GetElementsByName("selectIdx99")[0].InvokeMember("click");
                                }
                            }
                            catch { }
                        }



                        // Only the first link whose text starts with the nippou_DATE_Sel setting
                        // is clicked. With no match, no link is clicked and the flow still goes on
                        // to the batch button below.
                        for (int i = 0; i < Browser1.Document.Links.Count; i++)
                        {
                            //リンクのInnerTextが「" + Properties.Settings.Default.nippou_DATE_Sel + "」で始まっているので、
                            //クリックする
                            if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.StartsWith(Properties.Settings.Default.nippou_DATE_Sel))
                            {

                                //RN020004（日報詳細画面）を表示後、validate Error
                                navi_cnt = 3;

                                // The click starts a navigation whose completion raises this event
                                // again later, not during this call.
                                Browser1.Document.Links[i].InvokeMember("click");
                                break;
                            }
                        }
                        // Starts the result page count at 1 before the batch search is submitted.
                        click_bukken_page = 1;

                        // Whatever the date-link loop did, the state leaves this branch as 4, so
                        // the next completed page is handled by the results branch. ikkatuButton
                        // must exist, because GetElementById returns null otherwise and the click
                        // throws into the catch.
                        navi_cnt = 4;
                        Browser1.Document.GetElementById("ikkatuButton").InvokeMember("click");
                        // Progress bar steps are 10 after login entry, 20 after the login check
                        // and 30 once the batch search is started.
                        pBar_Kensaku.Value = 30;
                    }

                    //近畿ログイン画面の場合
                    if (navi_cnt == 2)
                    {
                        //ログイン画面のままなら認証エラー
                        if (Browser1.Document.GetElementById("riyousyaId") != null || Browser1.Document.GetElementById("password") != null)
                        {
                            // The login fields still being on the page after the submit is read as
                            // rejected credentials, and the run ends as an error.
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズの利用者認証でエラーが発生しました。");
                            MessageBox.Show(this, "近畿レインズの利用者認証でエラーが発生しました。\n利用者ＩＤまたはパスワードを再確認して下さい。\r\n\r\nパスワード変更画面が表示されている場合は、先にそれを完了してください。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999; //終了
                        }
                        else
                        {
                            // Trim removes whitespace around the link text before the prefix test.
                            // If no link matches, navi_cnt stays 2 and nothing is clicked in this
                            // call.
                            for (int i = 0; i < Browser1.Document.Links.Count; i++)
                            {
                                //近畿のページへの移行アナウンスが表示されると.Name（リンク名）が取れませんので、InnerTextと「日報検索」で判別するように修正。
                                if (Browser1.Document.Links[i].InnerText != null && Browser1.Document.Links[i].InnerText.Trim().StartsWith("日報検索") == true)
                                {
                                    // State 3 is set before the click, so the search page that
                                    // loads is handled by the state 3 branch. Only the first
                                    // matching link is used.
                                    navi_cnt = 3;
                                    Browser1.Document.Links[i].InvokeMember("click");
                                    break;
                                }
                            }
                            pBar_Kensaku.Value = 20;
                        }

                    }

                    if (navi_cnt == 1)
                    {
                        // Url.ToString() is compared as an exact string with the out-of-hours URL
                        // and then the maintenance URL from settings. Any difference sends the
                        // page on to the login step.
                        if (Browser1.Url.ToString() == Properties.Settings.Default.ReinsJikangaiUrl)
                        {
                            sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズのアクセス時間外のため接続できませんでした。");
                            MessageBox.Show(this, "近畿レインズのアクセス時間外のため接続できませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            Properties.Settings.Default.Error_Flg = "Err";
                            Properties.Settings.Default.Save();
                            navi_cnt = 999; //終了
                        }
                        else
                            if (Browser1.Url.ToString() == Properties.Settings.Default.ReinsMainteUrl)
                            {
                                sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 近畿レインズがメンテナンス中のため接続できませんでした。");
                                MessageBox.Show(this, "近畿レインズがメンテナンス中のため接続できませんでした。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                Properties.Settings.Default.Error_Flg = "Err";
                                Properties.Settings.Default.Save();
                                navi_cnt = 999; //終了
                            }
                            else
                            {
                                //ログイン情報を入力
                                HtmlElement el2 = Browser1.Document.GetElementById("riyousyaId");
                                // The ID and password are written into InnerText of the elements
                                // found by id. If either id is missing, el2 is null and the
                                // assignment throws into the catch.
                                el2.InnerText = Properties.Settings.Default.riyousyaId;
                                el2 = Browser1.Document.GetElementById("password");
                                el2.InnerText = Properties.Settings.Default.password;

                                // The state advances before the submit, so the page that comes
                                // back after login is handled by the state 2 branch. The submit
                                // goes to the first form on the page.
                                navi_cnt = 2;
                                //submitによる要素を呼び出し
                                Browser1.Document.Forms[0].InvokeMember("submit");
                            }
                        // Set for all three outcomes of state 1, including the two that end the
                        // run.
                        pBar_Kensaku.Value = 10;

                    }

                    //近畿レインズからログアウトつまり正常終了or各種エラーが発生した場合
                    if (navi_cnt == 999)
                    {
                        // Every error check above sets 999, so this single Close ends the run for
                        // all of them once the page has been fully handled.
                        Close();
                    }

                }
            }
            catch (Exception ex)
            {
                // Failures while logging the exception are caught separately, so the finally block
                // always runs and still reports the original exception.
                try
                {
                    try
                    {
                        // Uses the same nine slots as the normal log call, except that the
                        // exception message takes the place of the status text.
                        string log_html1 = Browser1.DocumentText;
                        string log_title1 = Browser1.Version.ToString();
                        string log_status1 = Browser1.Url.ToString();
                        string log_tag1 = Browser1.DocumentTitle;
                        string log_machine1 = Browser1.DocumentType;
                        string log_user1 = "1";
                        string log_date1 = Browser1.ReadyState.ToString();
                        string log_error1 = ex.Message;
                        string log_seq1 = System.DateTime.Now.ToString();

                        // The result of write_log_db is not acted on here, because the error
                        // outcome is set in the finally block in any case.
                        if (!write_log_db(log_html1, log_title1, log_status1, log_tag1, log_machine1, log_user1, log_date1, log_error1, log_seq1))
                        {
                        }
                    }
                    catch (Exception e2)
                    {
                        // Shows the logging failure itself. After it is dismissed, the finally
                        // block shows the original exception as well.
                        MessageBox.Show(this, e2.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                }
                finally
                {
                    //**************************変換処理でエラーが発生しました。**************************
                    sr1_log.WriteLine(System.DateTime.Now.ToString() + ": 変換処理１エラーが発生しました。（" + ex.Message + "）");
                    // Always runs. It logs and shows the original exception message, persists
                    // "Err", sets state 999 and closes the form, so an exception anywhere in the
                    // handler ends the run.
                    MessageBox.Show(this,"変換処理１エラーが発生しました。（" + ex.Message + "）", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Properties.Settings.Default.Error_Flg = "Err";
                    Properties.Settings.Default.Save();
                    navi_cnt = 999; //終了
                    Close();

                }
            }


        }

    }
}
