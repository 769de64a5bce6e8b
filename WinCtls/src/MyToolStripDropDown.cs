using System.Windows.Forms;

namespace WinCtls
{
    /// <summary>
    /// The drop-down list of MyComboBox, whose vertical scroll flag the combo box sets.
    /// </summary>
    public class MyToolStripDropDown : ToolStripDropDown
    {
        /// <summary>
        /// Whether the list scrolls vertically. The flag is kept here and not handed to the base
        /// control: on Windows that only sets a state bit too, and Mono's ScrollableControl throws
        /// when it lays out scroll bars for a drop-down.
        /// </summary>
        public new bool VScroll { get; set; }
    }
}
