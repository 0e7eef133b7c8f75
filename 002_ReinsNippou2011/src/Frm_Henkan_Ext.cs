/*
 * Shows a small "converting" window and, once it is on screen, runs one CSV conversion through
 * Henkan_CSV3.henkan, then closes itself. The input, output and log paths come from the
 * application settings. The call also passes the leading column names, the number 69 and
 * change_format as the value-formatting callback.
 */
using System;
using System.Data.SqlServerCe;
using System.IO;
using System.Windows.Forms;
using HtmlAgilityPack;
using System.Windows.Forms.VisualStyles;

namespace ReinsNippou2011
{
    public partial class Frm_Henkan_Ext : Form
    {
        StreamWriter sr1;
        StreamWriter sr1_log;
        private Label label1;
        
        string in_csvPath = Properties.Settings.Default.csvPath2;
        string out_csvPath = Properties.Settings.Default.csvPath3;
        string logPath = Properties.Settings.Default.logPath;

        private System.ComponentModel.IContainer components = null;

        //先頭の項目。7 番目が図面の有無（Frm_PDF_Syori.CSV3_PDF_Link が読む）
        static readonly string[] SENTOU_KOUMOKU = { "物件番号", "物件種目", "取引態様", "価格", "所在地", "交通", "図面" };

        public Frm_Henkan_Ext()
        {
            InitializeComponent();
        }

        private void Frm_Henkan_Ext_Shown(object sender, EventArgs e)
        {
            // Lets the label paint before the conversion runs and blocks the UI thread.
            Application.DoEvents();
            Henkan_CSV3.henkan(this, in_csvPath, out_csvPath, logPath, SENTOU_KOUMOKU, 69, change_format);
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(95, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(231, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "日報データ変換中";
            // 
            // Frm_Henkan_Ext
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.ClientSize = new System.Drawing.Size(420, 111);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_Henkan_Ext";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "日報データ変換";
            this.Shown += new System.EventHandler(this.Frm_Henkan_Ext_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private string change_format(string s)
        {
            // The suffix strips run in order, so "1,234.00万円" becomes "1,234.00", then "1,234",
            // then "1234".
            string ss = s.Replace("万円", "").Replace(".00", "").Replace(",", "").Replace("（ヶ月）", "").Replace("（なし）", "");
            if (ss.StartsWith("（"))
            {
                // A value that is wholly in full-width brackets is unwrapped, so "（3）" becomes
                // "3".
                return ss.TrimStart('（').TrimEnd('）');
            }
            return ss;
        }
    }
}
