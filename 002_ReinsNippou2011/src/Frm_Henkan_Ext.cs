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

        public Frm_Henkan_Ext()
        {
            InitializeComponent();
        }

        private string change_format(string s)
        {
            // Removals run in this order and match anywhere in the string, so "1,200.00万円" becomes
            // "1200". A ".00" inside a longer decimal is also cut, leaving its trailing digits.
            string ss = s.Replace("万円", "").Replace(".00", "").Replace(",", "").Replace("（ヶ月）", "").Replace("（なし）", "");
            // Only a leading full-width bracket triggers the trim. The matching full-width closing
            // bracket is then dropped only if it ends the string.
            if (ss.StartsWith("（"))
            {
                return ss.TrimStart('（').TrimEnd('）');
            }
            return ss;
        }
    }
}
