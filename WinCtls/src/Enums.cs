namespace WinCtls
{
    /// <summary>
    /// Mouse state of a drawn part: the form's caption buttons, the combo box and its arrow.
    /// </summary>
    public enum EMouseState
    {
        Normal,
        Move,
        Down,
        Up,
        Leave,
    }

    /// <summary>
    /// Which caption buttons a FormBase shows: all three, close and minimise, or close alone.
    /// </summary>
    public enum ESysButton
    {
        Normal,
        Close,
        Close_Mini,
    }

    /// <summary>
    /// Mouse state of an equalizer marker.
    /// </summary>
    public enum ControlState
    {
        Normal,
        Hover,
        Pressed,
    }

    /// <summary>
    /// Which value of an equalizer band a drag leaves as it is.
    /// </summary>
    public enum LockType
    {
        None,
        Gain,
        Fc,
    }

    /// <summary>
    /// Which corners are rounded: none or all.
    /// </summary>
    public enum RoundStyle
    {
        None,
        All,
    }

    /// <summary>
    /// Text effect of a MyLable.
    /// </summary>
    public enum TextStyle
    {
        None,
    }

    /// <summary>
    /// 数据库工作状态
    /// </summary>
    public enum WorkStat
    {
        Initialize,
        Free,
        Working,
    }

    /// <summary>
    /// 数据库使用类型
    /// </summary>
    public enum DataBaseUseType
    {
        SQLServer,
        Access,
        Oracle,
    }
}
