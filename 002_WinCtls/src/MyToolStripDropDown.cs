using System.Windows.Forms;

namespace WinCtls
{
    /// <summary>
    /// The drop-down list of MyComboBox, whose vertical scroll bar the combo box switches on.
    /// </summary>
    public class MyToolStripDropDown : ToolStripDropDown
    {
        public new bool VScroll
        {
            get { return base.VScroll; }
            set { base.VScroll = value; }
        }
    }
}
