/*
 * A text box that shows a watermark: WaterText in WaterColor while the box is empty and has no
 * focus. InputTypeSet names the kind of input the box is for; both kinds take any text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace WinCtls
{
    public class MyBaseTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;

        public enum Inputtype
        {
            Normal,
            Varchar,
        }

        private string _waterText = "";
        private Color _waterColor = Color.DarkGray;

        [Category("附加属性"), Description("输入的数据类型")]
        public Inputtype InputTypeSet { get; set; }

        [Category("附加属性"), Description("水印文字")]
        public string WaterText
        {
            get { return _waterText; }
            set { _waterText = value; Invalidate(); }
        }

        [Category("附加属性"), Description("水印颜色")]
        public Color WaterColor
        {
            get { return _waterColor; }
            set { _waterColor = value; Invalidate(); }
        }

        /// <summary>
        /// The watermark is drawn over the box after the box has painted itself.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != WM_PAINT || Focused || TextLength > 0 || string.IsNullOrEmpty(_waterText))
                return;
            using (Graphics g = CreateGraphics())
            {
                TextRenderer.DrawText(g, _waterText, Font, ClientRectangle, _waterColor, BackColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
    }
}
