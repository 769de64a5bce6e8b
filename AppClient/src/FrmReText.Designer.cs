namespace AppClient
{
    partial class FrmReText
    {
        private System.ComponentModel.IContainer components = null;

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
            this.myLable1 = new WinCtls.MyLable();
            this.txt = new WinCtls.MyBaseTextBox();
            this.btn_Ok = new WinCtls.MyBaseButton();
            this.btn_Exit = new WinCtls.MyBaseButton();
            this.txt_pw = new WinCtls.MyBaseTextBox();
            this.myLable2 = new WinCtls.MyLable();
            this.SuspendLayout();
            // 
            // myLable1
            // 
            this.myLable1.AutoSize = true;
            this.myLable1.ForeColor = System.Drawing.Color.DarkGray;
            this.myLable1.Location = new System.Drawing.Point(17, 30);
            this.myLable1.Name = "myLable1";
            this.myLable1.Size = new System.Drawing.Size(77, 12);
            this.myLable1.TabIndex = 0;
            this.myLable1.Text = "请输入名称：";
            this.myLable1.TextStyle = WinCtls.TextStyle.None;
            // 
            // txt
            // 
            this.txt.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.txt.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt.ForeColor = System.Drawing.Color.DarkGray;
            this.txt.InputTypeSet = WinCtls.MyBaseTextBox.Inputtype.Normal;
            this.txt.Location = new System.Drawing.Point(93, 26);
            this.txt.MaxLength = 100;
            this.txt.Name = "txt";
            this.txt.Size = new System.Drawing.Size(174, 21);
            this.txt.TabIndex = 1;
            this.txt.WaterColor = System.Drawing.Color.DarkGray;
            this.txt.WaterText = "";
            // 
            // btn_Ok
            // 
            this.btn_Ok.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btn_Ok.BaseColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btn_Ok.ForeColor = System.Drawing.Color.DarkGray;
            this.btn_Ok.InnerBorderColor = System.Drawing.Color.FromArgb(83, 87, 93);
            this.btn_Ok.Location = new System.Drawing.Point(61, 111);
            this.btn_Ok.Name = "btn_Ok";
            this.btn_Ok.Par = null;
            this.btn_Ok.Radius = 2;
            this.btn_Ok.ShowNice = true;
            this.btn_Ok.Size = new System.Drawing.Size(75, 23);
            this.btn_Ok.TabIndex = 2;
            this.btn_Ok.TagEx = null;
            this.btn_Ok.Text = "确定";
            this.btn_Ok.TriColor = System.Drawing.Color.White;
            this.btn_Ok.TriRight = 4F;
            this.btn_Ok.UseVisualStyleBackColor = false;
            this.btn_Ok.Click += new System.EventHandler(this.btn_Ok_Click);
            // 
            // btn_Exit
            // 
            this.btn_Exit.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btn_Exit.BaseColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btn_Exit.ForeColor = System.Drawing.Color.DarkGray;
            this.btn_Exit.InnerBorderColor = System.Drawing.Color.FromArgb(83, 87, 93);
            this.btn_Exit.Location = new System.Drawing.Point(154, 111);
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.Par = null;
            this.btn_Exit.Radius = 2;
            this.btn_Exit.ShowNice = true;
            this.btn_Exit.Size = new System.Drawing.Size(75, 23);
            this.btn_Exit.TabIndex = 3;
            this.btn_Exit.TagEx = null;
            this.btn_Exit.Text = "退出";
            this.btn_Exit.TriColor = System.Drawing.Color.White;
            this.btn_Exit.TriRight = 4F;
            this.btn_Exit.UseVisualStyleBackColor = false;
            this.btn_Exit.Click += new System.EventHandler(this.btn_Exit_Click);
            // 
            // txt_pw
            // 
            this.txt_pw.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.txt_pw.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_pw.ForeColor = System.Drawing.Color.DarkGray;
            this.txt_pw.InputTypeSet = WinCtls.MyBaseTextBox.Inputtype.Normal;
            this.txt_pw.Location = new System.Drawing.Point(93, 63);
            this.txt_pw.MaxLength = 100;
            this.txt_pw.Name = "txt_pw";
            this.txt_pw.Size = new System.Drawing.Size(174, 21);
            this.txt_pw.TabIndex = 5;
            this.txt_pw.UseSystemPasswordChar = true;
            this.txt_pw.WaterColor = System.Drawing.Color.DarkGray;
            this.txt_pw.WaterText = "";
            // 
            // myLable2
            // 
            this.myLable2.AutoSize = true;
            this.myLable2.ForeColor = System.Drawing.Color.DarkGray;
            this.myLable2.Location = new System.Drawing.Point(17, 67);
            this.myLable2.Name = "myLable2";
            this.myLable2.Size = new System.Drawing.Size(77, 12);
            this.myLable2.TabIndex = 4;
            this.myLable2.Text = "请输入密码：";
            this.myLable2.TextStyle = WinCtls.TextStyle.None;
            // 
            // FrmReText
            // 
            this.AcceptButton = this.btn_Ok;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(39, 39, 39);
            this.ClientSize = new System.Drawing.Size(284, 146);
            this.Controls.Add(this.txt_pw);
            this.Controls.Add(this.myLable2);
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.btn_Ok);
            this.Controls.Add(this.txt);
            this.Controls.Add(this.myLable1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FrmReText";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件任务栏名称修改";
            this.Load += new System.EventHandler(this.FrmReText_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private WinCtls.MyLable myLable1;
        private WinCtls.MyBaseTextBox txt;
        private WinCtls.MyBaseButton btn_Ok;
        private WinCtls.MyBaseButton btn_Exit;
        private WinCtls.MyBaseTextBox txt_pw;
        private WinCtls.MyLable myLable2;
    }
}
