/*
 * Turns listing and detail pages into CSV rows: each HTML page is first patched with string
 * replacements, then parsed into an XDocument with SgmlReader, and the result is kept in the
 * shared xml and ns fields that the helper queries read. henkan_syori handles the listing pages:
 * it writes the list name once, then for each item name writes a header line and the data lines
 * from the matching result table, and finally moves the progress bar from the page counter.
 * henkan_syori2 handles one detail page at a time: it writes the same label/value pairs both to
 * sr2 and to sr4, and sr4 gets its header only once. Counters such as nippou_cnt, nippou2_cnt and
 * nippou4_cnt act as write-once flags that persist across pages. end() closes every writer and
 * then renames the temporary CSV file to its final name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.IO;
using Sgml;
using System.Text.RegularExpressions;
using ReinsNippou2011;

namespace ReinsNippou2011
{
    public partial class Frm_NippouGet : Form
    {
        /// <summary>
        /// Each check reads TabCount after the earlier removals have run, so the count goes down as
        /// pages are removed; every removed page has its browser and the page itself disposed. The
        /// first page is never touched, and any exception is shown in a message box instead of
        /// being thrown.
        /// </summary>
        void tabpage_close_all()
        {

            try
            {
                if (TabControl.TabCount >= 2)
                {
                    TabControl.Controls.Remove(TabPage2);
                    Browser2.Dispose();
                    TabPage2.Dispose();
                }
                if (TabControl.TabCount >= 3)
                {
                    TabControl.Controls.Remove(TabPage3);
                    Browser3.Dispose();
                    TabPage3.Dispose();
                }
                if (TabControl.TabCount >= 4)
                {
                    TabControl.Controls.Remove(TabPage4);
                    Browser4.Dispose();
                    TabPage4.Dispose();
                }
                if (TabControl.TabCount >= 5)
                {
                    TabControl.Controls.Remove(TabPage5);
                    Browser5.Dispose();
                    TabPage5.Dispose();
                }
                if (TabControl.TabCount >= 6)
                {
                    TabControl.Controls.Remove(TabPage6);
                    Browser6.Dispose();
                    TabPage6.Dispose();
                }
                if (TabControl.TabCount >= 7)
                {
                    TabControl.Controls.Remove(TabPage7);
                    Browser7.Dispose();
                    TabPage7.Dispose();
                }
                if (TabControl.TabCount >= 8)
                {
                    TabControl.Controls.Remove(TabPage8);
                    Browser8.Dispose();
                    TabPage8.Dispose();
                }
                if (TabControl.TabCount >= 9)
                {
                    TabControl.Controls.Remove(TabPage9);
                    Browser9.Dispose();
                    TabPage9.Dispose();
                }
                if (TabControl.TabCount >= 10)
                {
                    TabControl.Controls.Remove(TabPage10);
                    Browser10.Dispose();
                    TabPage10.Dispose();
                }
            }
            catch (Exception error_msg)
            {
                MessageBox.Show(this, error_msg.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Reads the page counter text from the single matching div in the table whose id is idpage
        /// and shows it in Txt_Syorityu. Returns false unless exactly one such div exists.
        /// </summary>
        bool get_bukken_data_page(XDocument xmldoc)
        {
            var pagedatas = from e in xmldoc.Descendants(ns + "table")
                            where e.Attribute("id") != null &&
                                     e.Attribute("id").Value.Trim() == "idpage"
                            from f in e.Descendants(ns + "div")
                            where f.Attribute("style") != null &&
                                     f.Attribute("style").Value.Trim() == "margin-right:1pt;font-size:9pt;"
                            select f.Value;


            if (pagedatas.Count() != 1)
            {
                return false;
            }
            else
            {
                // Double spaces and line breaks are removed so that Split() with no arguments,
                // which splits on whitespace, produces one token per word.
                Txt_Syorityu.Text = "全 " + pagedatas.ElementAt(0).Replace("  ", "").Replace("\r", "").Replace("\n", "").Trim() + " を処理中";
                string[] pagedata_ary = pagedatas.ElementAt(0).Replace("  ", "").Replace("\r", "").Replace("\n", "").Trim().Split();
                // With fewer than five tokens the bar stays as it was. If any of tokens 0, 2 or 4
                // is not numeric, Double.Parse throws a FormatException out of this method.
                if (pagedata_ary.Count() >= 5)
                {
                    double total = Double.Parse(pagedata_ary[0]);
                    double mae = Double.Parse(pagedata_ary[2]);
                    double ato = Double.Parse(pagedata_ary[4]);

                    // The bar moves through the range 40 to 100 in proportion to mae/total; for
                    // example, with total 200 and mae 50 it becomes 40 + 60 × 50 / 200 = 55.
                    pBar_Kensaku.Value = (int)(40 + ((60.0) * (mae / total)));
                }
            }

            return true;
        }


        /// <summary>
        /// Parses one listing page and appends its rows to sr1. It returns false, after writing a
        /// log line to sr1_log, as soon as any step fails.
        /// </summary>
        public bool henkan_syori(string str)
        {
            // The literal replacements rewrite particular whitespace and div patterns around the
            // zumen.gif and clear.gif images before parsing, and they turn "㎡</div></td>" into
            // "㎡</td>". They match only when the tabs and CRLFs are exactly as written. Every
            // &nbsp; entity is removed.
            TextReader tr = new StringReader(str.Replace("㎡</div></td>", "㎡</td>").Replace("&nbsp;", "")
                .Replace("<img src=\"/reinsip/images/zumen.gif\" border=\"0\" width=\"19px\" height=\"19px\"></a><br>\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t</div>", "<img src=\"/reinsip/images/zumen.gif\" border=\"0\" width=\"19px\" height=\"19px\"></a><br><div style=\"margin-top:2px;\">")
                .Replace("<img src=\"/reinsip/images/zumen.gif\" border=\"0\" width=\"19px\" height=\"19px\"></a><br>\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t</div>", "<img src=\"/reinsip/images/zumen.gif\" border=\"0\" width=\"19px\" height=\"19px\"></a><br><div style=\"margin-top:2px;\">")
                .Replace("</div>\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\t<img src=\"/reinsip/images/clear.gif\" width=\"1\" height=\"1\" alt=\"\"><br>\r\n\t\t\t\t\t\t\t\t\t<div style=\"margin-bottom:19px;\"></div>\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t</div>", "</div>\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t\t<img src=\"/reinsip/images/clear.gif\" width=\"1\" height=\"1\" alt=\"\"><br>\r\n\t\t\t\t\t\t\t\t\t<div style=\"margin-bottom:19px;\"></div>")
                .Replace("</div>\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t<img src=\"/reinsip/images/clear.gif\" width=\"1\" height=\"1\" alt=\"\"><br>\r\n\t\t\t\t\t\t\t\t<div style=\"margin-bottom:19px;\"></div>\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t</div>", "</div>\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\r\n\t\t\t\t\t\t\t\t<img src=\"/reinsip/images/clear.gif\" width=\"1\" height=\"1\" alt=\"\"><br>\r\n\t\t\t\t\t\t\t\t<div style=\"margin-bottom:19px;\"></div>"));

            SgmlReader sr = new SgmlReader
            {
                DocType = "HTML",
                WhitespaceHandling = WhitespaceHandling.All,
                CaseFolding = Sgml.CaseFolding.ToLower,
                InputStream = tr
            };

            xml = XDocument.Load(sr);

            // If the parsed tree still contains one of these closing-tag sequences, that text is
            // removed from the serialized XML and the result is parsed again.
            if (xml.ToString().IndexOf("</td></tr></table></td></tr></table></body></form></form></div>") >= 0 ||
                xml.ToString().IndexOf("</td></tr></table></td></tr></table></form></div>") >= 0)
            {
                tr = new StringReader(xml.ToString()
                    .Replace("</td></tr></table></td></tr></table></body></form></form></div>","")
                    .Replace("</td></tr></table></td></tr></table></form></div>", ""));

                // The same SgmlReader is reused by giving it a new InputStream.
                sr.InputStream = tr;

                xml = XDocument.Load(sr);

            }



            // Every query that follows uses this namespace for element names, so it has to be set
            // from the document just loaded.
            ns = xml.Root.Name.Namespace;


            //日報名の取得と出力
            if (nippou_cnt == 0)
            {
                // The list name is written only for the first page. nippou_cnt is set to 1
                // afterwards, so later pages skip this step.
                if (!get_nippo_name())
                {
                    sr1_log.WriteLine(DateTime.Now.ToString() + ": 日報名の取得中にエラーが発生し、処理を中断しました。");
                    return false;
                }
                nippou_cnt = 1;
            }

            // Reset here so that a page with no item names leaves bukken_cnt at 0 and skips the
            // loop below.
            bukken_cnt = 0;

            //物件名の取得と、物件数の計算
            if (!get_bukken_name())
            {
                sr1_log.WriteLine(DateTime.Now.ToString() + ": 物件名の取得中にエラーが発生し、処理を中断しました。");
                return false;
            }

            //日報詳細の取得

            if (bukken_cnt > 0)
            {
                // bukken_no_cnt is reset once per page, so item numbers from every table on the
                // page go into bukken_no one after another.
                bukken_no_cnt = 0;
                // Item names are stored from index 1 (bukken_name[1..bukken_cnt]), but the result
                // tables are counted from 0, so item x is paired with table x - 1.
                for (int x = 1; x <= bukken_cnt; x++)
                {
                    sr1.WriteLine("");
                    sr1.WriteLine("\"" + bukken_name[x] + "\"");

                    // Cleared before each table so that a header failure cannot leave the previous
                    // table's column count in place.
                    count_detail_item = 0;
                    if (!get_nippo_detail_header(x - 1))
                    {
                        sr1_log.WriteLine(DateTime.Now.ToString() + ": 日報詳細ヘッダの取得中にエラーが発生し、処理を中断しました。");
                        return false;
                    }
                    if (!get_nippo_detail_data(x - 1))
                    {
                        sr1_log.WriteLine(DateTime.Now.ToString() + ": 日報詳細データの取得中にエラーが発生し、処理を中断しました。");
                        return false;
                    }

                }

            }

            // Runs after the data has been written. If the page counter is missing, the page fails
            // after its rows are already in sr1.
            if (!get_bukken_data_page(xml))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Requires exactly one div inside a tr of class nippouName-height. It writes the text,
        /// quoted, to sr1 and keeps it in nippou_name[1], which henkan_syori2 later writes to sr2.
        /// </summary>
        bool get_nippo_name()
        {
            var nippou = from e in xml.Descendants(ns + "tr")
                         where e.Attribute("class") != null &&
                                  e.Attribute("class").Value == "nippouName-height"
                         from f in e.Descendants(ns + "div")
                         select f;

            if (nippou.Count() == 1)
            {
                foreach (var div in nippou)
                {
                    // CRLFs are removed, the text is trimmed, and each double space becomes a
                    // single space.
                    sr1.WriteLine("\"" + div.Value.Replace("\r\n", "").Trim().Replace("  ", " ") + "\"");
                    nippou_name[1] = div.Value.Replace("\r\n", "").Trim().Replace("  ", " ");
                }
            }
            else
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Collects the div texts under tr rows of class bukkenName-height into bukken_name[1..n].
        /// More than 10 matches returns false without storing anything. Zero matches returns true
        /// with bukken_cnt set to 0.
        /// </summary>
        bool get_bukken_name()
        {
            var bukken = from e in xml.Descendants(ns + "tr")
                         where e.Attribute("class") != null &&
                                  e.Attribute("class").Value == "bukkenName-height"
                         from f in e.Descendants(ns + "div")
                         select f;

            if (bukken.Count() <= 10)
            {
                int i = 0;

                foreach (var div in bukken)
                {

                    // i is pre-incremented, so the first name goes to index 1.
                    if (++i <= 10)
                    {
                        bukken_name[i] = div.Value.Trim();
                    }
                    else
                    {
                        sr1_log.WriteLine(DateTime.Now.ToString() + ": 物件名取得数のオーバーエラー");
                        return false;
                    }

                }

            }
            else
            {
                return false;
            }


            bukken_cnt = bukken.Count();
            return true;
        }

        /// <summary>
        /// Writes the header cells of the num-th (zero-based) table with id SearchResultList as one
        /// quoted CSV line and stores the cell count in count_detail_item. ElementAt throws if the
        /// page has num or fewer such tables.
        /// </summary>
        bool get_nippo_detail_header(int num)
        {
            var nippou_detail_h = from e in xml.Descendants(ns + "table")
                                  where e.Attribute("id") != null &&
                                           e.Attribute("id").Value == "SearchResultList"
                                  select e;

            var nippou_detail_h2 = from e in nippou_detail_h.ElementAt(num).Descendants(ns + "tr")
                              where e.Attribute("class") != null &&
                                       e.Attribute("class").Value == "reinsColor detail-height"
                              from f in e.Descendants(ns + "th")
                              select f;

            int y = nippou_detail_h2.Count();
            if (y > 0)
            {
                int x = 0;

                foreach (var th in nippou_detail_h2)
                {
                    // x runs from 1 to y, so x % y is 0 only for the last cell. That cell ends the
                    // line; every earlier cell is followed by a comma.
                    if (++x % y != 0)
                    {
                        sr1.Write("\"" + th.Value.Replace("\r\n", "").Replace("            ", "").Trim() + "\",");
                    }
                    else
                    {
                        sr1.WriteLine("\"" + th.Value.Replace("\r\n", "").Replace("            ", "").Trim() + "\"");
                    }

                }

            }
            else
            {
                return false;
            }

            // get_nippo_detail_data uses this value to split the flat list of data cells into
            // rows.
            count_detail_item = y;
            return true;

        }

        /// <summary>
        /// Writes the data cells of the num-th result table to sr1. Every row is expected to have
        /// count_detail_item + 1 cells, and the cell position inside a row is x %
        /// (count_detail_item + 1).
        /// </summary>
        bool get_nippo_detail_data(int num)
        {
            var nippou_detail = from e in xml.Descendants(ns + "table")
                                where e.Attribute("id") != null &&
                                         e.Attribute("id").Value == "SearchResultList"
                                select e;

            var nippou_detail2 = from e in nippou_detail.ElementAt(num).Descendants(ns + "tr")
                                 where e.Attribute("class") != null &&
                                          (e.Attribute("class").Value == "reinsBackColor detail-height" ||
                                           e.Attribute("class").Value == "reinsBackColor even detail-height")
                                 from f in e.Descendants(ns + "td")
                                 select f;


            int y = nippou_detail2.Count();
            if (y > 0)
            {
                int x = 0;
                int hyoji = 0;
                foreach (var td in nippou_detail2)
                {
                    string strtemp = "";
                    // Position 0 is the last cell of a row. For example, with 30 header cells a
                    // row has 31 cells: cell 31 ends the line and cell 32 starts the next row at
                    // position 1.
                    if (++x % (count_detail_item + 1) != 0)
                    {
                        // The cell at position 14 writes nothing. When rows have more than 14
                        // cells, this leaves as many fields per line as there are header cells.
                        if (x % (count_detail_item + 1) == 14)
                        {
                            //一旦なし
                        }
                        else if (x % (count_detail_item + 1) == 2)
                        {
                            // In the second cell, image icons are turned into short labels instead
                            // of taking the cell text. They are always listed in the order 所, 図,
                            // 画, 概 and joined with ・; for example, a cell with syozai.gif and
                            // gazou.gif gives "所・画".
                            if ((td.ToString().IndexOf("syozai.gif") >= 0 ||
                                td.ToString().IndexOf("zumen.gif") >= 0 ||
                                td.ToString().IndexOf("gazou.gif") >= 0) ||
                                td.ToString().IndexOf("gaiyou.gif") >= 0
                                )
                            {
                                string moji = "";

                                if (td.ToString().IndexOf("syozai.gif") >= 0)
                                {
                                    moji = "所";
                                }
                                if (td.ToString().IndexOf("zumen.gif") >= 0)
                                {
                                    if (moji == "")
                                    {
                                        moji = "図";
                                    }
                                    else
                                    {
                                        moji = moji + "・図";
                                    }
                                }
                                if (td.ToString().IndexOf("gazou.gif") >= 0)
                                {
                                    if (moji == "")
                                    {
                                        moji = "画";
                                    }
                                    else
                                    {
                                        moji = moji + "・画";
                                    }
                                }
                                if (td.ToString().IndexOf("gaiyou.gif") >= 0)
                                {
                                    if (moji == "")
                                    {
                                        moji = "概";
                                    }
                                    else
                                    {
                                        moji = moji + "・概";
                                    }
                                }
                                sr1.Write("\"" + moji + "\",");

                            }
                            else
                            {
                                sr1.Write("\"" + td.Value.Trim() + "\",");
                            }

                        }
                        else if (x % (count_detail_item + 1) == 3)
                        {
                            sr1.Write("\"" + td.Value.Trim() + "\",");

                            //詳細用のデータ取得
                            bukken_no_cnt++;
                            // The third cell's text is stored in bukken_no[1..], and the current
                            // item name is stored next to it in bukken_title at the same index.
                            // num + 1 turns the zero-based table index back into the one-based
                            // index of the item name.
                            bukken_no[bukken_no_cnt] = td.Value.Trim();
                            bukken_title[bukken_no_cnt] = bukken_name[num + 1].Trim();
                        }
                        else if (x % (count_detail_item + 1) == 6)
                        {
                            // Ideographic spaces (U+3000) are removed from the sixth cell.
                            sr1.Write("\"" + td.Value.Trim().Replace("\u3000", "") + "\",");
                        }
                        else if (x % (count_detail_item + 1) == 28)
                        {
                            // No-break spaces (U+00A0) are removed from the cell at position 28,
                            // because the &nbsp; entities were already deleted before parsing.
                            sr1.Write("\"" + td.Value.Trim().Replace("\u00A0", "") + "\",");
                        }
                        else
                        {
                            sr1.Write("\"" + td.Value.Trim() + "\",");
                        }

                    }
                    else
                    {
                        sr1.WriteLine("\"" + td.Value.Trim() + "\"");
                        // Counts every finished row across all pages.
                        bukken_soukensu++;
                    }
                }

            }
            else
            {
                return false;
            }


            return true;
        }

        private void Frm_NippouGet_FormClosing(object sender, FormClosingEventArgs e)
        {
            end();
        }

        /// <summary>
        /// Each writer is closed and set to null, so calling this a second time skips them. After
        /// that, the file named by csvPath4 with a $ prefix is renamed to its plain name.
        /// </summary>
        public void end()
        {


            if (sr1 != null)
            {
                sr1.Close();
                sr1.Dispose();
                sr1 = null;
            }
            if (sr1_log != null)
            {
                sr1_log.Close();
                sr1_log.Dispose();
                sr1_log = null;
            }
            if (sr2 != null)
            {
                sr2.Close();
                sr2.Dispose();
                sr2 = null;
            }
            if (sr4 != null)
            {
                sr4.Close();
                sr4.Dispose();
                sr4 = null;
            }
            string fname1 = Path.GetDirectoryName(Properties.Settings.Default.csvPath4) + @"\$" + Path.GetFileName(Properties.Settings.Default.csvPath4);
            string fname2 = Path.GetDirectoryName(Properties.Settings.Default.csvPath4) + @"\" + Path.GetFileName(Properties.Settings.Default.csvPath4);

            // The existing target is deleted first, because File.Move throws if the destination
            // already exists.
            if (File.Exists(fname2))
            {
                File.Delete(fname2);
            }

            File.Move(fname1, fname2);

        }

        private void Frm_NippouGet_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// Parses one detail page and appends its label values to sr2 and sr4.
        /// </summary>
        public bool henkan_syori2(string str)
        {
            // Moves the trailing callEvent script block from after </html> to a place before
            // </form></body></html>. This replacement works only when the line breaks match
            // exactly.
            TextReader tr = new StringReader(str.Replace(
                "</form>\r\n</body>\r\n</html>\r\n<script type=\"text/javascript\">\r\n<!--\r\ncallEvent();\r\n-->\r\n</script>\r\n",
                "<script type=\"text/javascript\">\r\n<!--\r\ncallEvent();\r\n-->\r\n</script>\r\n</form>\r\n</body>\r\n</html>\r\n"
).Replace("&nbsp;", ""));

            SgmlReader sr = new SgmlReader
            {
                DocType = "HTML",
                WhitespaceHandling = WhitespaceHandling.All,
                CaseFolding = Sgml.CaseFolding.ToLower,
                InputStream = tr
            };

            xml = XDocument.Load(sr);
            ns = xml.Root.Name.Namespace;

            //日報名の取得と出力
            if (nippou2_cnt == 0)
            {
                // The list name captured by get_nippo_name is written to sr2 once, before the
                // first detail row.
                sr2.WriteLine("\"" + nippou_name[1] + "\"");
                nippou2_cnt = 1; //出力したことを伝えるフラグとして利用
            }

            // sr2 gets a header line and a value line for every page. sr4 is written only after
            // the sr2 step succeeds.
            if (!get_bukken_syousai(sr2, xml))
            {
                return false;
            }
            
             //物件詳細モードで全物件データ作成
             else if (!get_bukken_syousai_all(sr4, xml))
             {
                  return false;
             } 
            
            return true;
        }
        /// <summary>
        /// Cleans equipment text depending on two settings. With setsubi_hankaku ON, each run of
        /// half-width spaces becomes one space, so "a   b" becomes "a b". With setsubi_no_kaigyou
        /// ON, every CR and LF is removed.
        /// </summary>
        string henkan_hukusuu_space(string str)
        {
            //連続する半角スペースの変換処理
            if (Properties.Settings.Default.setsubi_hankaku == "ON")
            {
                str = Regex.Replace(str, " +", " ");
            }
            if (Properties.Settings.Default.setsubi_no_kaigyou == "ON")
            {
                str = str.Replace("\r", "").Replace("\n","");
            }

            return str;
        }
        /// <summary>
        /// The helpers are given the xml field rather than xmldoc; henkan_syori2 passes that same
        /// field. Any exception from the helpers becomes false.
        /// </summary>
        bool get_bukken_syousai(StreamWriter sr, XDocument xmldoc)
        {
            try
            {



                //1件目の出力
                if (!get_bukken_syousai_header(sr, xml))
                {
                    return false;
                }

                if (!get_bukken_syousai_data(sr, xml))
                {
                    return false;
                }

                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// 物件詳細ページの項目名（table class bukkenSyousai の th）。値は各 th の次の td。
        /// </summary>
        IEnumerable<XElement> get_bukken_syousai_koumoku(XDocument xmldoc)
        {
            // The query is deferred, so every Count and Select on the result searches the document
            // again.
            return from e in xmldoc.Descendants(ns + "table")
                   where e.Attribute("class") != null &&
                            e.Attribute("class").Value == "bukkenSyousai"
                   from f in e.Descendants(ns + "th")
                   select f;
        }

        /// <summary>
        /// 物件詳細の項目名を、CSV1 と同じくダブルクォートで囲みカンマで区切った 1 行で出力する。
        /// </summary>
        bool get_bukken_syousai_header(StreamWriter sr, XDocument xmldoc)
        {
            var koumoku = get_bukken_syousai_koumoku(xmldoc);
            if (koumoku.Count() == 0)
            {
                return false;
            }
            // The header must come from the same label query that the value line uses, so that
            // columns line up.
            sr.WriteLine(string.Join(",", koumoku.Select(th => "\"" + th.Value.Replace("\r\n", "").Trim() + "\"")));
            return true;
        }

        /// <summary>
        /// 物件詳細の値を項目名と同じ並びで 1 行に出力する。設備は連続する空白と改行を整える。
        /// </summary>
        bool get_bukken_syousai_data(StreamWriter sr, XDocument xmldoc)
        {
            var koumoku = get_bukken_syousai_koumoku(xmldoc);
            if (koumoku.Count() == 0)
            {
                return false;
            }
            sr.WriteLine(string.Join(",", koumoku.Select(th =>
            {
                // The value is the first td sibling that comes after the label th. It can be a td
                // that follows a later th, and it becomes an empty string when there is none.
                XElement td = th.ElementsAfterSelf(ns + "td").FirstOrDefault();
                string atai = (td == null) ? "" : td.Value.Trim();
                // Only the value whose label text is exactly 設備 goes through henkan_hukusuu_space.
                if (th.Value.Trim() == "設備")
                {
                    atai = henkan_hukusuu_space(atai);
                }
                return "\"" + atai + "\"";
            })));
            return true;
        }

        //全物件データ（CSV4）も物件詳細と同じ項目名と値を出力する
        bool get_bukken_syousai_header_all(StreamWriter sr, XDocument xmldoc)
        {
            return get_bukken_syousai_header(sr, xmldoc);
        }

        bool get_bukken_syousai_data_all(StreamWriter sr, XDocument xmldoc)
        {
            return get_bukken_syousai_data(sr, xmldoc);
        }

        /// <summary>
        /// Parses raw HTML with the same SgmlReader settings as the converters above, but without
        /// their string replacements, and without touching the xml or ns fields.
        /// </summary>
        XDocument load_html(string str)
        {
            SgmlReader sr = new SgmlReader
            {
                DocType = "HTML",
                WhitespaceHandling = WhitespaceHandling.All,
                CaseFolding = Sgml.CaseFolding.ToLower,
                InputStream = new StringReader(str)
            };
            return XDocument.Load(sr);
        }

        /// <summary>
        /// 検索結果ページの図面アイコンの数。
        /// </summary>
        int count_zumen_gif(string str)
        {
            XDocument doc = load_html(str);
            // A local namespace is used, so this query does not depend on the shared ns field.
            XNamespace dns = doc.Root.Name.Namespace;
            // Counts img elements whose src equals the zumen.gif path exactly.
            return (from e in doc.Descendants(dns + "img")
                    where e.Attribute("src") != null &&
                             e.Attribute("src").Value == "/reinsip/images/zumen.gif"
                    select e).Count();
        }

        /// <summary>
        /// PDF 選択ページ（in050001_init）のラジオボタン meisaiSentaku の値（物件番号）を
        /// bukken_no_raretsu[1..] に取り出す（最大 COUNT_BUKKEN_NO_RARETSU 件）。1 件もなければ false。
        /// </summary>
        bool get_bukken_no_raretsu(string str)
        {
            XDocument doc = load_html(str);
            XNamespace dns = doc.Root.Name.Namespace;
            var raretsu = from e in doc.Descendants(dns + "input")
                          where e.Attribute("name") != null &&
                                   e.Attribute("name").Value == "meisaiSentaku"
                          select e;

            // Reset first, so a page with no matching inputs leaves the count at 0 and returns
            // false. Values are stored starting at index 1.
            bukken_no_raretsu_cnt = 0;
            foreach (var input in raretsu.Take(COUNT_BUKKEN_NO_RARETSU))
            {
                bukken_no_raretsu_cnt++;
                // An input without a value attribute is stored as an empty string but still
                // counted.
                bukken_no_raretsu[bukken_no_raretsu_cnt] = (input.Attribute("value") == null) ? "" : input.Attribute("value").Value.Trim();
            }
            return bukken_no_raretsu_cnt > 0;
        }

        bool get_bukken_syousai_all(StreamWriter sr, XDocument xmldoc)
        {
            try
            {
                // nippou4_cnt makes the sr4 header a one-time write for the whole run, while a
                // value line is added for every page. Any exception becomes false.
                if (nippou4_cnt == 0)
                {

                    if (!get_bukken_syousai_header_all(sr, xml))
                    {
                        return false;
                    }

                    nippou4_cnt = 1;
                }
                if (!get_bukken_syousai_data_all(sr, xml))
                {
                    return false;
                }

                return true;

            }
            catch
            {
                return false;
            }

        }



    }
}
