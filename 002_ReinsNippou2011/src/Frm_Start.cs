/*
 * Start screen that loads saved settings into its controls and, on start, writes them back and
 * closes. On load it fills a checklist from up to 100 named report settings and a date combo from
 * up to 10 date settings, then restores the ID, password, path fields, CSV mode and option
 * checkboxes. Pressing Start, or the timer when the timer option is ON, turns the checklist into
 * per-number ON/OFF flags, copies every control back into the same settings, saves them, sets the
 * static fclose_status flag to true and closes. The close button leaves the flag false. The item
 * text that set_NippouName builds is parsed again by the start handler, so the two must keep the
 * same format.
 */
using System.Windows.Forms;
using ReinsNippou2011;
using AutoUpdaterDotNET;

namespace ReinsNippou2011
{
    /// <summary>
    /// Description of Frm_Start.
    /// </summary>
    public partial class Frm_Start : Form
    {
        /// <summary>
        /// 開始ボタンで閉じたとき true、閉じるボタンで閉じたとき false。Main はこれを見て日報取得に進む。
        /// </summary>
        public static bool fclose_status = false;

        public Frm_Start()
        {
            // Creates the designer controls, including Clb_Itiran, Cmb_Hizuke and timer1. The Load
            // handler uses them, so this call must come first.
            InitializeComponent();
        }

        /// <summary>
        /// Runs once when the form is first shown. It clears the static flag, because a static
        /// field keeps its value across form instances in the same process and could still hold
        /// true from an earlier Start. It then rebuilds the lists and copies the settings into the
        /// controls.
        /// </summary>
        private void Frm_Start_Load(object sender, System.EventArgs e)
        {
            fclose_status = false;
            set_NippouName();

            //日付一覧（nippou_DATE1～10）から選ぶ。前回選んだ日付があればそれを選択
            for (int i = 1; i <= 10; i++)
            {
                // The settings indexer returns object, so the value is cast to string. Blank slots
                // are skipped and the others keep their 1 to 10 order, so the combo can hold fewer
                // than ten dates.
                string hizuke = (string)Properties.Settings.Default["nippou_DATE" + i];
                if (hizuke != "") Cmb_Hizuke.Items.Add(hizuke);
            }
            // Max picks the saved date's index when it is found, and otherwise 0. For example, if
            // the saved date is third in the list the result is Max(2, 0) = 2. If it is missing,
            // the result is Max(-1, 0) = 0, the first date. With no dates at all it is Max(-1, -1)
            // = -1, which leaves nothing selected.
            Cmb_Hizuke.SelectedIndex = System.Math.Max(Cmb_Hizuke.Items.IndexOf(Properties.Settings.Default.nippou_DATE_Sel), Cmb_Hizuke.Items.Count > 0 ? 0 : -1);

            // These text fields are plain copies of the same-named settings. Btn_Start_Click
            // writes each one back, so any field added here needs a matching line there.
            Txt_riyousyaId.Text = Properties.Settings.Default.riyousyaId;
            Txt_password.Text = Properties.Settings.Default.password;
            Txt_logPath.Text = Properties.Settings.Default.logPath;
            Txt_csvPath1.Text = Properties.Settings.Default.csvPath1;
            Txt_csvPath2.Text = Properties.Settings.Default.csvPath2;
            Txt_csvPath3.Text = Properties.Settings.Default.csvPath3;
            Txt_csvPath4.Text = Properties.Settings.Default.csvPath4;
            // A saved mode that matches no combo entry gives IndexOf = -1, which Max turns into 0,
            // the first entry.
            Cmb_csv3_Mode.SelectedIndex = System.Math.Max(Cmb_csv3_Mode.Items.IndexOf(Properties.Settings.Default.csv3_Mode), 0);
            // Checkbox options are stored as the strings "ON" and "OFF". Only an exact "ON" checks
            // the box; any other value, including empty, leaves it unchecked.
            Chk_BuGaiyousyo.Checked = Properties.Settings.Default.Chk_BuGaiyousyo == "ON";
            Txt_BuGaiyousyo_Path.Text = Properties.Settings.Default.Txt_BuGaiyousyo_Path;
            Chk_Zumen.Checked = Properties.Settings.Default.Chk_Zumen == "ON";
            Txt_Zumen_Path.Text = Properties.Settings.Default.Txt_Zumen_Path;
            Chk_Gazou.Checked = Properties.Settings.Default.Chk_Gazou == "ON";
            Txt_Gazou_Path.Text = Properties.Settings.Default.Txt_Gazou_Path;
            // The checkbox shows the stored option, but the timer decision below reads the setting
            // directly, not the checkbox.
            Chk_TimerKinou.Checked = Properties.Settings.Default.TimerKinou == "ON";

            //タイマー機能：ONなら少し待って自動で開始する
            if (Properties.Settings.Default.TimerKinou == "ON")
            {
                // When the interval elapses, timer1_Tick presses Start for the user, so the form
                // saves and closes with the values just loaded.
                timer1.Start();
            }
        }

        /// <summary>
        /// Shared path for both a manual Start and the timer's automatic start. It persists all
        /// control values and marks the form as closed by Start.
        /// </summary>
        private void Btn_Start_Click(object sender, System.EventArgs e)
        {
            // Stops a pending automatic start so that Tick cannot fire again while this handler
            // saves and closes.
            timer1.Stop();

            //チェックされた日報だけ ON。番号は項目の最初のドットより前（set_NippouName の書式）
            for (int i = 1; i <= 100; i++)
            {
                // All 100 flags are first set to OFF. Without this, a report that was ON last time
                // but is unchecked now, or whose name was blanked and so is no longer listed,
                // would keep its old ON.
                Properties.Settings.Default["nippou_CHK" + i] = "OFF";
            }
            foreach (object item in Clb_Itiran.CheckedItems)
            {
                string text = item.ToString();
                // The settings number is read back from the item text rather than from the item's
                // position, because blank names leave gaps. For example, "  3.ABC": the first dot
                // is at index 3, Substring(0, 3) gives "  3", Trim gives "3", so nippou_CHK3
                // becomes ON. Only the first dot counts, so names that contain dots still parse
                // correctly.
                Properties.Settings.Default["nippou_CHK" + int.Parse(text.Substring(0, text.IndexOf('.')).Trim())] = "ON";
            }
            // Stores the displayed text of the date combo. When no date is selected this is an
            // empty string, and it will not match any date at the next load.
            Properties.Settings.Default.nippou_DATE_Sel = Cmb_Hizuke.Text;

            Properties.Settings.Default.riyousyaId = Txt_riyousyaId.Text;
            Properties.Settings.Default.password = Txt_password.Text;
            Properties.Settings.Default.logPath = Txt_logPath.Text;
            Properties.Settings.Default.csvPath1 = Txt_csvPath1.Text;
            Properties.Settings.Default.csvPath2 = Txt_csvPath2.Text;
            Properties.Settings.Default.csvPath3 = Txt_csvPath3.Text;
            Properties.Settings.Default.csvPath4 = Txt_csvPath4.Text;
            Properties.Settings.Default.csv3_Mode = Cmb_csv3_Mode.Text;
            // Written as "ON" or "OFF", the same strings the Load handler compares against, so the
            // round trip keeps each box's state.
            Properties.Settings.Default.Chk_BuGaiyousyo = Chk_BuGaiyousyo.Checked ? "ON" : "OFF";
            Properties.Settings.Default.Txt_BuGaiyousyo_Path = Txt_BuGaiyousyo_Path.Text;
            Properties.Settings.Default.Chk_Zumen = Chk_Zumen.Checked ? "ON" : "OFF";
            Properties.Settings.Default.Txt_Zumen_Path = Txt_Zumen_Path.Text;
            Properties.Settings.Default.Chk_Gazou = Chk_Gazou.Checked ? "ON" : "OFF";
            Properties.Settings.Default.Txt_Gazou_Path = Txt_Gazou_Path.Text;
            Properties.Settings.Default.TimerKinou = Chk_TimerKinou.Checked ? "ON" : "OFF";
            // Save persists the values so the next launch's Load handler reads them. Until then
            // they exist only in memory for this process.
            Properties.Settings.Default.Save();

            // Set only after Save has returned, so if saving throws, the flag stays false.
            fclose_status = true;
            Close();
        }

        /// <summary>
        /// Closing without starting. No settings are written, so any edits made on the form are
        /// discarded.
        /// </summary>
        private void Btn_Close_Click(object sender, System.EventArgs e)
        {
            timer1.Stop();
            // Set explicitly even though Load already cleared it, so this path always reports
            // false.
            fclose_status = false;
            Close();
        }

        /// <summary>
        /// Fires once after the timer started in the Load handler. Stopping the timer first makes
        /// it a one-shot, and PerformClick raises Btn_Start's Click event, which runs
        /// Btn_Start_Click, so the automatic start saves and closes exactly as a manual one does.
        /// </summary>
        private void timer1_Tick(object sender, System.EventArgs e)
        {
            timer1.Stop();
            Btn_Start.PerformClick();
        }

        /// <summary>
        /// Fills Clb_Itiran from nippou_NM1 to nippou_NM100, skipping blank names. Each item is the
        /// number padded to three characters, then a dot, then the name. Items are added unchecked;
        /// this method does not read the stored nippou_CHK flags. The list is cleared first so that
        /// a second call does not add duplicates.
        /// </summary>
        private void set_NippouName()
        {
            try
            {
                //==============================
                //リストボックスセット
                //==============================
                Clb_Itiran.Items.Clear();
                // Numbers 1 to 9 get two leading spaces so their dots line up with the two-digit
                // and three-digit entries below. Btn_Start_Click trims these spaces before parsing
                // the number.
                if (Properties.Settings.Default.nippou_NM1 != "") Clb_Itiran.Items.Add("  1." + Properties.Settings.Default.nippou_NM1);
                if (Properties.Settings.Default.nippou_NM2 != "") Clb_Itiran.Items.Add("  2." + Properties.Settings.Default.nippou_NM2);
                if (Properties.Settings.Default.nippou_NM3 != "") Clb_Itiran.Items.Add("  3." + Properties.Settings.Default.nippou_NM3);
                if (Properties.Settings.Default.nippou_NM4 != "") Clb_Itiran.Items.Add("  4." + Properties.Settings.Default.nippou_NM4);
                if (Properties.Settings.Default.nippou_NM5 != "") Clb_Itiran.Items.Add("  5." + Properties.Settings.Default.nippou_NM5);
                if (Properties.Settings.Default.nippou_NM6 != "") Clb_Itiran.Items.Add("  6." + Properties.Settings.Default.nippou_NM6);
                if (Properties.Settings.Default.nippou_NM7 != "") Clb_Itiran.Items.Add("  7." + Properties.Settings.Default.nippou_NM7);
                if (Properties.Settings.Default.nippou_NM8 != "") Clb_Itiran.Items.Add("  8." + Properties.Settings.Default.nippou_NM8);
                if (Properties.Settings.Default.nippou_NM9 != "") Clb_Itiran.Items.Add("  9." + Properties.Settings.Default.nippou_NM9);
                // From 10 to 99 the padding drops to one space, keeping the prefix at three
                // characters plus the dot.
                if (Properties.Settings.Default.nippou_NM10 != "") Clb_Itiran.Items.Add(" 10." + Properties.Settings.Default.nippou_NM10);
                if (Properties.Settings.Default.nippou_NM11 != "") Clb_Itiran.Items.Add(" 11." + Properties.Settings.Default.nippou_NM11);
                if (Properties.Settings.Default.nippou_NM12 != "") Clb_Itiran.Items.Add(" 12." + Properties.Settings.Default.nippou_NM12);
                if (Properties.Settings.Default.nippou_NM13 != "") Clb_Itiran.Items.Add(" 13." + Properties.Settings.Default.nippou_NM13);
                if (Properties.Settings.Default.nippou_NM14 != "") Clb_Itiran.Items.Add(" 14." + Properties.Settings.Default.nippou_NM14);
                if (Properties.Settings.Default.nippou_NM15 != "") Clb_Itiran.Items.Add(" 15." + Properties.Settings.Default.nippou_NM15);
                if (Properties.Settings.Default.nippou_NM16 != "") Clb_Itiran.Items.Add(" 16." + Properties.Settings.Default.nippou_NM16);
                if (Properties.Settings.Default.nippou_NM17 != "") Clb_Itiran.Items.Add(" 17." + Properties.Settings.Default.nippou_NM17);
                if (Properties.Settings.Default.nippou_NM18 != "") Clb_Itiran.Items.Add(" 18." + Properties.Settings.Default.nippou_NM18);
                if (Properties.Settings.Default.nippou_NM19 != "") Clb_Itiran.Items.Add(" 19." + Properties.Settings.Default.nippou_NM19);
                if (Properties.Settings.Default.nippou_NM20 != "") Clb_Itiran.Items.Add(" 20." + Properties.Settings.Default.nippou_NM20);
                if (Properties.Settings.Default.nippou_NM21 != "") Clb_Itiran.Items.Add(" 21." + Properties.Settings.Default.nippou_NM21);
                if (Properties.Settings.Default.nippou_NM22 != "") Clb_Itiran.Items.Add(" 22." + Properties.Settings.Default.nippou_NM22);
                if (Properties.Settings.Default.nippou_NM23 != "") Clb_Itiran.Items.Add(" 23." + Properties.Settings.Default.nippou_NM23);
                if (Properties.Settings.Default.nippou_NM24 != "") Clb_Itiran.Items.Add(" 24." + Properties.Settings.Default.nippou_NM24);
                if (Properties.Settings.Default.nippou_NM25 != "") Clb_Itiran.Items.Add(" 25." + Properties.Settings.Default.nippou_NM25);
                if (Properties.Settings.Default.nippou_NM26 != "") Clb_Itiran.Items.Add(" 26." + Properties.Settings.Default.nippou_NM26);
                if (Properties.Settings.Default.nippou_NM27 != "") Clb_Itiran.Items.Add(" 27." + Properties.Settings.Default.nippou_NM27);
                if (Properties.Settings.Default.nippou_NM28 != "") Clb_Itiran.Items.Add(" 28." + Properties.Settings.Default.nippou_NM28);
                if (Properties.Settings.Default.nippou_NM29 != "") Clb_Itiran.Items.Add(" 29." + Properties.Settings.Default.nippou_NM29);
                if (Properties.Settings.Default.nippou_NM30 != "") Clb_Itiran.Items.Add(" 30." + Properties.Settings.Default.nippou_NM30);
                if (Properties.Settings.Default.nippou_NM31 != "") Clb_Itiran.Items.Add(" 31." + Properties.Settings.Default.nippou_NM31);
                if (Properties.Settings.Default.nippou_NM32 != "") Clb_Itiran.Items.Add(" 32." + Properties.Settings.Default.nippou_NM32);
                if (Properties.Settings.Default.nippou_NM33 != "") Clb_Itiran.Items.Add(" 33." + Properties.Settings.Default.nippou_NM33);
                if (Properties.Settings.Default.nippou_NM34 != "") Clb_Itiran.Items.Add(" 34." + Properties.Settings.Default.nippou_NM34);
                if (Properties.Settings.Default.nippou_NM35 != "") Clb_Itiran.Items.Add(" 35." + Properties.Settings.Default.nippou_NM35);
                if (Properties.Settings.Default.nippou_NM36 != "") Clb_Itiran.Items.Add(" 36." + Properties.Settings.Default.nippou_NM36);
                if (Properties.Settings.Default.nippou_NM37 != "") Clb_Itiran.Items.Add(" 37." + Properties.Settings.Default.nippou_NM37);
                if (Properties.Settings.Default.nippou_NM38 != "") Clb_Itiran.Items.Add(" 38." + Properties.Settings.Default.nippou_NM38);
                if (Properties.Settings.Default.nippou_NM39 != "") Clb_Itiran.Items.Add(" 39." + Properties.Settings.Default.nippou_NM39);
                if (Properties.Settings.Default.nippou_NM40 != "") Clb_Itiran.Items.Add(" 40." + Properties.Settings.Default.nippou_NM40);
                if (Properties.Settings.Default.nippou_NM41 != "") Clb_Itiran.Items.Add(" 41." + Properties.Settings.Default.nippou_NM41);
                if (Properties.Settings.Default.nippou_NM42 != "") Clb_Itiran.Items.Add(" 42." + Properties.Settings.Default.nippou_NM42);
                if (Properties.Settings.Default.nippou_NM43 != "") Clb_Itiran.Items.Add(" 43." + Properties.Settings.Default.nippou_NM43);
                if (Properties.Settings.Default.nippou_NM44 != "") Clb_Itiran.Items.Add(" 44." + Properties.Settings.Default.nippou_NM44);
                if (Properties.Settings.Default.nippou_NM45 != "") Clb_Itiran.Items.Add(" 45." + Properties.Settings.Default.nippou_NM45);
                if (Properties.Settings.Default.nippou_NM46 != "") Clb_Itiran.Items.Add(" 46." + Properties.Settings.Default.nippou_NM46);
                if (Properties.Settings.Default.nippou_NM47 != "") Clb_Itiran.Items.Add(" 47." + Properties.Settings.Default.nippou_NM47);
                if (Properties.Settings.Default.nippou_NM48 != "") Clb_Itiran.Items.Add(" 48." + Properties.Settings.Default.nippou_NM48);
                if (Properties.Settings.Default.nippou_NM49 != "") Clb_Itiran.Items.Add(" 49." + Properties.Settings.Default.nippou_NM49);
                if (Properties.Settings.Default.nippou_NM50 != "") Clb_Itiran.Items.Add(" 50." + Properties.Settings.Default.nippou_NM50);
                if (Properties.Settings.Default.nippou_NM51 != "") Clb_Itiran.Items.Add(" 51." + Properties.Settings.Default.nippou_NM51);
                if (Properties.Settings.Default.nippou_NM52 != "") Clb_Itiran.Items.Add(" 52." + Properties.Settings.Default.nippou_NM52);
                if (Properties.Settings.Default.nippou_NM53 != "") Clb_Itiran.Items.Add(" 53." + Properties.Settings.Default.nippou_NM53);
                if (Properties.Settings.Default.nippou_NM54 != "") Clb_Itiran.Items.Add(" 54." + Properties.Settings.Default.nippou_NM54);
                if (Properties.Settings.Default.nippou_NM55 != "") Clb_Itiran.Items.Add(" 55." + Properties.Settings.Default.nippou_NM55);
                if (Properties.Settings.Default.nippou_NM56 != "") Clb_Itiran.Items.Add(" 56." + Properties.Settings.Default.nippou_NM56);
                if (Properties.Settings.Default.nippou_NM57 != "") Clb_Itiran.Items.Add(" 57." + Properties.Settings.Default.nippou_NM57);
                if (Properties.Settings.Default.nippou_NM58 != "") Clb_Itiran.Items.Add(" 58." + Properties.Settings.Default.nippou_NM58);
                if (Properties.Settings.Default.nippou_NM59 != "") Clb_Itiran.Items.Add(" 59." + Properties.Settings.Default.nippou_NM59);
                if (Properties.Settings.Default.nippou_NM60 != "") Clb_Itiran.Items.Add(" 60." + Properties.Settings.Default.nippou_NM60);
                if (Properties.Settings.Default.nippou_NM61 != "") Clb_Itiran.Items.Add(" 61." + Properties.Settings.Default.nippou_NM61);
                if (Properties.Settings.Default.nippou_NM62 != "") Clb_Itiran.Items.Add(" 62." + Properties.Settings.Default.nippou_NM62);
                if (Properties.Settings.Default.nippou_NM63 != "") Clb_Itiran.Items.Add(" 63." + Properties.Settings.Default.nippou_NM63);
                if (Properties.Settings.Default.nippou_NM64 != "") Clb_Itiran.Items.Add(" 64." + Properties.Settings.Default.nippou_NM64);
                if (Properties.Settings.Default.nippou_NM65 != "") Clb_Itiran.Items.Add(" 65." + Properties.Settings.Default.nippou_NM65);
                if (Properties.Settings.Default.nippou_NM66 != "") Clb_Itiran.Items.Add(" 66." + Properties.Settings.Default.nippou_NM66);
                if (Properties.Settings.Default.nippou_NM67 != "") Clb_Itiran.Items.Add(" 67." + Properties.Settings.Default.nippou_NM67);
                if (Properties.Settings.Default.nippou_NM68 != "") Clb_Itiran.Items.Add(" 68." + Properties.Settings.Default.nippou_NM68);
                if (Properties.Settings.Default.nippou_NM69 != "") Clb_Itiran.Items.Add(" 69." + Properties.Settings.Default.nippou_NM69);
                if (Properties.Settings.Default.nippou_NM70 != "") Clb_Itiran.Items.Add(" 70." + Properties.Settings.Default.nippou_NM70);
                if (Properties.Settings.Default.nippou_NM71 != "") Clb_Itiran.Items.Add(" 71." + Properties.Settings.Default.nippou_NM71);
                if (Properties.Settings.Default.nippou_NM72 != "") Clb_Itiran.Items.Add(" 72." + Properties.Settings.Default.nippou_NM72);
                if (Properties.Settings.Default.nippou_NM73 != "") Clb_Itiran.Items.Add(" 73." + Properties.Settings.Default.nippou_NM73);
                if (Properties.Settings.Default.nippou_NM74 != "") Clb_Itiran.Items.Add(" 74." + Properties.Settings.Default.nippou_NM74);
                if (Properties.Settings.Default.nippou_NM75 != "") Clb_Itiran.Items.Add(" 75." + Properties.Settings.Default.nippou_NM75);
                if (Properties.Settings.Default.nippou_NM76 != "") Clb_Itiran.Items.Add(" 76." + Properties.Settings.Default.nippou_NM76);
                if (Properties.Settings.Default.nippou_NM77 != "") Clb_Itiran.Items.Add(" 77." + Properties.Settings.Default.nippou_NM77);
                if (Properties.Settings.Default.nippou_NM78 != "") Clb_Itiran.Items.Add(" 78." + Properties.Settings.Default.nippou_NM78);
                if (Properties.Settings.Default.nippou_NM79 != "") Clb_Itiran.Items.Add(" 79." + Properties.Settings.Default.nippou_NM79);
                if (Properties.Settings.Default.nippou_NM80 != "") Clb_Itiran.Items.Add(" 80." + Properties.Settings.Default.nippou_NM80);
                if (Properties.Settings.Default.nippou_NM81 != "") Clb_Itiran.Items.Add(" 81." + Properties.Settings.Default.nippou_NM81);
                if (Properties.Settings.Default.nippou_NM82 != "") Clb_Itiran.Items.Add(" 82." + Properties.Settings.Default.nippou_NM82);
                if (Properties.Settings.Default.nippou_NM83 != "") Clb_Itiran.Items.Add(" 83." + Properties.Settings.Default.nippou_NM83);
                if (Properties.Settings.Default.nippou_NM84 != "") Clb_Itiran.Items.Add(" 84." + Properties.Settings.Default.nippou_NM84);
                if (Properties.Settings.Default.nippou_NM85 != "") Clb_Itiran.Items.Add(" 85." + Properties.Settings.Default.nippou_NM85);
                if (Properties.Settings.Default.nippou_NM86 != "") Clb_Itiran.Items.Add(" 86." + Properties.Settings.Default.nippou_NM86);
                if (Properties.Settings.Default.nippou_NM87 != "") Clb_Itiran.Items.Add(" 87." + Properties.Settings.Default.nippou_NM87);
                if (Properties.Settings.Default.nippou_NM88 != "") Clb_Itiran.Items.Add(" 88." + Properties.Settings.Default.nippou_NM88);
                if (Properties.Settings.Default.nippou_NM89 != "") Clb_Itiran.Items.Add(" 89." + Properties.Settings.Default.nippou_NM89);
                if (Properties.Settings.Default.nippou_NM90 != "") Clb_Itiran.Items.Add(" 90." + Properties.Settings.Default.nippou_NM90);
                if (Properties.Settings.Default.nippou_NM91 != "") Clb_Itiran.Items.Add(" 91." + Properties.Settings.Default.nippou_NM91);
                if (Properties.Settings.Default.nippou_NM92 != "") Clb_Itiran.Items.Add(" 92." + Properties.Settings.Default.nippou_NM92);
                if (Properties.Settings.Default.nippou_NM93 != "") Clb_Itiran.Items.Add(" 93." + Properties.Settings.Default.nippou_NM93);
                if (Properties.Settings.Default.nippou_NM94 != "") Clb_Itiran.Items.Add(" 94." + Properties.Settings.Default.nippou_NM94);
                if (Properties.Settings.Default.nippou_NM95 != "") Clb_Itiran.Items.Add(" 95." + Properties.Settings.Default.nippou_NM95);
                if (Properties.Settings.Default.nippou_NM96 != "") Clb_Itiran.Items.Add(" 96." + Properties.Settings.Default.nippou_NM96);
                if (Properties.Settings.Default.nippou_NM97 != "") Clb_Itiran.Items.Add(" 97." + Properties.Settings.Default.nippou_NM97);
                if (Properties.Settings.Default.nippou_NM98 != "") Clb_Itiran.Items.Add(" 98." + Properties.Settings.Default.nippou_NM98);
                if (Properties.Settings.Default.nippou_NM99 != "") Clb_Itiran.Items.Add(" 99." + Properties.Settings.Default.nippou_NM99);
                // 100 needs no padding and is the highest number listed. It matches the 100 upper
                // bound of the flag-reset loop in Btn_Start_Click, so every listed number has a
                // flag that gets reset.
                if (Properties.Settings.Default.nippou_NM100 != "") Clb_Itiran.Items.Add("100." + Properties.Settings.Default.nippou_NM100);
            }
            catch
            {
            }
        }
    }
}
