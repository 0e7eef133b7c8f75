/*
 * Form that, once shown, calls Henkan_CSV3.henkan with the configured input, output and log paths,
 * the header list, the value 97 and change_format, then closes itself.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace ReinsNippou2011
{
    public partial class Frm_Henkan_Ext_brirenia : Form
    {
        System.IO.StreamWriter sr1 = null;
        System.IO.StreamWriter sr1_log = null;
        string in_csvPath = ReinsNippou2011.Properties.Settings.Default.csvPath2;//csv読込場所
        string out_csvPath = ReinsNippou2011.Properties.Settings.Default.csvPath3; //csv出力場所
        string logPath = ReinsNippou2011.Properties.Settings.Default.logPath; //log出力場所

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;



        //先頭の項目。7 番目が図面の有無（Frm_PDF_Syori.CSV3_PDF_Link が読む）
        static readonly string[] SENTOU_KOUMOKU = { "物件番号", "物件種目", "価格", "所在地", "土地面積", "建物面積", "図面" };

        public Frm_Henkan_Ext_brirenia()
        {
            InitializeComponent();
        }

        #region -- 変換処理（CSV2 → CSV3、99 列） --
        private void Frm_Henkan_Ext_brirenia_Shown(object sender, EventArgs e)
        {
            // Processes pending window messages so the label can paint before the conversion call
            // blocks the UI thread.
            Application.DoEvents();
            Henkan_CSV3.henkan(this, in_csvPath, out_csvPath, logPath, SENTOU_KOUMOKU, 97, change_format);
            this.Close();
        }
        #endregion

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
            // Frm_Henkan_Ext_brirenia
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.ClientSize = new System.Drawing.Size(420, 111);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_Henkan_Ext_brirenia";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "日報データ変換";
            this.Shown += new System.EventHandler(this.Frm_Henkan_Ext_brirenia_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #region -- 提供日と、各変換処理 --
        private string change_format(string s)
        {
            // The removals run in order, so "1,234.00万円" loses "万円", then ".00", then the comma,
            // giving "1234".
            string hoge_1 = s.Replace("万円", "").Replace(".00", "").Replace(",", "").Replace("（ヶ月）", "").Replace("（なし）", "");
            // Only text that opens with a full-width parenthesis is unwrapped; "（3）" becomes "3".
            if (hoge_1.StartsWith("（"))
            {
                return hoge_1.TrimStart('（').TrimEnd('）');
            }
            else
            {
                return hoge_1;
            }
        }
        #endregion
    }
}
