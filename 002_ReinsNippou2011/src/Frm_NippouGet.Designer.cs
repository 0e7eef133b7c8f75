namespace ReinsNippou2011
{
    partial class Frm_NippouGet
    {
        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.pBar_Kensaku = new System.Windows.Forms.ProgressBar();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.Txt_Syorityu = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Txt_Syousai = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.Txt_Syorityu2 = new System.Windows.Forms.TextBox();
            this.Txt_Syousai2 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.tsl_jyoutai_hyouji = new System.Windows.Forms.ToolStripLabel();
            this.toolStripDropDownButton3 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tmi_ari = new System.Windows.Forms.ToolStripMenuItem();
            this.tmi_nashi = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel3 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripLabel4 = new System.Windows.Forms.ToolStripLabel();
            this.tsl_haikeisyoku = new System.Windows.Forms.ToolStripLabel();
            this.toolStripDropDownButton4 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tmi_kiiro = new System.Windows.Forms.ToolStripMenuItem();
            this.tmi_toumei = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripLabel6 = new System.Windows.Forms.ToolStripLabel();
            this.tsb_html_save = new System.Windows.Forms.ToolStripButton();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pBar_Kensaku
            // 
            this.pBar_Kensaku.Location = new System.Drawing.Point(103, 68);
            this.pBar_Kensaku.Name = "pBar_Kensaku";
            this.pBar_Kensaku.Size = new System.Drawing.Size(214, 18);
            this.pBar_Kensaku.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
            this.label1.Location = new System.Drawing.Point(99, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(223, 24);
            this.label1.TabIndex = 5;
            this.label1.Text = "日報データ取得中";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(12, 98);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(89, 12);
            this.label2.TabIndex = 7;
            this.label2.Text = "日報一覧の取得";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(12, 120);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 8;
            this.label4.Text = "処理中";
            // 
            // Txt_Syorityu
            // 
            this.Txt_Syorityu.Location = new System.Drawing.Point(103, 117);
            this.Txt_Syorityu.Name = "Txt_Syorityu";
            this.Txt_Syorityu.ReadOnly = true;
            this.Txt_Syorityu.Size = new System.Drawing.Size(214, 19);
            this.Txt_Syorityu.TabIndex = 9;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(12, 145);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 10;
            this.label5.Text = "物件詳細";
            // 
            // Txt_Syousai
            // 
            this.Txt_Syousai.Location = new System.Drawing.Point(103, 142);
            this.Txt_Syousai.Name = "Txt_Syousai";
            this.Txt_Syousai.ReadOnly = true;
            this.Txt_Syousai.Size = new System.Drawing.Size(214, 19);
            this.Txt_Syousai.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(12, 170);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(65, 12);
            this.label6.TabIndex = 12;
            this.label6.Text = "ＰＤＦ出力";
            // 
            // Txt_Syorityu2
            // 
            this.Txt_Syorityu2.Location = new System.Drawing.Point(103, 167);
            this.Txt_Syorityu2.Name = "Txt_Syorityu2";
            this.Txt_Syorityu2.ReadOnly = true;
            this.Txt_Syorityu2.Size = new System.Drawing.Size(214, 19);
            this.Txt_Syorityu2.TabIndex = 13;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(12, 195);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 14;
            this.label7.Text = "ＰＤＦ件数";
            // 
            // Txt_Syousai2
            // 
            this.Txt_Syousai2.Location = new System.Drawing.Point(103, 192);
            this.Txt_Syousai2.Name = "Txt_Syousai2";
            this.Txt_Syousai2.ReadOnly = true;
            this.Txt_Syousai2.Size = new System.Drawing.Size(214, 19);
            this.Txt_Syousai2.TabIndex = 15;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(0, 25);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(420, 200);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.tsl_jyoutai_hyouji,
            this.toolStripDropDownButton3,
            this.toolStripLabel3,
            this.toolStripLabel4,
            this.tsl_haikeisyoku,
            this.toolStripDropDownButton4,
            this.toolStripLabel6,
            this.tsb_html_save});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(420, 25);
            this.toolStrip1.TabIndex = 16;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(56, 22);
            this.toolStripLabel1.Text = "状態表示:";
            // 
            // tsl_jyoutai_hyouji
            // 
            this.tsl_jyoutai_hyouji.Name = "tsl_jyoutai_hyouji";
            this.tsl_jyoutai_hyouji.Size = new System.Drawing.Size(29, 22);
            this.tsl_jyoutai_hyouji.Text = "有り";
            // 
            // toolStripDropDownButton3
            // 
            this.toolStripDropDownButton3.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton3.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmi_ari,
            this.tmi_nashi});
            this.toolStripDropDownButton3.Name = "toolStripDropDownButton3";
            this.toolStripDropDownButton3.Size = new System.Drawing.Size(41, 22);
            this.toolStripDropDownButton3.Text = "変更";
            // 
            // tmi_ari
            // 
            this.tmi_ari.Name = "tmi_ari";
            this.tmi_ari.Size = new System.Drawing.Size(100, 22);
            this.tmi_ari.Text = "有り";
            this.tmi_ari.Click += new System.EventHandler(this.tmi_ari_Click);
            // 
            // tmi_nashi
            // 
            this.tmi_nashi.Name = "tmi_nashi";
            this.tmi_nashi.Size = new System.Drawing.Size(100, 22);
            this.tmi_nashi.Text = "無し";
            this.tmi_nashi.Click += new System.EventHandler(this.tmi_nashi_Click);
            // 
            // toolStripLabel3
            // 
            this.toolStripLabel3.Name = "toolStripLabel3";
            this.toolStripLabel3.Size = new System.Drawing.Size(11, 22);
            this.toolStripLabel3.Text = "|";
            // 
            // toolStripLabel4
            // 
            this.toolStripLabel4.Name = "toolStripLabel4";
            this.toolStripLabel4.Size = new System.Drawing.Size(44, 22);
            this.toolStripLabel4.Text = "背景色:";
            // 
            // tsl_haikeisyoku
            // 
            this.tsl_haikeisyoku.Name = "tsl_haikeisyoku";
            this.tsl_haikeisyoku.Size = new System.Drawing.Size(29, 22);
            this.tsl_haikeisyoku.Text = "黄色";
            // 
            // toolStripDropDownButton4
            // 
            this.toolStripDropDownButton4.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton4.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tmi_kiiro,
            this.tmi_toumei});
            this.toolStripDropDownButton4.Name = "toolStripDropDownButton4";
            this.toolStripDropDownButton4.Size = new System.Drawing.Size(41, 22);
            this.toolStripDropDownButton4.Text = "変更";
            // 
            // tmi_kiiro
            // 
            this.tmi_kiiro.Name = "tmi_kiiro";
            this.tmi_kiiro.Size = new System.Drawing.Size(100, 22);
            this.tmi_kiiro.Text = "黄色";
            this.tmi_kiiro.Click += new System.EventHandler(this.tmi_kiiro_Click);
            // 
            // tmi_toumei
            // 
            this.tmi_toumei.Name = "tmi_toumei";
            this.tmi_toumei.Size = new System.Drawing.Size(100, 22);
            this.tmi_toumei.Text = "透明";
            this.tmi_toumei.Click += new System.EventHandler(this.tmi_toumei_Click);
            // 
            // toolStripLabel6
            // 
            this.toolStripLabel6.Name = "toolStripLabel6";
            this.toolStripLabel6.Size = new System.Drawing.Size(11, 22);
            this.toolStripLabel6.Text = "|";
            // 
            // tsb_html_save
            // 
            this.tsb_html_save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsb_html_save.Name = "tsb_html_save";
            this.tsb_html_save.Size = new System.Drawing.Size(63, 22);
            this.tsb_html_save.Text = "HTML保存";
            this.tsb_html_save.Click += new System.EventHandler(this.tsb_html_save_Click);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.DefaultExt = "html";
            this.saveFileDialog1.Filter = "HTMLファイル|*.html|すべてのファイル|*.*";
            // 
            // Frm_NippouGet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.ClientSize = new System.Drawing.Size(420, 225);
            this.Controls.Add(this.pBar_Kensaku);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Txt_Syorityu);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Txt_Syousai);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.Txt_Syorityu2);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Txt_Syousai2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frm_NippouGet";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "日報データ自動取得システムＤＴ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Frm_NippouGet_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Frm_NippouGet_FormClosed);
            this.Load += new System.EventHandler(this.Frm_NippouGet_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
