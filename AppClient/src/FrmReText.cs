/*
 * Lets the user rename the application's taskbar text; the box loads the current AppText, and OK
 * saves the new text to the system settings only when the password box matches a fixed value.
 */
using System;
using System.Windows.Forms;

using WinCtls;
using DevOpt;

namespace AppClient
{
    /// <summary>
    /// 软件任务栏名称修改
    /// </summary>
    public partial class FrmReText : FormBase
    {
        public FrmReText()
        {
            InitializeComponent();
            txt.Select();
            txt.Focus();
        }

        private void FrmReText_Load(object sender, EventArgs e)
        {
            txt.Text = CSysMess.SystemSet.AppText;
        }

        /// <summary>
        /// 确定
        /// </summary>
        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // A wrong password returns silently, leaving the form open and the settings unchanged.
            if (txt_pw.Text != "ADMIN_PASSWORD")
                return;

            CSysMess.SystemSet.AppText = txt.Text;
            CCommon.SaveSystemSet();
            this.Close();
        }

        private void btn_Exit_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
