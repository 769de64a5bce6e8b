/*
 * A themed, topmost replacement for the standard message box. The constructor localizes the
 * caption and message through the shared text table, shows and centres one, two or three buttons
 * for the requested MessageBoxButtons value, and picks an icon from the image list. Each button
 * stores its DialogResult and closes the form, so the caller reads the answer from ShowDialog.
 * Escape always answers No.
 */
using System;
using System.Data;
using System.Windows.Forms;

using WinCtls;
using DevOpt;

namespace AppClient
{
    /// <summary>
    /// 消息窗口
    /// </summary>
    public partial class FrmMessBox : Form
    {
        public FrmMessBox(string text, string title, MessageBoxButtons button, MessageBoxIcon icon)
            : base()
        {
            this.InitializeComponent();

            AppCommon.InitilSystemSet(this);
            
            // Title and text are each matched against cname among this form's MessageBox rows in
            // the current language, and the first match's ctext is used.
            string frm = " frm='FrmMessBox' and ctype='MessageBox' and texttype=2 and langid='" + CSysMess.SysLang + "'";
            DataRow[] dr = CSysMess.TextDt.Select(frm + " and cname='" + EscapeFilterValue(title) + "'");
            // With no matching row the designer caption stays, so the title argument itself is
            // never shown.
            if (dr.Length > 0)
                this.Text = dr[0]["ctext"].ToString();

            dr = CSysMess.TextDt.Select(frm + " and cname='" + EscapeFilterValue(text) + "'");
            if (dr.Length == 0)
            {
                this.txt_Message.Text = text;
            }
            else
            {
                this.txt_Message.Text = dr[0]["ctext"].ToString();
            }
           
            // Horizontal gap in pixels between adjacent visible buttons.
            int fl = 15; //间隔

            if (button == MessageBoxButtons.OK)
            {
                this.btnYes.Visible = true;
                this.btnNo.Visible = false; this.btnCancel.Visible = false;
                // With the 394-pixel panel and 75-pixel buttons, (394 - 75) / 2 puts Yes at 159.
                this.btnYes.Left = (this.pnlBottom.Width - this.btnYes.Width) / 2;
                this.btnYes.Text = AppCommon.GetText("C0058");
            }
            else if (button == MessageBoxButtons.YesNoCancel)
            {
                this.btnYes.Visible = true;
                this.btnNo.Visible = true;
                this.btnCancel.Visible = true;

                // Integer division gives (394 - 225 - 30) / 2 = 69, so Yes, No and Cancel start at
                // 69, 159 and 249.
                this.btnYes.Left = (this.pnlBottom.Width - this.btnYes.Width * 3 - fl * 2) / 2;
                this.btnNo.Left = this.btnYes.Right + fl;
                this.btnCancel.Left = this.btnNo.Right + fl;

                this.btnYes.Text = AppCommon.GetText("C0059");
                this.btnNo.Text = AppCommon.GetText("C0060");
                this.btnCancel.Text = AppCommon.GetText("C0061");
            }
            else
            {
                // Covers YesNo and every other MessageBoxButtons value, such as OKCancel, which is
                // shown as Yes/No.
                this.btnYes.Visible = true;
                this.btnNo.Visible = true;
                this.btnCancel.Visible = false;

                this.btnYes.Left = (this.pnlBottom.Width - this.btnYes.Width * 2 - fl) / 2;
                this.btnNo.Left = this.btnYes.Right + fl;

                this.btnYes.Text = AppCommon.GetText("C0059");
                this.btnNo.Text = AppCommon.GetText("C0060");
            }
            // Asterisk has the same enum value as Information and Exclamation the same as Warning;
            // Hand, Error, Stop and None leave the picture empty.
            if (icon == MessageBoxIcon.Asterisk)
            {
                this.pbImage.Image = img.Images["Information.png"];
            }
            else if (icon == MessageBoxIcon.Exclamation)
            {
                this.pbImage.Image = img.Images["Warning.png"];
            }
            else if (icon == MessageBoxIcon.Question)
            {
                this.pbImage.Image = img.Images["Question.png"];
            }
        }

        /// <summary>
        /// Doubles single quotes so the value stays one literal inside the Select filter, e.g. it's
        /// becomes it''s; null stays null and concatenates as empty.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;
            this.Close();
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FrmMessBox_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Escape before child controls, and it answers No even
            // when the No button is hidden.
            if (e.KeyCode == Keys.Escape)
            {
                btnNo_Click(sender, new EventArgs());
            }
        }

        private void FrmMessBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                btnNo_Click(sender, new EventArgs());
            }
        }
    }
}
