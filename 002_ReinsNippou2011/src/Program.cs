/*
 * Runs startup for a Windows Forms tool: a single-instance wait, a .NET Framework 4.5 check,
 * settings migration, choice of the SQL Server Compact database file, an offer to install the
 * runtime, and a database version step. It then opens either the start form or a chain of
 * bulk-mode forms. All steps share Properties.Settings.Default. The bulk forms report back through
 * its Error_Flg value, which Main checks after each form closes. In bulk mode, start_point must
 * run before the forms and end_point on every exit after that. end_point restores the settings
 * start_point overrode, removes its registry values and stops its helper process.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Configuration;
using System.ComponentModel;
using System.Threading;
using System.Data;
using System.Data.SqlServerCe;

namespace ReinsNippou2011
{
    /// <summary>
    /// Holds only static state, so values set by one method are read by later methods that Main
    /// calls. These include the runtime flags from install_check, the settings snapshot from
    /// start_point and the helper process handle.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Handle of the helper process started by open_child_process, which close_child_process
        /// reads at shutdown. It stays null on the paths that open only the start form, because
        /// start_point is not called there.
        /// </summary>
        private static System.Diagnostics.Process p;
        
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the UI thread for its common
        /// dialogs and COM-based controls.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // One outer try covers the whole startup. An exception that no helper handles ends
            // here, and the remaining steps are skipped.
            try
            {
                // Both calls must come before the first window or MessageBox is created.
                // SetCompatibleTextRenderingDefault throws once a window exists.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                bool now_boot_flg = false;
                // Up to five checks with 200 ms between them. A previous instance that is still
                // closing has about 0.8 seconds, four waits before the fifth check, to disappear.
                for (int cnt = 0; cnt < 5; cnt++)
                {
                    // GetProcessesByName includes this process, so a length above 1 means another
                    // process with the same name is running. For example, one older instance gives
                    // a length of 2.
                    if (System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length > 1)
                    {
                        System.Threading.Thread.Sleep(200);
                    }
                    else
                    {
                        now_boot_flg = true;
                        break;
                    }
                }
                // After five failed checks the flag is still false. Startup stops with the
                // already-running message before any settings are touched.
                if (now_boot_flg == false)
                {
                    MessageBox.Show("すでに起動しています。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                // Runs before any settings or database access, so a missing framework ends startup
                // with a clear message instead of a later failure.
                if (!Check_DotNetFramwork45_FromRegistry())
                {
                    MessageBox.Show("Microsoft .NET Framework 4.5 以上が必要です。\r\nマイクロソフトのホームページからダウンロードしてインストールを行って下さい。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                //保存していたユーザ設定が存在するか
                if (ReinsNippou2011.Properties.Settings.Default.IsUpgrated == false)
                {
                    //保存していたユーザ設定を引き継ぐ
                    ReinsNippou2011.Properties.Settings.Default.Upgrade();
                    //ユーザ設定の「更新完了フラグ」をTrueに設定し、以後は引継ぎを行わないようにする
                    ReinsNippou2011.Properties.Settings.Default.IsUpgrated = true;
                }

                //ユーザーフォルダにReinsKensakuＤＢ.sdfが存在するか
                string userFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\AGRIMO.JP\日報データ自動取得システムＤＴ\ReinsKensakuDB.sdf";
                // Decides which database AppData points to. db_upgrade opens its connection from
                // AppData, so this choice must be made before it. A database file in the roaming
                // application data folder wins; otherwise the connection string stored in settings
                // is used.
                if (File.Exists(userFile))
                {
                    // "Data Source=" followed by the full file path is the SQL Server Compact
                    // connection string form. The result is saved at once so it persists.
                    ReinsNippou2011.Properties.Settings.Default.AppData = "Data Source=" + userFile;
                    (ReinsNippou2011.Properties.Settings.Default).Save();
                }
                else
                {
                    // Fallback when no per-user database file exists: AppData takes the packaged
                    // connection string unchanged.
                    ReinsNippou2011.Properties.Settings.Default.AppData = ReinsNippou2011.Properties.Settings.Default.ReinsKensakuDBConnectionString;
                    (ReinsNippou2011.Properties.Settings.Default).Save();
                }

                //ファイルパス取得
                string startPath = Application.StartupPath;

                //SQL Serverの存在の確認
                if (!install_check())
                {
                    // install_check returns false only after it has shown the exception text
                    // itself, so Main simply stops here.
                    return;
                }

                //システムのアーキテクチャ確認　32bitの場合、X64の導入は不要
                if (Environment.Is64BitOperatingSystem == false)
                {
                    // A 32-bit system cannot take the x64 runtime, so its flag is forced true.
                    // Only a missing x86 runtime can then trigger the install prompt.
                    ms_scce_runtime_x64 = true;
                }

                //どちらかがNGの場合は
                if (!ms_scce_runtime_x86 || !ms_scce_runtime_x64)
                {
                    //SQL Server Compact の追加インストール確認
                    if (MessageBox.Show("追加で「SQL Server Compact 3.5 SP2」のインストールが必要です。\n　　自動でインストールする場合は　「はい」\n　　手動でインストールする場合は　「いいえ」\nを選択してください。",
                            "追加インストールの確認", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        // Reached only after the user answers Yes. Answering No skips
                        // installation, and startup continues to db_upgrade with the runtime still
                        // absent. In each msiexec call, /i installs the package and /qb shows only
                        // a basic progress UI. The package is expected next to the executable in
                        // startPath.
                        try
                        {
                            //導入されていない場合は、インストールを行う
                            if (!ms_scce_runtime_x86)
                            {
                                // WaitForExit blocks until the installer ends, so the runtime is
                                // in place before db_upgrade opens a SqlCe connection.
                                System.Diagnostics.Process p = System.Diagnostics.Process.Start("msiexec", "/qb /i \"" + startPath + @"\SSCERuntime_x86-JPN.msi" + "\"");
                                p.WaitForExit();
                            }
                            
                            //64Bitで導入されていない場合は、インストールを行う
                            if (!ms_scce_runtime_x64)
                            {
                                // Same as the x86 step for the x64 package. It starts only after
                                // the x86 installer has exited, so the two installers never run at
                                // the same time.
                                System.Diagnostics.Process p2 = System.Diagnostics.Process.Start("msiexec", "/qb /i \"" + startPath + @"\SSCERuntime_x64-JPN.msi" + "\"");
                                p2.WaitForExit();
                            }
                        }
                        catch
                        {
                            // Any exception from starting or waiting on either installer lands
                            // here and ends startup after the message.
                            MessageBox.Show("追加の「SQL Server Compact 3.5 SP2」のインストールに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }

                //DBのアップデート処理
                if (!db_upgrade())
                {
                    // db_upgrade returns false only when its outer block fails. It has already
                    // shown the exception text, and this second message explains why startup
                    // stops.
                    MessageBox.Show("内部データベースのアップグレード処理に失敗しました。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                //設定値に異常がないか確認し異常があれば初期化する
                if (ReinsNippou2011.Properties.Settings.Default.riyousyaId == "" && ReinsNippou2011.Properties.Settings.Default.password == "")
                {
                    // Reached when both credentials are empty, as on first use or after a reset.
                    // If any of these required entries is empty, the settings are treated as
                    // damaged and reset. Otherwise the start form opens with the settings as they
                    // are.
                    if (ReinsNippou2011.Properties.Settings.Default.naviGate == "" || ReinsNippou2011.Properties.Settings.Default.ReinsJikangaiUrl == "" || ReinsNippou2011.Properties.Settings.Default.ReinsMainteUrl == "" ||
                        ReinsNippou2011.Properties.Settings.Default.IM == "" || ReinsNippou2011.Properties.Settings.Default.NK == "" || ReinsNippou2011.Properties.Settings.Default.TM == "" ||
                        ReinsNippou2011.Properties.Settings.Default.SFM == "" || ReinsNippou2011.Properties.Settings.Default.ZenShitei == "" || ReinsNippou2011.Properties.Settings.Default.nippou_NM0 == "" ||
                        ReinsNippou2011.Properties.Settings.Default.TimerKinou == "" || ReinsNippou2011.Properties.Settings.Default.No_Banchi == "" || ReinsNippou2011.Properties.Settings.Default.No_Header == "" ||
                        ReinsNippou2011.Properties.Settings.Default.Machijikan == "" || ReinsNippou2011.Properties.Settings.Default.setsubi_hankaku == "" || ReinsNippou2011.Properties.Settings.Default.setsubi_no_kaigyou == "")
                    {
                        // Reset returns every setting to its default, which also replaces AppData
                        // and IsUpgrated. Both are set again below. Without restoring IsUpgrated,
                        // the next start would call Upgrade again.
                        ReinsNippou2011.Properties.Settings.Default.Reset();
                        //デフォルト設定から引継ぎのフラグを調整。
                        ReinsNippou2011.Properties.Settings.Default.IsUpgrated = true;

                        //ユーザーフォルダにReinsKensakuＤＢ.sdfが存在するか
                        if (File.Exists(userFile))
                        {
                            // Repeats the database selection from the start of Main, because Reset
                            // has just put AppData back to its default.
                            ReinsNippou2011.Properties.Settings.Default.AppData = "Data Source=" + userFile;
                            (ReinsNippou2011.Properties.Settings.Default).Save();
                        }
                        else
                        {
                            ReinsNippou2011.Properties.Settings.Default.AppData = ReinsNippou2011.Properties.Settings.Default.ReinsKensakuDBConnectionString;
                            (ReinsNippou2011.Properties.Settings.Default).Save();
                        }
                        // The user is told about the reset only after the new values have been
                        // saved.
                        MessageBox.Show("設定値に異常が見つかったため初期化されました。", "設定値エラー", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    // Both credentials empty always lead to the start form here, whether or not a
                    // reset happened, so the user can enter settings there.
                    Application.Run(new Frm_Start());
                }
                //一括CSV取得モードの条件チェック
                else if (ReinsNippou2011.Properties.Settings.Default.naviGate == "" || ReinsNippou2011.Properties.Settings.Default.riyousyaId == "" || ReinsNippou2011.Properties.Settings.Default.password == "" ||
                   ReinsNippou2011.Properties.Settings.Default.csvPath1 == "" || ReinsNippou2011.Properties.Settings.Default.csvPath2 == "" || ReinsNippou2011.Properties.Settings.Default.csvPath3 == "" ||
                   ReinsNippou2011.Properties.Settings.Default.csvPath4 == "" || ReinsNippou2011.Properties.Settings.Default.logPath == "" || ReinsNippou2011.Properties.Settings.Default.csv3_Mode == "")
                {
                    // A missing connection entry, credential, CSV path, log path or csv3 mode
                    // keeps the program out of bulk mode and opens the start form alone.
                    // start_point and end_point are not run on this path, so no settings are
                    // overridden, no registry values are written and no helper process is started.
                    Application.Run(new Frm_Start());
                }
                //通常モード（一括）
                else
                {
                    // A leftover "Err" or "NoData" from an earlier run is cleared first. Each check
                    // after the forms below then reflects only the form that has just run.
                    if (ReinsNippou2011.Properties.Settings.Default.Error_Flg != "")
                    {
                        // Clearing is saved at once, so a stale "Err" or "NoData" cannot survive
                        // into the forms even if the program stops before the next Save.
                        ReinsNippou2011.Properties.Settings.Default.Error_Flg = "";
                        (ReinsNippou2011.Properties.Settings.Default).Save();
                    }

                    // Bulk mode uses a single report-name slot. NM0 gets the bulk-list name, and
                    // NM1 through NM100 are cleared, 101 slots in all. The Save that follows
                    // persists the whole set.
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM0 = "日報一覧（一括）";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM1 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM2 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM3 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM4 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM5 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM6 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM7 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM8 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM9 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM10 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM11 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM12 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM13 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM14 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM15 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM16 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM17 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM18 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM19 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM20 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM21 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM22 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM23 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM24 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM25 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM26 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM27 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM28 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM29 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM30 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM31 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM32 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM33 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM34 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM35 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM36 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM37 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM38 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM39 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM40 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM41 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM42 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM43 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM44 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM45 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM46 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM47 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM48 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM49 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM50 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM51 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM52 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM53 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM54 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM55 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM56 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM57 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM58 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM59 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM60 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM61 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM62 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM63 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM64 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM65 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM66 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM67 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM68 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM69 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM70 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM71 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM72 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM73 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM74 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM75 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM76 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM77 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM78 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM79 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM80 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM81 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM82 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM83 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM84 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM85 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM86 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM87 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM88 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM89 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM90 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM91 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM92 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM93 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM94 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM95 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM96 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM97 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM98 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM99 = "";
                    ReinsNippou2011.Properties.Settings.Default.nippou_NM100 = "";
                    (ReinsNippou2011.Properties.Settings.Default).Save();
                    //開始処理
                    start_point();

                    //共通設定取得処理
                    Application.Run(new Frm_SetteiGet());
                    // Frm_SetteiGet and Frm_Start run as two separate message loops, one after the
                    // other; each Application.Run returns when its form closes. The Err check
                    // below comes only after both, so an error flag left by Frm_SetteiGet still
                    // lets Frm_Start open first.
                    Application.Run(new Frm_Start());

                    //Frm_SetteiGetでエラーならシステムを終了する
                    if (ReinsNippou2011.Properties.Settings.Default.Error_Flg == "Err")
                    {
                        // end_point is called on every exit after start_point. It restores the
                        // nk0/nk1 overrides, removes the browser emulation registry values and
                        // stops the helper process.
                        end_point();
                        return;
                    }

                    //Closeボタンが押されていないことを確認
                    if (!Frm_Start.fclose_status)
                    {
                        // fclose_status is a static flag on Frm_Start, read after its message loop
                        // has ended. When it is false, bulk mode stops here without any message.
                        end_point();
                        return;
                    }

                    //日報取得処理
                    Application.Run(new Frm_NippouGet());

                    //Frm_NippouGetでエラーならシステムを終了する
                    if (ReinsNippou2011.Properties.Settings.Default.Error_Flg == "Err")
                    {
                        // Same pattern after report fetching: an "Err" flag left by Frm_NippouGet
                        // ends the run before conversion or PDF work.
                        end_point();
                        return;
                    }

                    //不要になったオブジェクトを全て解放しておく。
                    System.GC.Collect();

                    // "NoData" skips only the conversion step. The PDF and image step below still
                    // runs if any of its options is ON.
                    if (ReinsNippou2011.Properties.Settings.Default.Error_Flg != "NoData")
                    {
                        //日報変換処理
                        //brirenia対応
                        if (ReinsNippou2011.Properties.Settings.Default.CustumMode == "brirenia")
                        {
                            // CustumMode chooses one of three conversion forms. Only the exact
                            // values "brirenia" and "talvidor" select a variant; any other value,
                            // including empty, runs Frm_Henkan_Ext.
                            Application.Run(new Frm_Henkan_Ext_brirenia());
                        }
                        //変換処理
                        //talvidorCustumMode
                        else if (ReinsNippou2011.Properties.Settings.Default.CustumMode == "talvidor" )
                        {
                            Application.Run(new Frm_Henkan_Ext_talvidor());
                        }
                        else
                        {
                            Application.Run(new Frm_Henkan_Ext());
                        }

                        //Frm_Henkan_Extでエラーならシステムを終了する
                        if (ReinsNippou2011.Properties.Settings.Default.Error_Flg == "Err")
                        {
                            // Only "Err" stops the run here. Any other flag value lets the PDF
                            // step below be considered.
                            end_point();
                            return;
                        }
                    }

                    //PDF処理
                    if (ReinsNippou2011.Properties.Settings.Default.Chk_BuGaiyousyo == "ON" ||
                        ReinsNippou2011.Properties.Settings.Default.Chk_Zumen == "ON" ||
                        ReinsNippou2011.Properties.Settings.Default.Chk_Gazou == "ON")
                    {
                        // If any one of the three options is "ON", the PDF and image form runs
                        // once. The comparison is exact, so any value other than "ON" counts as
                        // off.
                        Application.Run(new Frm_PDF_Syori());

                        //Frm_PDF_Syoriでエラーならシステムを終了する
                        if (ReinsNippou2011.Properties.Settings.Default.Error_Flg == "Err")
                        {
                            // An error in the PDF and image step also skips the CSV cleanup below.
                            end_point();
                            return;
                        }
                    }

                    //次回起動に備えてファイルを削除
                    if (ReinsNippou2011.Properties.Settings.Default.NO_CSV1CSV2 == "ON")
                    {
                        //CSVファイルを削除する
                        File.Delete(ReinsNippou2011.Properties.Settings.Default.csvPath1);
                        // The CSV files are removed only after every earlier step passed.
                        // File.Delete does nothing for a missing file but throws for an empty
                        // path; the bulk-mode check has already required csvPath1, csvPath2 and
                        // csvPath4 to be nonempty. Under the nk0/nk1 profiles both NO_CSV flags
                        // are "OFF", so nothing is deleted.
                        File.Delete(ReinsNippou2011.Properties.Settings.Default.csvPath2);
                    }
                    //次回起動に備えてファイルを削除
                    if (ReinsNippou2011.Properties.Settings.Default.NO_CSV4 == "ON")
                    {
                        //CSVファイルを削除する
                        File.Delete(ReinsNippou2011.Properties.Settings.Default.csvPath4);
                    }

                    // Normal end of bulk mode. It is reached only when no step set "Err" and
                    // fclose_status was true.
                    end_point();
                }
            }

            catch (Exception ex)
            {
                // Every failure that reaches this catch first shows its own exception text.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);

                // Compares against the exact message text for a configuration-system
                // initialization failure. The branch fires only when the exception message is this
                // Japanese text.
                if (ex.Message == "構成システムを初期化できませんでした。")
                {
                    MessageBox.Show("何らかの原因で設定ファイルが壊れたようです。\r\nシステムは一旦終了します。\r\n\r\n次回システム起動時に設定ファイルが初期化されますので\r\n設定に問題がないか確認をお願いいたします。\r\n問題がある場合は、正しく再設定をお願いいたします。", "警告", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // PerUserRoamingAndLocal gives the per-user local user.config path, the file
                    // that holds the saved settings.
                    Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
                    if(File.Exists(config.FilePath))
                    {
                        // File.Move fails when the target already exists, so an earlier backup is
                        // deleted first.
                        if(File.Exists(config.FilePath + ".old"))
                        {
                            File.Delete(config.FilePath + ".old");
                        }
                        // Renaming moves the unreadable settings file aside, so the next start no
                        // longer tries to load it.
                        File.Move(config.FilePath, config.FilePath + ".old");
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot fields that start_point fills from the current settings and end_point writes
        /// back. The write-back happens only when the argument is nk0 or nk1; for other arguments
        /// these values are recorded but never applied.
        /// </summary>
        private static string s_Argument = "";
        private static string s_logPath = "";
        private static string s_csvPath1 = "";
        private static string s_csvPath2 = "";
        private static string s_csvPath3 = "";
        private static string s_csvPath4 = "";
        private static string s_TimerKinou = "";
        private static string s_setsubi_hankaku = "";
        private static string s_setsubi_no_kaigyou = "";
        private static string s_no_csv1csv2 = "";
        private static string s_no_csv4 = "";
        private static string s_chk_bu_gaiyousyo = "";
        private static string s_txt_bu_gaiyousyo_path = "";
        private static string s_btn_kaiin_kbn = "";
        private static string s_btn_syozaichi_kbn = "";
        private static string s_chk_zumen = "";
        private static string s_txt_zumen_path = "";
        private static string s_btn_pdf_syori = "";
        private static string s_chk_gazou = "";
        private static string s_txt_gazou_path = "";
        
        /// <summary>
        /// Prepares a bulk run in a fixed order. It records the first command-line argument,
        /// snapshots the settings it may override, applies the nk0/nk1 profile, registers the
        /// browser emulation mode and starts the helper process. Errors are shown and swallowed, so
        /// Main continues with the forms either way.
        /// </summary>
        private static void start_point()
        {
            try
            {
                //起動時の引数を取得
                string[] arg = System.Environment.GetCommandLineArgs();
                // GetCommandLineArgs puts the executable path at index 0, so the first real
                // argument is at index 1. For example, "app.exe nk1" gives s_Argument "nk1". Any
                // further arguments are ignored.
                if (arg.Length > 1)
                {
                    s_Argument = arg[1];
                }
                else
                {
                    s_Argument = "";
                }

                //変更前の設定を残しておく。
                s_logPath = ReinsNippou2011.Properties.Settings.Default.logPath;
                // The snapshot is taken before the switch below, so end_point gets the user's own
                // values back, not the profile.
                s_csvPath1 = ReinsNippou2011.Properties.Settings.Default.csvPath1;
                s_csvPath2 = ReinsNippou2011.Properties.Settings.Default.csvPath2;
                s_csvPath3 = ReinsNippou2011.Properties.Settings.Default.csvPath3;
                s_csvPath4 = ReinsNippou2011.Properties.Settings.Default.csvPath4;
                s_TimerKinou = ReinsNippou2011.Properties.Settings.Default.TimerKinou;
                s_setsubi_hankaku = ReinsNippou2011.Properties.Settings.Default.setsubi_hankaku;
                s_setsubi_no_kaigyou = ReinsNippou2011.Properties.Settings.Default.setsubi_no_kaigyou;
                s_no_csv1csv2 = ReinsNippou2011.Properties.Settings.Default.NO_CSV1CSV2;
                s_no_csv4 = ReinsNippou2011.Properties.Settings.Default.NO_CSV4;

                s_chk_bu_gaiyousyo = ReinsNippou2011.Properties.Settings.Default.Chk_BuGaiyousyo;
                s_txt_bu_gaiyousyo_path = ReinsNippou2011.Properties.Settings.Default.Txt_BuGaiyousyo_Path;
                s_btn_kaiin_kbn = ReinsNippou2011.Properties.Settings.Default.Btn_KaiinKbn;

                s_btn_syozaichi_kbn = ReinsNippou2011.Properties.Settings.Default.Btn_SyozaichiKbn;

                s_chk_zumen = ReinsNippou2011.Properties.Settings.Default.Chk_Zumen;
                s_txt_zumen_path = ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path;
                s_btn_pdf_syori = ReinsNippou2011.Properties.Settings.Default.Btn_PDF_Syori;

                s_chk_gazou = ReinsNippou2011.Properties.Settings.Default.Chk_Gazou;
                s_txt_gazou_path = ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path;

                //ドキュメントフォルダを取得
                string strMyDocument = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                // strFilePass ends with a backslash, so the file names below are appended directly
                // to the Documents subfolder path.
                string strFilePass = strMyDocument + @"\日報検索データベース\";

                //日報取込処理（日報取込のある運用の場合）
                switch (s_Argument)
                {
                    // nk0 and nk1 write the same fixed profile under the Documents folder and
                    // differ only in TimerKinou: OFF here, ON for nk1. Each case saves at once, so
                    // the profile is on disk while the forms run. Any other argument matches no
                    // case and leaves the user's settings in place.
                    case "nk0":
                        ReinsNippou2011.Properties.Settings.Default.logPath = strFilePass + "日報システムログ.log";
                        ReinsNippou2011.Properties.Settings.Default.csvPath1 = strFilePass + "CSV1_日報.csv";
                        ReinsNippou2011.Properties.Settings.Default.csvPath2 = strFilePass + "CSV2_日報.csv";
                        ReinsNippou2011.Properties.Settings.Default.csvPath3 = strFilePass + "CSV3_日報.csv";
                        ReinsNippou2011.Properties.Settings.Default.csvPath4 = strFilePass + "CSV4_日報.csv";

                        //タイマー機能：OFF
                        ReinsNippou2011.Properties.Settings.Default.TimerKinou = "OFF";

                        //設備委託を半角変換：ON
                        ReinsNippou2011.Properties.Settings.Default.setsubi_hankaku = "ON";

                        //設備委託の空行の削除：ON
                        ReinsNippou2011.Properties.Settings.Default.setsubi_no_kaigyou = "ON";

                        // Both CSV delete flags are OFF in this profile, so Main's final cleanup
                        // keeps the CSV files.
                        ReinsNippou2011.Properties.Settings.Default.NO_CSV1CSV2 = "OFF";

                        ReinsNippou2011.Properties.Settings.Default.NO_CSV4 = "OFF";
                        
                        //物件概要書保存機能：OFF
                        ReinsNippou2011.Properties.Settings.Default.Chk_BuGaiyousyo = "OFF";

                        //物件概要書保存機能保存先フォルダ：未指定
                        ReinsNippou2011.Properties.Settings.Default.Txt_BuGaiyousyo_Path = "";

                        //会員区分選択ラジオボタン：REINS
                        ReinsNippou2011.Properties.Settings.Default.Btn_KaiinKbn = "1";

                        //所在地入力方式選択ラジオボタン：区分値
                        ReinsNippou2011.Properties.Settings.Default.Btn_SyozaichiKbn = "1";
                        
                        //図面保存機能：ON
                        ReinsNippou2011.Properties.Settings.Default.Chk_Zumen = "ON";

                        //図面保存機能保存先フォルダ：特定フォルダ
                        ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path = strFilePass + @"dx_cache\日報データ\図面_日報.pdf";
                        //PDF処理方法：随時処理
                        ReinsNippou2011.Properties.Settings.Default.Btn_PDF_Syori = "3";
                        
                        //物件画像保存機能：ON
                        ReinsNippou2011.Properties.Settings.Default.Chk_Gazou = "ON";

                        //物件画像保存機能保存先フォルダ：特定フォルダ
                        ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path = strFilePass + @"dx_cache\日報データ\物件画像_日報.jpg";

                        (ReinsNippou2011.Properties.Settings.Default).Save();
                        // The profile has been saved. The folder checks below then run on these
                        // fixed paths.
                        break;

                    // Same profile as nk0 except that TimerKinou is ON.
                    case "nk1":
                        ReinsNippou2011.Properties.Settings.Default.logPath = strFilePass + "日報システムログ.log";
                        ReinsNippou2011.Properties.Settings.Default.csvPath1 = strFilePass + "CSV1_日報.csv";
                        ReinsNippou2011.Properties.Settings.Default.csvPath2 = strFilePass + "CSV2_日報.csv";
                        ReinsNippou2011.Properties.Settings.Default.csvPath3 = strFilePass + "CSV3_日報.csv";
                        ReinsNippou2011.Properties.Settings.Default.csvPath4 = strFilePass + "CSV4_日報.csv";

                        //タイマー機能：ON
                        ReinsNippou2011.Properties.Settings.Default.TimerKinou = "ON";

                        //設備委託を半角変換：ON
                        ReinsNippou2011.Properties.Settings.Default.setsubi_hankaku = "ON";

                        //設備委託の空行の削除：ON
                        ReinsNippou2011.Properties.Settings.Default.setsubi_no_kaigyou = "ON";

                        ReinsNippou2011.Properties.Settings.Default.NO_CSV1CSV2 = "OFF";

                        ReinsNippou2011.Properties.Settings.Default.NO_CSV4 = "OFF";

                        //物件概要書保存機能：OFF
                        ReinsNippou2011.Properties.Settings.Default.Chk_BuGaiyousyo = "OFF";

                        //物件概要書保存機能保存先フォルダ：未指定
                        ReinsNippou2011.Properties.Settings.Default.Txt_BuGaiyousyo_Path = "";

                        //会員区分選択ラジオボタン：REINS
                        ReinsNippou2011.Properties.Settings.Default.Btn_KaiinKbn = "1";

                        //所在地入力方式選択ラジオボタン：区分値
                        ReinsNippou2011.Properties.Settings.Default.Btn_SyozaichiKbn = "1";

                        //図面保存機能：ON
                        ReinsNippou2011.Properties.Settings.Default.Chk_Zumen = "ON";

                        //図面保存機能保存先フォルダ：特定フォルダ
                        ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path = strFilePass + @"dx_cache\日報データ\図面_日報.pdf";
                        //PDF処理方法：随時処理
                        ReinsNippou2011.Properties.Settings.Default.Btn_PDF_Syori = "3";

                        //物件画像保存機能：ON
                        ReinsNippou2011.Properties.Settings.Default.Chk_Gazou = "ON";

                        //物件画像保存機能保存先フォルダ：特定フォルダ
                        ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path = strFilePass + @"dx_cache\日報データ\物件画像_日報.jpg";

                        (ReinsNippou2011.Properties.Settings.Default).Save();
                        // Any change to one of the two profiles leaves the other unchanged; they
                        // are separate copies.
                        break;

                }

                // Runs after the profile is applied, so it checks the fixed profile paths. For
                // other arguments, the user's own paths are not checked here.
                if (s_Argument == "nk0" || s_Argument == "nk1")
                {
                    //図面保存先フォルダが消えていれば保存先のパスはクリア
                    if (!String.IsNullOrEmpty(ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path))
                    {
                        // GetDirectoryName strips the file name: a path ending in
                        // dx_cache\日報データ\図面_日報.pdf is checked as its dx_cache\日報データ folder. If
                        // that folder is missing, drawing saving is turned off and the path
                        // cleared for this run. The folder is not created.
                        if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path)))
                        {
                            ReinsNippou2011.Properties.Settings.Default.Chk_Zumen = "OFF";
                            ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path = "";
                            (ReinsNippou2011.Properties.Settings.Default).Save();
                        }
                    }

                    //物件画像保存先フォルダが消えていれば保存先のパスはクリア
                    if (!String.IsNullOrEmpty(ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path))
                    {
                        // Same folder check for the image path. A missing folder turns Chk_Gazou
                        // off and clears the path; end_point later restores the user's original
                        // values.
                        if (!System.IO.Directory.Exists(System.IO.Path.GetDirectoryName(ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path)))
                        {
                            ReinsNippou2011.Properties.Settings.Default.Chk_Gazou = "OFF";
                            ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path = "";
                            (ReinsNippou2011.Properties.Settings.Default).Save();
                        }
                    }
                }


                //--------------------------------------------------------
                // set WebBrowserLatestVersion, IE11
                setRegistry_for_WebBrowser_LatestVersion();
                //　初回起動のみ日付をセットする。
                if (String.IsNullOrEmpty(ReinsNippou2011.Properties.Settings.Default.DXS_Date))
                {
                    // Set only when empty, using the current culture's short date format. This
                    // method does not call Save after setting it.
                    ReinsNippou2011.Properties.Settings.Default.DXS_Date = DateTime.Now.ToShortDateString();
                }

                // ダウンロードしたファイルの保存先場所を指定するために、
                // seriSaveDialog を tasukill するのを防ぐために、ダミーを実行しておく。
                if (!open_child_process())
                {
                    // A failed start is reported but not fatal. Main goes on with the forms, and
                    // close_child_process later deals with whatever p holds.
                    MessageBox.Show("子プロセスの起動処理に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                //--------------------------------------------------------
            }
            catch (Exception ex)
            {
                // An exception in any step above skips the rest of start_point. For example, a
                // failure while saving the profile skips the registry and helper-process setup,
                // but Main still runs the forms.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            } 
        }
        /// <summary>
        /// Undoes start_point. For nk0/nk1 it restores the snapshot and saves it, then removes the
        /// browser emulation values and stops the helper process. Main calls it on each exit from
        /// bulk mode after start_point.
        /// </summary>
        private static void end_point()
        {
            try
            {
                //日報取込処理（日報取込のある運用の場合）
                if (s_Argument == "nk0" || s_Argument == "nk1")
                {
                    //変更前の設定に戻す。
                    ReinsNippou2011.Properties.Settings.Default.logPath = s_logPath;
                    // This is a field-for-field mirror of the snapshot in start_point. A setting
                    // overridden there but not listed here keeps its profile value after the run.
                    ReinsNippou2011.Properties.Settings.Default.csvPath1 = s_csvPath1;
                    ReinsNippou2011.Properties.Settings.Default.csvPath2 = s_csvPath2;
                    ReinsNippou2011.Properties.Settings.Default.csvPath3 = s_csvPath3;
                    ReinsNippou2011.Properties.Settings.Default.csvPath4 = s_csvPath4;
                    ReinsNippou2011.Properties.Settings.Default.TimerKinou = s_TimerKinou;
                    ReinsNippou2011.Properties.Settings.Default.setsubi_hankaku = s_setsubi_hankaku;
                    ReinsNippou2011.Properties.Settings.Default.setsubi_no_kaigyou = s_setsubi_no_kaigyou;
                    ReinsNippou2011.Properties.Settings.Default.NO_CSV1CSV2 = s_no_csv1csv2;
                    ReinsNippou2011.Properties.Settings.Default.NO_CSV4 = s_no_csv4;

                    ReinsNippou2011.Properties.Settings.Default.Chk_BuGaiyousyo = s_chk_bu_gaiyousyo;
                    ReinsNippou2011.Properties.Settings.Default.Txt_BuGaiyousyo_Path = s_txt_bu_gaiyousyo_path;
                    ReinsNippou2011.Properties.Settings.Default.Btn_KaiinKbn = s_btn_kaiin_kbn;

                    ReinsNippou2011.Properties.Settings.Default.Btn_SyozaichiKbn = s_btn_syozaichi_kbn;

                    ReinsNippou2011.Properties.Settings.Default.Chk_Zumen = s_chk_zumen;
                    ReinsNippou2011.Properties.Settings.Default.Txt_Zumen_Path = s_txt_zumen_path;
                    ReinsNippou2011.Properties.Settings.Default.Btn_PDF_Syori = s_btn_pdf_syori;

                    ReinsNippou2011.Properties.Settings.Default.Chk_Gazou = s_chk_gazou;
                    ReinsNippou2011.Properties.Settings.Default.Txt_Gazou_Path = s_txt_gazou_path;

                    (ReinsNippou2011.Properties.Settings.Default).Save();

                }
                //------------------------------------------------------------------
                // 子プロセスを終了させる
                resetRegistry_for_WebBrowser_LatestVersion();
                // Registry cleanup runs first and has its own catch, so a failure there still lets
                // the helper process be closed.
                if (!close_child_process())
                {
                    MessageBox.Show("子プロセスの終了処理に失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                //------------------------------------------------------------------
            }
            catch(Exception ex)
            {
                // Shown only for exceptions outside the two helper calls, which report their own
                // failures.
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Only ever set to true: by install_check when a matching uninstall entry is found, or by
        /// Main for x64 on a 32-bit system. Main reads both flags to decide whether to offer
        /// installation.
        /// </summary>
        private static bool ms_scce_runtime_x86 = false;
        private static bool ms_scce_runtime_x64 = false; 

        /// <summary>
        /// Scans the uninstall entries in the registry for the two SQL Server Compact runtimes and
        /// records what it finds in the two flags. It returns true whenever the scan completes,
        /// whatever it finds. It returns false only after an exception, once the message has been
        /// shown.
        /// </summary>
        private static bool install_check()
        {
            //リソースをレジストリより取得
            try
            {
                // On a 64-bit OS the 64-bit registry view is opened explicitly, so the first scan
                // sees the native Uninstall key whether this process runs as 32- or 64-bit. The
                // Wow6432Node key scanned next lists entries from 32-bit installers.
                if (Environment.Is64BitOperatingSystem)
                {
                    using (Microsoft.Win32.RegistryKey regkey64_1 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
                    {
                        string subkeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                        using (Microsoft.Win32.RegistryKey subkey = regkey64_1.OpenSubKey(subkeyName, false))
                        {
                            // OpenSubKey returns null for a missing key, and the scan of that list
                            // is then skipped.
                            if (subkey != null)
                            {
                                foreach (string appkeyName in subkey.GetSubKeyNames())
                                {
                                    string displayName = null;
                                    using (Microsoft.Win32.RegistryKey appkey = regkey64_1.OpenSubKey(subkeyName + @"\" + appkeyName, false))
                                    {
                                        // An entry without DisplayName falls back to its subkey
                                        // name, so is_ignored_app can still filter it.
                                        if (appkey.GetValue("DisplayName") != null)
                                            displayName = appkey.GetValue("DisplayName").ToString();
                                        else
                                            displayName = appkeyName;
                                    }
                                    if (!is_ignored_app(appkeyName, displayName))
                                    {
                                        // Names must match exactly, including the language suffix.
                                        // The "SP2 JPN" entry sets the x86 flag; the "SP2 x64 JPN"
                                        // entry sets the x64 flag.
                                        switch (displayName)
                                        {
                                            case "Microsoft SQL Server Compact 3.5 SP2 JPN":
                                                ms_scce_runtime_x86 = true;
                                                break;
                                            case "Microsoft SQL Server Compact 3.5 SP2 x64 JPN":
                                                ms_scce_runtime_x64 = true;
                                                break;
                                        }
                                    }
                                }
                            }
                        }

                        // The same scan over the 32-bit uninstall list. Either list can set either
                        // flag.
                        string subkeyName2 = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall";
                        using (Microsoft.Win32.RegistryKey subkey2 = regkey64_1.OpenSubKey(subkeyName2, false))
                        {
                            if (subkey2 != null)
                            {
                                foreach (string appkeyName2 in subkey2.GetSubKeyNames())
                                {
                                    string displayName = null;
                                    using (Microsoft.Win32.RegistryKey appkey2 = regkey64_1.OpenSubKey(subkeyName2 + @"\" + appkeyName2, false))
                                    {
                                        if (appkey2.GetValue("DisplayName") != null)
                                            displayName = appkey2.GetValue("DisplayName").ToString();
                                        else
                                            displayName = appkeyName2;
                                    }
                                    if (!is_ignored_app(appkeyName2, displayName))
                                    {
                                        switch (displayName)
                                        {
                                            case "Microsoft SQL Server Compact 3.5 SP2 JPN":
                                                ms_scce_runtime_x86 = true;
                                                break;
                                            case "Microsoft SQL Server Compact 3.5 SP2 x64 JPN":
                                                ms_scce_runtime_x64 = true;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // X86
                    using (Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine)
                    {
                        // On 32-bit Windows there is a single Uninstall key, read through the
                        // default registry view.
                        string subkeyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                        using (Microsoft.Win32.RegistryKey subkey = regkey.OpenSubKey(subkeyName, false))
                        {
                            if (subkey != null)
                            {
                                foreach (string appkeyName in subkey.GetSubKeyNames())
                                {
                                    string displayName = null;
                                    using (Microsoft.Win32.RegistryKey appkey = regkey.OpenSubKey(subkeyName + @"\" + appkeyName, false))
                                    {
                                        if (appkey.GetValue("DisplayName") != null)
                                            displayName = appkey.GetValue("DisplayName").ToString();
                                        else
                                            displayName = appkeyName;
                                    }
                                    if (!is_ignored_app(appkeyName, displayName))
                                    {
                                        switch (displayName)
                                        {
                                            case "Microsoft SQL Server Compact 3.5 SP2 JPN":
                                                ms_scce_runtime_x86 = true;
                                                break;
                                            case "Microsoft SQL Server Compact 3.5 SP2 x64 JPN":
                                                ms_scce_runtime_x64 = true;
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // True only says the scan finished; the results are in the two flags.
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // false makes Main stop startup right after this message.
                return false;
            }
        }

        /// <summary>
        /// Filters uninstall subkeys before the name match. Subkeys whose names start with "KB" are
        /// skipped, as are entries whose name is wrapped in braces. For example, a subkey named
        /// "{…}" with no DisplayName gets that name through the fallback and is skipped.
        /// </summary>
        private static bool is_ignored_app(string subKey, string appName)
        {
            if (subKey.StartsWith("KB"))
                return true;
            if (appName.StartsWith("{") && appName.EndsWith("}"))
                return true;

            return false;
        }

        private static bool db_upgrade()
        {
            // The connection uses the AppData value chosen in Main. Open runs before the try, so
            // an exception from Open is not turned into false here; it reaches Main's outer catch
            // and ends startup.
            SqlCeConnection cnn = new SqlCeConnection(ReinsNippou2011.Properties.Settings.Default.AppData);
            cnn.Open();
            bool bolRet = false;
            try
            {
                //DBのアップデート処理
                string strSql = "SELECT VERSION FROM M_DB_VER WHERE ID = '01'";

                // The version query fills a DataSet. Its single table holds zero or one rows for
                // ID '01'.
                DataSet ds = new DataSet();
                using (SqlCeDataAdapter adapter = new SqlCeDataAdapter(strSql, cnn))
                {
                    adapter.Fill(ds);
                    adapter.Dispose();
                }

                // With no row for ID '01', no transaction is started and the method still returns
                // true.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    // VERSION is read as text and compared by exact string, e.g. "2.4".
                    string strVersion = ds.Tables[0].Rows[0]["VERSION"].ToString();
                    // The command is bound to the transaction, so statements run through cmd are
                    // committed or rolled back together.
                    SqlCeTransaction SqlTran = cnn.BeginTransaction();
                    SqlCeCommand cmd = cnn.CreateCommand();
                    cmd.Transaction = SqlTran;

                    try
                    {
                        switch (strVersion)
                        {
                            case "2.3":

                                break;

                            case "2.4":

                                break;
                        }
                        switch (strVersion)
                        {
                            case "2.3":

                                break;

                            case "2.4":

                                break;
                        }
                        switch (strVersion)
                        {
                            case "2.3":

                                break;

                            case "2.4":
                                break;
                        }

                        // Commit ends the transaction begun above; Rollback is the only other way
                        // out.
                        SqlTran.Commit();
                    }
                    catch (Exception ex)
                    {
                        // This path rolls back and shows the message only. bolRet is still set to
                        // true below, so Main continues startup after a failure in this inner
                        // block.
                        SqlTran.Rollback();
                        MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                // true means the version query ran without an exception.
                bolRet = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Close and Dispose run on success and failure alike, so the database file is not
                // held open during the forms.
                if (cnn != null)
                {
                    cnn.Close();
                    cnn.Dispose();
                }
            }
            return bolRet;
        }

        /// <summary>
        /// Writes the FEATURE_BROWSER_EMULATION value that selects the browser document mode for a
        /// WebBrowser control in a process with the given executable name.
        /// resetRegistry_for_WebBrowser_LatestVersion removes the same values at the end. Values
        /// are written as DWORDs under the current user's hive.
        /// </summary>
        private static void setRegistry_for_WebBrowser_LatestVersion()
        {
            try
            {
                //現在実行中のアプリケーション名を取得する。
                string exeName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);

                //IEのバージョンを取得する。（7.0.xxx ～ 11.x.xx）
                string ieVer = getInternetExplorerVersion();

                //文字列で判定では厳しい。
                int point;

                //IE7
                if (ieVer.StartsWith("7.0."))
                    point = 7000;
                //IE8
                else if (ieVer.StartsWith("8.0."))
                    point = 8888;
                //IE9
                else if (ieVer.StartsWith("9.0."))
                    point = 9999;
                //IE10
                else if (ieVer.StartsWith("9.10.") || ieVer.StartsWith("10."))
                    point = 10001;
                //IE11
                else if (ieVer.StartsWith("9.11.") || ieVer.StartsWith("11."))
                    point = 11001;
                else
                    point = 7000;

                //デスクトップ版IE11プログラム制御モードの対応
                Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
                // point holds the emulation value for the detected version. For example,
                // "11.0.9600.1" or "9.11.9600.1" gives 11001, "8.0.6001" gives 8888, and an
                // unknown string gives 7000. A null version from getInternetExplorerVersion makes
                // StartsWith throw, which lands in the catch below. CreateSubKey opens the key,
                // creating it if absent.
                Microsoft.Win32.RegistryKey explorerKey = currentUser.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");

                //値を設定
                //lim.exeを開発環境から起動する場合、拡張子は lim.exeではなく lim.vshost.exeになる
                explorerKey.SetValue(exeName + ".vshost.exe", point);
                explorerKey.SetValue(exeName + ".exe", point);

                // レジストリを閉じる
                explorerKey.Close(); 

                // On 64-bit Windows the same two values are also written under the Wow6432Node
                // branch of the current user's hive.
                if (Environment.Is64BitOperatingSystem)
                {
                    Microsoft.Win32.RegistryKey explorerKey64 = currentUser.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");

                    //値を設定
                    //lim.exeを開発環境から起動する場合、拡張子は lim.exeではなく lim.vshost.exeになる
                    explorerKey64.SetValue(exeName + ".vshost.exe", point);
                    explorerKey64.SetValue(exeName + ".exe", point);

                    // レジストリを閉じる
                    explorerKey64.Close();
                }
            }
            catch
            {
                // Any failure shows this one message. Later writes are skipped, but startup
                // continues.
                MessageBox.Show("レジストリへの書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 起動時に設定したレジストリの値を削除する
        /// </summary>
        private static void resetRegistry_for_WebBrowser_LatestVersion()
        {
            // Must remove exactly the names written at startup: the executable name with .exe and
            // with .vshost.exe.
            try
            {
                //現在実行中のアプリケーション名を取得する。
                string exeName = System.IO.Path.GetFileNameWithoutExtension(Application.ExecutablePath);

                //デスクトップ版IE11プログラム制御モードの対応
                Microsoft.Win32.RegistryKey currentUser = Microsoft.Win32.Registry.CurrentUser;
                // CreateSubKey returns the key opened for writing, which DeleteValue needs.
                Microsoft.Win32.RegistryKey explorerKey = currentUser.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");

                //値を削除
                //lim.exeを開発環境から起動する場合、拡張子は lim.exeではなく lim.vshost.exeになる
                explorerKey.DeleteValue(exeName + ".vshost.exe");
                // DeleteValue with a name only throws when the value does not exist. If the first
                // name is missing, the catch runs and the remaining names, including the
                // Wow6432Node ones, stay in the registry.
                explorerKey.DeleteValue(exeName + ".exe");

                // レジストリを閉じる
                explorerKey.Close(); 

                if (Environment.Is64BitOperatingSystem)
                {
                    Microsoft.Win32.RegistryKey explorerKey64 = currentUser.CreateSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION");

                    //値を削除
                    //lim.exeを開発環境から起動する場合、拡張子は lim.exeではなく lim.vshost.exeになる
                    explorerKey64.DeleteValue(exeName + ".vshost.exe");
                    explorerKey64.DeleteValue(exeName + ".exe");

                    // レジストリを閉じる
                    explorerKey64.Close();
                }
            }
            catch
            {
                MessageBox.Show("レジストリへの書き込みに失敗しました。", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns svcVersion if present, otherwise Version, or null when the Internet Explorer key
        /// itself is missing. Callers must handle null.
        /// </summary>
        private static string getInternetExplorerVersion()
        {
            //"svcVersion"は上位バージョンを返すが、存在しない場合は"Version"を使用する
            string key = @"SOFTWARE\Microsoft\Internet Explorer";
            string valueName1 = "svcVersion";
            string valueName2 = "Version";

            try
            {
                // OpenSubKey returns null for a missing key. The GetValue call on the next line
                // then throws NullReferenceException, which the catch below handles.
                Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key);
                string version = (string)regkey.GetValue(valueName1);
                if (version == null)
                    version = (string)regkey.GetValue(valueName2);
                regkey.Close();
                return version;
            }
            catch (NullReferenceException)
            {
                try
                {
                    // Reached when the key could not be read. It is opened again for Version only,
                    // and a second null ends in the inner catch, which returns null.
                    Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(key);
                    string version = (string)regkey.GetValue(valueName2);
                    regkey.Close();
                    return version;
                }
                catch (NullReferenceException)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Starts the FileSaveDialog_Cancel.exe helper and keeps its handle in p for
        /// close_child_process. It returns false only after an exception, once the message has been
        /// shown.
        /// </summary>
        private static bool open_child_process()
        {
            try
            {
                // p is assigned before Start, so even a failed start leaves a non-null p for
                // close_child_process to see.
                p = new System.Diagnostics.Process();
                p.StartInfo.FileName = "FileSaveDialog_Cancel.exe";
                p.StartInfo.Arguments = "";
                p.StartInfo.CreateNoWindow = true;
                // UseShellExecute must be false for RedirectStandardInput to work, and
                // CreateNoWindow hides any console window.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.Start();
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Stops the helper process. It returns true when there is nothing to stop. Otherwise it
        /// asks the process to close, waits up to 1000 ms, and kills it if it is still running. It
        /// returns false only after an exception.
        /// </summary>
        private static bool close_child_process()
        {
            try
            {
                if (p == null)
                {
                    return true;
                }
                // If p was created but never started, HasExited throws. The catch then returns
                // false, and end_point shows its message.
                if (p.HasExited)
                {
                    return true;
                }
                // CloseMainWindow only asks a process that has a main window to close. Without
                // one, the wait below times out after one second and Kill ends the process.
                p.CloseMainWindow();
                p.WaitForExit(1000);
                if (!p.HasExited)
                {
                    p.Kill();
                }
                return true;
            
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }


        /// <summary>
        ///
        /// .NET Framework 4.5の存在確認
        ///
        /// 参照:
        ///   32BIT PCで .NET Framework 4.5 がインストールされているのをレジストリから判定
        ///   http://www.atmarkit.co.jp/ait/articles/1109/26/news094.html
        ///   最上位レジストリキーのAPIについて (MSDN)
        ///   http://msdn.microsoft.com/ja-jp/library/microsoft.win32.registrykey.aspx
        /// </summary>
        /// <returns>二つの結果があります
        /// True:  .NET Framework 4.5 以上がインストールされています
        /// False: .NET Framework 4.5 以上はインストールされていません</returns>
        private static Boolean Check_DotNetFramwork45_FromRegistry()
        {
            // 「Microsoft.Win32.Registry.LocalMachine.OpenSubKey」は使わず「OpenBaseKey」で32bitビューを開く。
            // .NET Framework 4.5 以上がインストールされていれば "Release" の値が存在する。

            using (Microsoft.Win32.RegistryKey regkey32 = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full\"))
            {
                // OpenSubKey returns null when v4\Full is missing, and a using statement accepts a
                // null resource. The Release value separates 4.5 and later from 4.0, which has the
                // key but no Release value.
                if (regkey32 != null && regkey32.GetValue("Release") != null)
                {
                    return true;
                }
                return false;
            }
        }

    }
}
