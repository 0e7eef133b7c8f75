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



        public Frm_Henkan_Ext_brirenia()
        {
            InitializeComponent();
        }

        #region -- 提供日と、各変換処理 --
        private string change_format(string s)
        {
            // Strips unit text, separators and a ".00" anywhere in the string, so "1,250.00万円"
            // becomes "1250".
            string hoge_1 = s.Replace("万円", "").Replace(".00", "").Replace(",", "").Replace("（ヶ月）", "").Replace("（なし）", "");
            // Only a value starting with a full-width bracket is unwrapped, so "（12）" becomes
            // "12". "（なし）" is already gone by this point and yields an empty string.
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
