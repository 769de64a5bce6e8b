using System.Drawing;

namespace WinCtls
{
    /// <summary>
    /// A control whose text, font and font colour can be set, as the graphs' "IText Support" regions do.
    /// </summary>
    public interface IText
    {
        string Text { get; set; }
        Font Font { get; set; }
        Color FontColor { get; set; }
    }

    /// <summary>
    /// A marker drawn on an equalizer graph.
    /// </summary>
    public interface IItem
    {
        RectangleF Rectangle { get; set; }
        string Text { get; set; }
        Color BackColor { get; set; }
        bool Visible { get; set; }
        ControlState MouseState { get; set; }
        bool IsSelect { get; set; }
    }

    /// <summary>
    /// A database helper.
    /// </summary>
    public interface IDataBase
    {
    }
}
