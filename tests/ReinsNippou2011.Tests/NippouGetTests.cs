/*
 * Feeds saved HTML pages to Frm_NippouGet and checks the report files it writes. A run is init,
 * then henkan_syori on the result page, then henkan_syori2 once per detail page, then end. It
 * leaves csv1 as the list grouped by property type, csv2 as the report title followed by a header
 * and data pair for each detail page, and csv4 as one header over all the data lines. Private
 * helpers and toolbar handlers are reached through Priv.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class NippouGetTests
    {
        /// <summary>
        /// All report files are read as Shift_JIS.
        /// </summary>
        static string[] Lines(string path) { return File.ReadAllLines(path, Paths.Sjis); }

        [Fact]
        public void Result_and_detail_pages_become_csv1_csv2_and_csv4()
        {
            string dir = Paths.FreshSettings();
            using (var form = new Frm_NippouGet())
            {
                Assert.True(form.init());
                Assert.True(form.henkan_syori(Paths.Data("kekka.html")));
                Assert.True(form.henkan_syori2(Paths.Data("syousai1.html")));
                Assert.True(form.henkan_syori2(Paths.Data("syousai2.html")));
                // Listing numbers are stored from index 1; index 0 is not checked.
                string[] bukken_no = Priv.Get<string[]>(form, "bukken_no");
                Assert.Equal(62, Priv.Get<ProgressBar>(form, "pBar_Kensaku").Value);
                form.end();

                Assert.Equal(new[] { "100000000001", "100000000002", "100000000003" }, new[] { bukken_no[1], bukken_no[2], bukken_no[3] });
                // Listings 1 and 2 share the type 売マンション and so sit under one heading; a blank
                // line and the heading 売戸建 come before listing 3. Data rows carry one more field
                // than the header.
                Assert.Equal(new[]
                {
                    "\"新着マンション （2026/12/12）\"",
                    "",
                    "\"売マンション\"",
                    "\"No\",\"図面等\",\"物件番号\",\"所在地\",\"価格\"",
                    "\"1\",\"図・概\",\"100000000001\",\"大阪市北区\",\"1,250.00万円\",\"3LDK\"",
                    "\"2\",\"なし\",\"100000000002\",\"大阪市中央区\",\"980万円\",\"2DK\"",
                    "",
                    "\"売戸建\"",
                    "\"No\",\"図面等\",\"物件番号\",\"所在地\",\"価格\"",
                    "\"3\",\"図\",\"100000000003\",\"堺市\",\"2,400万円\",\"4LDK\"",
                }, Lines(Settings.Default.csvPath1));

                string header = "\"物件番号\",\"物件種目\",\"取引態様\",\"価格\",\"所在地\",\"交通\",\"図面\",\"設備\"";
                string data1 = "\"100000000001\",\"売マンション\",\"専任\",\"1,250.00万円\",\"大阪市北区梅田１丁目\",\"大阪メトロ御堂筋線　梅田　徒歩5分\",\"有\",\"エアコン 床暖房オートロック\"";
                string data2 = "\"100000000002\",\"売マンション\",\"一般\",\"980万円\",\"大阪市中央区本町\",\"堺筋線　堺筋本町　徒歩3分\",\"無\",\"エアコン\"";
                Assert.Equal(new[] { "\"新着マンション （2026/12/12）\"", header, data1, header, data2 }, Lines(Settings.Default.csvPath2));
                // csv4 holds the same lines as csv2, without the title and with the header only
                // once.
                Assert.Equal(new[] { header, data1, data2 }, Lines(Settings.Default.csvPath4));
                Assert.False(File.Exists(Path.Combine(dir, "$csv4.csv")));
            }
        }

        [Fact]
        public void Result_page_without_the_pager_fails()
        {
            Paths.FreshSettings();
            using (var form = new Frm_NippouGet())
            {
                Assert.True(form.init());
                // Changing only the pager's id is enough to make the result page fail.
                Assert.False(form.henkan_syori(Paths.Data("kekka.html").Replace("id=\"idpage\"", "id=\"other\"")));
                form.end();
            }
        }

        [Fact]
        public void Floor_plan_icons_and_pdf_listing_numbers_are_counted()
        {
            Paths.FreshSettings();
            using (var form = new Frm_NippouGet())
            {
                // Two listings on the result page carry a floor plan icon.
                Assert.Equal(2, (int)Priv.Call(form, "count_zumen_gif", Paths.Data("kekka.html")));

                // The PDF selection page yields two listing numbers, stored from index 1, with
                // their count kept in a separate field.
                Assert.True((bool)Priv.Call(form, "get_bukken_no_raretsu", Paths.Data("pdf_sentaku.html")));
                string[] raretsu = Priv.Get<string[]>(form, "bukken_no_raretsu");
                Assert.Equal(2, Priv.Get<int>(form, "bukken_no_raretsu_cnt"));
                Assert.Equal(new[] { "100000000001", "100000000003" }, new[] { raretsu[1], raretsu[2] });

                // A detail page gives no listing numbers here, so the call returns false.
                Assert.False((bool)Priv.Call(form, "get_bukken_no_raretsu", Paths.Data("syousai2.html")));
            }
        }

        [Fact]
        public void Toolbar_hides_the_status_and_changes_the_background()
        {
            Paths.FreshSettings();
            var form = new Frm_NippouGet();
            // Shown first, because a child control reports Visible as false while its form is
            // hidden.
            form.Show();
            Application.DoEvents();
            Assert.True(Priv.Get<Label>(form, "label1").Visible);

            // The handlers are called directly, as a click on these menu items would call them.
            Priv.Call(form, "tmi_nashi_Click", form, EventArgs.Empty);
            Priv.Call(form, "tmi_toumei_Click", form, EventArgs.Empty);
            Assert.False(Priv.Get<Label>(form, "label1").Visible);
            Assert.False(Priv.Get<TextBox>(form, "Txt_Syorityu").Visible);
            Assert.Equal("無し", Priv.Get<ToolStripLabel>(form, "tsl_jyoutai_hyouji").Text);
            Assert.True(Priv.Get<ToolStripMenuItem>(form, "tmi_nashi").Checked);
            Assert.Equal("透明", Priv.Get<ToolStripLabel>(form, "tsl_haikeisyoku").Text);
            // The back color must differ from the light yellow FromArgb(255, 255, 128).
            Assert.NotEqual(System.Drawing.Color.FromArgb(255, 255, 128), form.BackColor);

            Priv.Call(form, "tmi_ari_Click", form, EventArgs.Empty);
            Assert.True(Priv.Get<Label>(form, "label1").Visible);
            form.Close();
        }
    }
}
