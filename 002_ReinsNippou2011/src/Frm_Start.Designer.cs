namespace ReinsNippou2011
{
    partial class Frm_Start
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.Clb_Itiran = new System.Windows.Forms.CheckedListBox();
            this.label2 = new System.Windows.Forms.Label();
            this.Cmb_Hizuke = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.Txt_riyousyaId = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.Txt_password = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.Txt_logPath = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.Txt_csvPath1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.Txt_csvPath2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.Txt_csvPath3 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.Txt_csvPath4 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.Cmb_csv3_Mode = new System.Windows.Forms.ComboBox();
            this.Chk_BuGaiyousyo = new System.Windows.Forms.CheckBox();
            this.Txt_BuGaiyousyo_Path = new System.Windows.Forms.TextBox();
            this.Chk_Zumen = new System.Windows.Forms.CheckBox();
            this.Txt_Zumen_Path = new System.Windows.Forms.TextBox();
            this.Chk_Gazou = new System.Windows.Forms.CheckBox();
            this.Txt_Gazou_Path = new System.Windows.Forms.TextBox();
            this.Chk_TimerKinou = new System.Windows.Forms.CheckBox();
            this.Btn_Start = new System.Windows.Forms.Button();
            this.Btn_Close = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "日報名一覧";
            // 
            // Clb_Itiran
            // 
            this.Clb_Itiran.CheckOnClick = true;
            this.Clb_Itiran.FormattingEnabled = true;
            this.Clb_Itiran.Location = new System.Drawing.Point(12, 28);
            this.Clb_Itiran.Name = "Clb_Itiran";
            this.Clb_Itiran.Size = new System.Drawing.Size(260, 284);
            this.Clb_Itiran.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 322);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "日報日付";
            // 
            // Cmb_Hizuke
            // 
            this.Cmb_Hizuke.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Hizuke.FormattingEnabled = true;
            this.Cmb_Hizuke.Location = new System.Drawing.Point(80, 319);
            this.Cmb_Hizuke.Name = "Cmb_Hizuke";
            this.Cmb_Hizuke.Size = new System.Drawing.Size(192, 20);
            this.Cmb_Hizuke.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(290, 15);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "利用者ＩＤ";
            // 
            // Txt_riyousyaId
            // 
            this.Txt_riyousyaId.Location = new System.Drawing.Point(400, 12);
            this.Txt_riyousyaId.Name = "Txt_riyousyaId";
            this.Txt_riyousyaId.Size = new System.Drawing.Size(160, 19);
            this.Txt_riyousyaId.TabIndex = 5;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(290, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "パスワード";
            // 
            // Txt_password
            // 
            this.Txt_password.Location = new System.Drawing.Point(400, 37);
            this.Txt_password.Name = "Txt_password";
            this.Txt_password.PasswordChar = '*';
            this.Txt_password.Size = new System.Drawing.Size(160, 19);
            this.Txt_password.TabIndex = 7;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(290, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "ログファイル";
            // 
            // Txt_logPath
            // 
            this.Txt_logPath.Location = new System.Drawing.Point(400, 69);
            this.Txt_logPath.Name = "Txt_logPath";
            this.Txt_logPath.Size = new System.Drawing.Size(300, 19);
            this.Txt_logPath.TabIndex = 9;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(290, 97);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(95, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "CSV1（日報一覧）";
            // 
            // Txt_csvPath1
            // 
            this.Txt_csvPath1.Location = new System.Drawing.Point(400, 94);
            this.Txt_csvPath1.Name = "Txt_csvPath1";
            this.Txt_csvPath1.Size = new System.Drawing.Size(300, 19);
            this.Txt_csvPath1.TabIndex = 11;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(290, 122);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(95, 12);
            this.label7.TabIndex = 12;
            this.label7.Text = "CSV2（物件詳細）";
            // 
            // Txt_csvPath2
            // 
            this.Txt_csvPath2.Location = new System.Drawing.Point(400, 119);
            this.Txt_csvPath2.Name = "Txt_csvPath2";
            this.Txt_csvPath2.Size = new System.Drawing.Size(300, 19);
            this.Txt_csvPath2.TabIndex = 13;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(290, 147);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(83, 12);
            this.label8.TabIndex = 14;
            this.label8.Text = "CSV3（変換後）";
            // 
            // Txt_csvPath3
            // 
            this.Txt_csvPath3.Location = new System.Drawing.Point(400, 144);
            this.Txt_csvPath3.Name = "Txt_csvPath3";
            this.Txt_csvPath3.Size = new System.Drawing.Size(300, 19);
            this.Txt_csvPath3.TabIndex = 15;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(290, 172);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(95, 12);
            this.label9.TabIndex = 16;
            this.label9.Text = "CSV4（全物件）";
            // 
            // Txt_csvPath4
            // 
            this.Txt_csvPath4.Location = new System.Drawing.Point(400, 169);
            this.Txt_csvPath4.Name = "Txt_csvPath4";
            this.Txt_csvPath4.Size = new System.Drawing.Size(300, 19);
            this.Txt_csvPath4.TabIndex = 17;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(290, 197);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(77, 12);
            this.label10.TabIndex = 18;
            this.label10.Text = "CSV3のモード";
            // 
            // Cmb_csv3_Mode
            // 
            this.Cmb_csv3_Mode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_csv3_Mode.FormattingEnabled = true;
            this.Cmb_csv3_Mode.Items.AddRange(new object[] {
            "標準モード",
            "拡張型モード",
            "リアルモードV2",
            "＠モードV2"});
            this.Cmb_csv3_Mode.Location = new System.Drawing.Point(400, 194);
            this.Cmb_csv3_Mode.Name = "Cmb_csv3_Mode";
            this.Cmb_csv3_Mode.Size = new System.Drawing.Size(160, 20);
            this.Cmb_csv3_Mode.TabIndex = 19;
            // 
            // Chk_BuGaiyousyo
            // 
            this.Chk_BuGaiyousyo.AutoSize = true;
            this.Chk_BuGaiyousyo.Location = new System.Drawing.Point(290, 228);
            this.Chk_BuGaiyousyo.Name = "Chk_BuGaiyousyo";
            this.Chk_BuGaiyousyo.Size = new System.Drawing.Size(96, 16);
            this.Chk_BuGaiyousyo.TabIndex = 20;
            this.Chk_BuGaiyousyo.Text = "物件概要書保存";
            this.Chk_BuGaiyousyo.UseVisualStyleBackColor = true;
            // 
            // Txt_BuGaiyousyo_Path
            // 
            this.Txt_BuGaiyousyo_Path.Location = new System.Drawing.Point(400, 226);
            this.Txt_BuGaiyousyo_Path.Name = "Txt_BuGaiyousyo_Path";
            this.Txt_BuGaiyousyo_Path.Size = new System.Drawing.Size(300, 19);
            this.Txt_BuGaiyousyo_Path.TabIndex = 21;
            // 
            // Chk_Zumen
            // 
            this.Chk_Zumen.AutoSize = true;
            this.Chk_Zumen.Location = new System.Drawing.Point(290, 253);
            this.Chk_Zumen.Name = "Chk_Zumen";
            this.Chk_Zumen.Size = new System.Drawing.Size(72, 16);
            this.Chk_Zumen.TabIndex = 22;
            this.Chk_Zumen.Text = "図面保存";
            this.Chk_Zumen.UseVisualStyleBackColor = true;
            // 
            // Txt_Zumen_Path
            // 
            this.Txt_Zumen_Path.Location = new System.Drawing.Point(400, 251);
            this.Txt_Zumen_Path.Name = "Txt_Zumen_Path";
            this.Txt_Zumen_Path.Size = new System.Drawing.Size(300, 19);
            this.Txt_Zumen_Path.TabIndex = 23;
            // 
            // Chk_Gazou
            // 
            this.Chk_Gazou.AutoSize = true;
            this.Chk_Gazou.Location = new System.Drawing.Point(290, 278);
            this.Chk_Gazou.Name = "Chk_Gazou";
            this.Chk_Gazou.Size = new System.Drawing.Size(96, 16);
            this.Chk_Gazou.TabIndex = 24;
            this.Chk_Gazou.Text = "物件画像保存";
            this.Chk_Gazou.UseVisualStyleBackColor = true;
            // 
            // Txt_Gazou_Path
            // 
            this.Txt_Gazou_Path.Location = new System.Drawing.Point(400, 276);
            this.Txt_Gazou_Path.Name = "Txt_Gazou_Path";
            this.Txt_Gazou_Path.Size = new System.Drawing.Size(300, 19);
            this.Txt_Gazou_Path.TabIndex = 25;
            // 
            // Chk_TimerKinou
            // 
            this.Chk_TimerKinou.AutoSize = true;
            this.Chk_TimerKinou.Location = new System.Drawing.Point(290, 303);
            this.Chk_TimerKinou.Name = "Chk_TimerKinou";
            this.Chk_TimerKinou.Size = new System.Drawing.Size(180, 16);
            this.Chk_TimerKinou.TabIndex = 26;
            this.Chk_TimerKinou.Text = "タイマー機能（自動で開始する）";
            this.Chk_TimerKinou.UseVisualStyleBackColor = true;
            // 
            // Btn_Start
            // 
            this.Btn_Start.Location = new System.Drawing.Point(500, 330);
            this.Btn_Start.Name = "Btn_Start";
            this.Btn_Start.Size = new System.Drawing.Size(95, 28);
            this.Btn_Start.TabIndex = 27;
            this.Btn_Start.Text = "開始";
            this.Btn_Start.UseVisualStyleBackColor = true;
            this.Btn_Start.Click += new System.EventHandler(this.Btn_Start_Click);
            // 
            // Btn_Close
            // 
            this.Btn_Close.Location = new System.Drawing.Point(605, 330);
            this.Btn_Close.Name = "Btn_Close";
            this.Btn_Close.Size = new System.Drawing.Size(95, 28);
            this.Btn_Close.TabIndex = 28;
            this.Btn_Close.Text = "閉じる";
            this.Btn_Close.UseVisualStyleBackColor = true;
            this.Btn_Close.Click += new System.EventHandler(this.Btn_Close_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Frm_Start
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this.ClientSize = new System.Drawing.Size(716, 370);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Clb_Itiran);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.Cmb_Hizuke);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.Txt_riyousyaId);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.Txt_password);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.Txt_logPath);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.Txt_csvPath1);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.Txt_csvPath2);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.Txt_csvPath3);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.Txt_csvPath4);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.Cmb_csv3_Mode);
            this.Controls.Add(this.Chk_BuGaiyousyo);
            this.Controls.Add(this.Txt_BuGaiyousyo_Path);
            this.Controls.Add(this.Chk_Zumen);
            this.Controls.Add(this.Txt_Zumen_Path);
            this.Controls.Add(this.Chk_Gazou);
            this.Controls.Add(this.Txt_Gazou_Path);
            this.Controls.Add(this.Chk_TimerKinou);
            this.Controls.Add(this.Btn_Start);
            this.Controls.Add(this.Btn_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Frm_Start";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "日報データ自動取得システムＤＴ";
            this.Load += new System.EventHandler(this.Frm_Start_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckedListBox Clb_Itiran;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox Cmb_Hizuke;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox Txt_riyousyaId;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox Txt_password;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox Txt_logPath;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox Txt_csvPath1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox Txt_csvPath2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox Txt_csvPath3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox Txt_csvPath4;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox Cmb_csv3_Mode;
        private System.Windows.Forms.CheckBox Chk_BuGaiyousyo;
        private System.Windows.Forms.TextBox Txt_BuGaiyousyo_Path;
        private System.Windows.Forms.CheckBox Chk_Zumen;
        private System.Windows.Forms.TextBox Txt_Zumen_Path;
        private System.Windows.Forms.CheckBox Chk_Gazou;
        private System.Windows.Forms.TextBox Txt_Gazou_Path;
        private System.Windows.Forms.CheckBox Chk_TimerKinou;
        private System.Windows.Forms.Button Btn_Start;
        private System.Windows.Forms.Button Btn_Close;
        private System.Windows.Forms.Timer timer1;
    }
}
