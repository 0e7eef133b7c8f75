using Microsoft.VisualBasic.FileIO;
using System;
using System.ComponentModel;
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

		public Frm_Henkan_Ext_talvidor()
		{
			this.InitializeComponent();
		}

		private string change_format(string s)
		{
			// Order matters: ".00" is removed before "," so "1,234.00万円" becomes "1234", and a
			// bracketed marker like "（ヶ月）" must match whole before bracket trimming.
			string text = s.Replace("万円", "").Replace(".00", "").Replace(",", "").Replace("（ヶ月）", "").Replace("（なし）", "");
			// Brackets are trimmed only when the text starts with "（"; every leading "（" and
			// trailing "）" is removed, so "（（5））" becomes "5".
			bool flag = text.StartsWith("（");
			string result;
			if (flag)
			{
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
