namespace AppClient
{
    partial class FrmMessBox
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMessBox));
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnCancel = new WinCtls.MyBaseButton();
            this.btnYes = new WinCtls.MyBaseButton();
            this.btnNo = new WinCtls.MyBaseButton();
            this.pbImage = new System.Windows.Forms.PictureBox();
            this.txt_Message = new System.Windows.Forms.Label();
            this.img = new System.Windows.Forms.ImageList(this.components);
            this.myPanel1 = new WinCtls.MyPanel();
            this.pnlBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).BeginInit();
            this.myPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.BackColor = System.Drawing.Color.Transparent;
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Controls.Add(this.btnYes);
            this.pnlBottom.Controls.Add(this.btnNo);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 99);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(394, 46);
            this.pnlBottom.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btnCancel.BaseColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btnCancel.ForeColor = System.Drawing.Color.DarkGray;
            this.btnCancel.Location = new System.Drawing.Point(249, 9);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Radius = 2;
            this.btnCancel.ShowNice = true;
            this.btnCancel.Size = new System.Drawing.Size(75, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.TriColor = System.Drawing.Color.White;
            this.btnCancel.TriRight = 4F;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btnYes.BaseColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btnYes.ForeColor = System.Drawing.Color.DarkGray;
            this.btnYes.Location = new System.Drawing.Point(71, 9);
            this.btnYes.Name = "btnYes";
            this.btnYes.Radius = 2;
            this.btnYes.ShowNice = true;
            this.btnYes.Size = new System.Drawing.Size(75, 25);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "Yes";
            this.btnYes.TriColor = System.Drawing.Color.White;
            this.btnYes.TriRight = 4F;
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btnNo.BaseColor = System.Drawing.Color.FromArgb(30, 30, 30);
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNo.ForeColor = System.Drawing.Color.DarkGray;
            this.btnNo.Location = new System.Drawing.Point(160, 9);
            this.btnNo.Name = "btnNo";
            this.btnNo.Radius = 2;
            this.btnNo.ShowNice = true;
            this.btnNo.Size = new System.Drawing.Size(75, 25);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.btnNo.TriColor = System.Drawing.Color.White;
            this.btnNo.TriRight = 4F;
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // 
            // pbImage
            // 
            this.pbImage.Location = new System.Drawing.Point(12, 17);
            this.pbImage.Margin = new System.Windows.Forms.Padding(0);
            this.pbImage.Name = "pbImage";
            this.pbImage.Size = new System.Drawing.Size(50, 50);
            this.pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbImage.TabIndex = 0;
            this.pbImage.TabStop = false;
            // 
            // txt_Message
            // 
            this.txt_Message.ForeColor = System.Drawing.Color.DarkGray;
            this.txt_Message.Location = new System.Drawing.Point(78, 17);
            this.txt_Message.Name = "txt_Message";
            this.txt_Message.Size = new System.Drawing.Size(277, 50);
            this.txt_Message.TabIndex = 1;
            this.txt_Message.Text = "label1";
            this.txt_Message.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // img
            // 
            this.img.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("img.ImageStream")));
            this.img.TransparentColor = System.Drawing.Color.Transparent;
            this.img.Images.SetKeyName(0, "Information.png");
            this.img.Images.SetKeyName(1, "Question.png");
            this.img.Images.SetKeyName(2, "Warning.png");
            // 
            // myPanel1
            // 
            this.myPanel1.BackColor = System.Drawing.Color.FromArgb(39, 39, 39);
            this.myPanel1.BaseColor = System.Drawing.Color.Transparent;
            this.myPanel1.Border3DStyle = WinCtls.MyPanel.BorderMode.All;
            this.myPanel1.BorderColor = System.Drawing.Color.Gray;
            this.myPanel1.Controls.Add(this.txt_Message);
            this.myPanel1.Controls.Add(this.pbImage);
            this.myPanel1.Location = new System.Drawing.Point(12, 9);
            this.myPanel1.MouseWheelScroll = true;
            this.myPanel1.Name = "myPanel1";
            this.myPanel1.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            this.myPanel1.RoundStyle = WinCtls.RoundStyle.All;
            this.myPanel1.Size = new System.Drawing.Size(370, 84);
            this.myPanel1.TabIndex = 3;
            // 
            // FrmMessBox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(25, 25, 25);
            this.ClientSize = new System.Drawing.Size(394, 145);
            this.Controls.Add(this.myPanel1);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMessBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Tips";
            this.TopMost = true;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMessBox_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.FrmMessBox_KeyUp);
            this.pnlBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbImage)).EndInit();
            this.myPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.PictureBox pbImage;
        private WinCtls.MyBaseButton btnNo;
        private WinCtls.MyBaseButton btnYes;
        private WinCtls.MyBaseButton btnCancel;
        private System.Windows.Forms.Label txt_Message;
        private System.Windows.Forms.ImageList img;
        private WinCtls.MyPanel myPanel1;
    }
}
