/*
 * Converts one CSV2 file into a CSV3 file, reading and writing both in Shift_JIS. The CSV2 file is
 * read as a name row followed by pairs of rows, one of item names and one of values, one pair per
 * property. Every item name is collected in the order it first appears. The column order is built
 * from sentou, then 提供日 in some modes, then the remaining names. gyou then writes one quoted,
 * fixed-width row for each property. The outcome goes to the log file, and any failure shows a
 * message box and sets Error_Flg to "Err" in the saved settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace ReinsNippou2011
{
    /// <summary>
    /// CSV2（物件詳細）を CSV3 に変換する、3 つの変換フォーム（Frm_Henkan_Ext、_brirenia、_talvidor）に
    /// 共通の処理。フォームごとに違うのは、先頭に並べる項目と列数だけ。
    /// </summary>
    internal static class Henkan_CSV3
    {
        /// <summary>
        /// in_csvPath の CSV2 を読み、out_csvPath に CSV3 を書いて、結果を logPath に追記する。
        /// CSV3 の列は sentou の項目（拡張型モード、リアルモードV2、＠モードV2 では 2 番目に「提供日」が入る）、
        /// 続いて CSV2 のそのほかの項目で、cols 列に揃える（Frm_PDF_Syori.CsvReader は図面PDFと物件画像の
        /// 2 列を足した列数で読む）。値は change_format を通す。
        /// 失敗したときは Error_Flg を "Err" にする。
        /// </summary>
        internal static void henkan(Form form, string in_csvPath, string out_csvPath, string logPath, string[] sentou, int cols, Func<string, string> change_format)
        {
            Encoding sjis = Encoding.GetEncoding("Shift_JIS");
            StreamWriter sr1_log;
            try
            {
                // The log is opened for appending. If it cannot be opened, nothing is converted
                // and nothing is logged, because there is nowhere to write.
                sr1_log = new StreamWriter(logPath, true, sjis);
            }
            catch (Exception ex)
            {
                MessageBox.Show(form, ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
                MessageBox.Show(form, "ログファイルの出力先パス名を確認して下さい。", "確認", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
                return;
            }

            // Any exception from reading the input, building the columns or writing the output
            // lands in the catch below, and the finally closes the log either way.
            try
            {
                //CSV2：1 行目は日報名、以降は物件ごとに項目名の行とデータの行
                string nippou_name = "";
                List<string> koumoku = new List<string>();
                List<Dictionary<string, string>> bukken = new List<Dictionary<string, string>>();
                using (TextFieldParser parser = new TextFieldParser(in_csvPath, sjis))
                {
                    parser.SetDelimiters(",");
                    if (!parser.EndOfData)
                    {
                        // Only the first field of the first row is used as the name. An empty file
                        // leaves the name "" and gives zero properties.
                        nippou_name = parser.ReadFields()[0];
                    }
                    while (!parser.EndOfData)
                    {
                        string[] header = parser.ReadFields();
                        // Rows are consumed two at a time, so one stray row shifts every later
                        // pairing. A header row at the very end of the file gets an empty data
                        // array, so each of its items becomes "".
                        string[] data = parser.EndOfData ? new string[0] : parser.ReadFields();
                        Dictionary<string, string> atai = new Dictionary<string, string>();
                        for (int i = 0; i < header.Length; i++)
                        {
                            // The shared list keeps first-seen order with no duplicates: headers
                            // A,B for one property and B,C for the next give A,B,C.
                            if (!koumoku.Contains(header[i]))
                            {
                                koumoku.Add(header[i]);
                            }
                            // If a header repeats a name within one row, the later value
                            // overwrites the earlier one. Data fields beyond the header's length
                            // are dropped.
                            atai[header[i]] = (i < data.Length) ? data[i] : "";
                        }
                        bukken.Add(atai);
                    }
                }

                // The list is copied so that the Insert below never changes the caller's sentou
                // array.
                List<string> retsu = new List<string>(sentou);
                string mode = Properties.Settings.Default.csv3_Mode;
                if (mode == "拡張型モード" || mode == "リアルモードV2" || mode == "＠モードV2")
                {
                    // This needs sentou to have at least one item, because index 1 is out of range
                    // on an empty list and the exception ends in the error path. For sentou
                    // {"A","B"} the result is {"A","提供日","B"}.
                    retsu.Insert(1, "提供日");
                }
                // Names already placed by sentou are not repeated. A sentou item that no CSV2 row
                // has still gets a column, and its value is built from "".
                retsu.AddRange(koumoku.Where(k => !retsu.Contains(k)));

                // Any existing output file is overwritten, not appended to.
                using (StreamWriter sr1 = new StreamWriter(out_csvPath, false, sjis))
                {
                    //見出し（CSV1 と同じく、日報名と件数の 2 行のあとに項目名の行）
                    if (Properties.Settings.Default.No_Header != "ON")
                    {
                        sr1.WriteLine("\"" + nippou_name + "\"");
                        sr1.WriteLine("\"全" + bukken.Count + "件\"");
                    }
                    // The name row writes the item names as they are, without change_format,
                    // padded or cut to cols.
                    sr1.WriteLine(gyou(retsu, cols, k => k));
                    foreach (Dictionary<string, string> atai in bukken)
                    {
                        // The 提供日 column takes the selected report date setting for every
                        // property, not CSV2 data, and skips change_format. A property lacking an
                        // item passes "" to change_format.
                        sr1.WriteLine(gyou(retsu, cols, k => (k == "提供日") ? Properties.Settings.Default.nippou_DATE_Sel : change_format(atai.ContainsKey(k) ? atai[k] : "")));
                    }
                }
                sr1_log.WriteLine(DateTime.Now.ToString() + ": CSV3への変換処理が正常に行われました。（" + bukken.Count + "件）");
            }
            catch (Exception ex)
            {
                // If the failure happens during writing, the output file may already hold some
                // rows.
                sr1_log.WriteLine(DateTime.Now.ToString() + ": CSV3への変換処理でエラーが発生しました。（" + ex.Message + "）");
                MessageBox.Show(form, "CSV3への変換処理でエラーが発生しました。（" + ex.Message + "）", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Properties.Settings.Default.Error_Flg = "Err";
                Properties.Settings.Default.Save();
            }
            finally
            {
                // Closing flushes the log line written above.
                sr1_log.Close();
            }
        }

        /// <summary>
        /// 1 行分：retsu の各項目を atai で値にし、ダブルクォートで囲んでカンマで区切る。cols 列に揃える。
        /// </summary>
        private static string gyou(List<string> retsu, int cols, Func<string, string> atai)
        {
            // cols governs the width, not retsu. With cols 5 and three items, the row becomes
            // "a","b","c","","". With cols 2, the third item is dropped.
            return string.Join(",", Enumerable.Range(0, cols).Select(i => "\"" + ((i < retsu.Count) ? atai(retsu[i]) : "") + "\""));
        }
    }
}
