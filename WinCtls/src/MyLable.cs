using System.ComponentModel;
using System.Windows.Forms;

namespace WinCtls
{
    /// <summary>
    /// A label with a text effect; TextStyle.None draws the text plainly.
    /// </summary>
    public class MyLable : Label
    {
        [Category("附加属性"), Description("文字效果")]
        [DefaultValue(TextStyle.None)]
        public TextStyle TextStyle { get; set; }
    }
}
