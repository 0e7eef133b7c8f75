/*
 * Drives the start screen as a user would: settings are seeded, the form is shown with its
 * messages pumped, controls are reached through Priv by field name, and the outcome is read back
 * from Settings.Default and the static Frm_Start.fclose_status. Each test calls
 * Paths.FreshSettings first, because the settings object and fclose_status are shared by every
 * test.
 */
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using ReinsNippou2011.Properties;
using Xunit;

namespace ReinsNippou2011.Tests
{
    public class FrmStartTests
    {
        /// <summary>
        /// Shows the form and pumps the message queue once, so its load and shown handlers have
        /// filled the controls before a test reads them.
        /// </summary>
        static Frm_Start Open()
        {
            var form = new Frm_Start();
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Start_saves_the_checked_reports_the_date_and_the_fields()
        {
            Paths.FreshSettings();
            Settings.Default.nippou_NM3 = "新着マンション";
            Settings.Default.nippou_NM7 = "価格変更";
            Settings.Default.nippou_NM12 = "土地";
            Settings.Default.nippou_CHK1 = "ON";
            Settings.Default.nippou_DATE1 = "2026/12/11";
            Settings.Default.nippou_DATE2 = "2026/12/12";
            Settings.Default.nippou_DATE_Sel = "2026/12/12";
            var form = Open();
            var list = Priv.Get<CheckedListBox>(form, "Clb_Itiran");
            // Only filled name slots are listed, each as its slot number right-aligned in three
            // places plus a dot: slot 3 gives "  3." before the name and slot 12 gives " 12.".
            Assert.Equal(new[] { "  3.新着マンション", "  7.価格変更", " 12.土地" }, list.Items.Cast<string>());
            Assert.Equal("2026/12/12", Priv.Get<ComboBox>(form, "Cmb_Hizuke").Text);

            list.SetItemChecked(0, true);
            list.SetItemChecked(1, true);
            Priv.Get<TextBox>(form, "Txt_riyousyaId").Text = "user1";
            Priv.Get<CheckBox>(form, "Chk_Zumen").Checked = true;
            Priv.Get<Button>(form, "Btn_Start").PerformClick();

            Assert.True(Frm_Start.fclose_status);
            // List items 0 and 1 are slots 3 and 7, so CHK3 and CHK7 end ON, and the preset CHK1,
            // never ticked on screen, is no longer ON.
            var on = Enumerable.Range(1, 100).Where(i => (string)Settings.Default["nippou_CHK" + i] == "ON");
            Assert.Equal(new[] { 3, 7 }, on);
            Assert.Equal("2026/12/12", Settings.Default.nippou_DATE_Sel);
            Assert.Equal("user1", Settings.Default.riyousyaId);
            Assert.Equal("ON", Settings.Default.Chk_Zumen);
            Assert.Equal("標準モード", Settings.Default.csv3_Mode);
            Assert.True(form.IsDisposed || !form.Visible);
        }

        [Fact]
        public void Close_leaves_the_run_stopped()
        {
            Paths.FreshSettings();
            // Set to true first, so the assertion below shows that the close button itself wrote
            // false.
            Frm_Start.fclose_status = true;
            var form = Open();
            Priv.Get<Button>(form, "Btn_Close").PerformClick();
            Assert.False(Frm_Start.fclose_status);
        }

        [Fact]
        public void With_the_timer_on_the_screen_starts_by_itself()
        {
            Paths.FreshSettings();
            Settings.Default.TimerKinou = "ON";
            var form = Open();
            var watch = Stopwatch.StartNew();
            // Pumps messages and polls every 50 ms for up to 10 s; without DoEvents the form's
            // timer would never tick on this thread.
            while (form.Visible && watch.ElapsedMilliseconds < 10000) { Application.DoEvents(); System.Threading.Thread.Sleep(50); }
            Assert.True(Frm_Start.fclose_status);
            Assert.False(form.Visible);
        }
    }
}
