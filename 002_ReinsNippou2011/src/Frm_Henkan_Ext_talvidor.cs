/*
 * A form that only shows a "converting" message while a CSV conversion runs. When the form is
 * first shown, it hands the input, output and log paths from the settings, the leading column
 * names, the value 136 and change_format to Henkan_CSV3.henkan, then closes itself.
 */
using Microsoft.VisualBasic.FileIO;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ReinsNippou2011.Properties;

namespace ReinsNippou2011
{
	public partial class Frm_Henkan_Ext_talvidor : Form
	{
		private StreamWriter sr1;

		private StreamWriter sr1_log;

		private Label label1;

		private string in_csvPath = Settings.Default.csvPath2;

		private string out_csvPath = Settings.Default.csvPath3;

		private string logPath = Settings.Default.logPath;

		private IContainer components = null;

		private static readonly string[] SENTOU_KOUMOKU = new string[]
		{
			"物件番号",
			"物件種目",
			"取引態様",
			"所在地",
			"価格",
			"間取",
			"図面"
		};

		public Frm_Henkan_Ext_talvidor()
		{
			this.InitializeComponent();
		}

		private void Frm_Henkan_Ext_talvidor_Shown(object sender, EventArgs e)
		{
			// Processes pending messages so the label is painted before the conversion blocks the
			// UI thread.
			Application.DoEvents();
			Henkan_CSV3.henkan(this, this.in_csvPath, this.out_csvPath, this.logPath, Frm_Henkan_Ext_talvidor.SENTOU_KOUMOKU, 136, new Func<string, string>(this.change_format));
			// The form closes once henkan returns, so it stays open for a single conversion run.
			base.Close();
		}

		protected override void Dispose(bool disposing)
		{
			bool flag = disposing && this.components != null;
			if (flag)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.label1 = new Label();
			base.SuspendLayout();
			this.label1.AutoSize = true;
			this.label1.Font = new Font("MS UI Gothic", 18f, FontStyle.Bold, GraphicsUnit.Point, 128);
			this.label1.Location = new Point(95, 40);
			this.label1.Name = "label1";
			this.label1.Size = new Size(231, 24);
			this.label1.TabIndex = 0;
			this.label1.Text = "日報データ変換中";
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(255, 255, 128);
			base.ClientSize = new Size(420, 111);
			base.Controls.Add(this.label1);
			base.FormBorderStyle = FormBorderStyle.Fixed3D;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "Frm_Henkan_Ext_talvidor";
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "日報データ変換";
			base.Shown += new EventHandler(this.Frm_Henkan_Ext_talvidor_Shown);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// For example, "（1,200.00万円）" becomes "（1200）" after the replacements, then "1200" after
		/// the trims.
		/// </summary>
		private string change_format(string s)
		{
			string text = s.Replace("万円", "").Replace(".00", "").Replace(",", "").Replace("（ヶ月）", "").Replace("（なし）", "");
			bool flag = text.StartsWith("（");
			string result;
			if (flag)
			{
				// Trimming happens only when the text starts with "（"; a trailing "）" alone is
				// kept.
				result = text.TrimStart(new char[]
				{
					'（'
				}).TrimEnd(new char[]
				{
					'）'
				});
			}
			else
			{
				result = text;
			}
			return result;
		}
	}
}
