/*
 * Draws an audio equalizer panel on a PictureBox: a grid with frequency on a log scale and gain, a
 * response curve and an optional phase curve computed by native functions, and draggable markers
 * for parametric bands and for high/low-pass filter pairs. Band and filter parameters live in
 * _peqList and _hLpList. The marker rectangles in EqItems and HlpItems mirror them, and every path
 * that moves a marker (dragging in MoveEqItem/MoveHlpItem, or the Set* methods) writes both.
 * InlitDrawParameters must run before InitiPeq and InitiHlp, because those read the scale it
 * computes; OnSizeChanged and the margin setters call the three in that order. Painting reads
 * _peqList[0], so InitiPeq must have run before the first paint. The mouse handlers keep the
 * selection in _currEqItem/_selectedHlpItem and the drag state in _isBtnDown and the anchor p.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace WinCtls
{
    [DefaultEvent("SelectedIndexChanged")]
    [DefaultProperty("Items")]
    public class MyEqualizer : PictureBox, IText
    {
        /// <summary>
        /// Field initializers run before this body, so the palette, pens and dictionaries already
        /// exist here. The label texts must be in _textList before InlitMenu runs, because it reads
        /// the LockGain and LockFreq entries for the menu captions.
        /// </summary>
        public MyEqualizer()
        {
            // Double buffering with AllPaintingInWmPaint lets OnPaint redraw the whole grid and
            // curve in one pass without flicker, and ResizeRedraw repaints after every size
            // change.
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            base.BackColor = Color.Black;
            // Copies the fixed palette, so PeqBtnColorList can be edited or replaced without
            // touching colorlist. Items take the colour at their index modulo the list's length.
            _peqBtnColorList = colorlist.ToList();
            // These keys are fixed: DrawText, GetLableText and InlitMenu look them up by name, and
            // SetLableText overwrites their values.
            _textList.Add("Gain", "Gain： ");
            _textList.Add("Num", "Num： ");
            _textList.Add("Freq", "Freq： ");
            _textList.Add("Q", "Q： ");
            _textList.Add("Bp", "EQ OFF");
            _textList.Add("LockGain", "Lock Gain");
            _textList.Add("LockFreq", "Lock Freq");
            InlitMenu();
            // Entry 0 of ColorList tracks the main curve colour, and the MainCurveColor setter
            // keeps it in step afterwards.
            if (_colorList.Count == 0)
            {
                _colorList.Add(0, _mainCurveColor);
            }
            // A graph that keeps its default size gets no OnSizeChanged, so it lays itself out here.
            InlitDrawParameters();
            InitiPeq(_peqCount, _showNum);
            InitiHlp();
        }

        #region IText Support

        /// <summary>
        /// The text associated with the control.
        /// </summary>
        [Description("The text associated with the control.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
        /// <summary>
        /// The font used to display text in the control.
        /// </summary>
        [Description("The font used to display text in the control.")]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        public override Font Font
        {
            get { return base.Font; }
            set { base.Font = value; }
        }
        [Category("Appearance")]
        [Description("字体颜色")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public Color FontColor
        {
            get { return _fontColor; }
            set
            {
                if (_fontColor == value)
                    return;
                _fontColor = value;
                Invalidate();
            }
        }
        #endregion

        Color _fontColor = SystemColors.ControlText;

        Color _chnColor = Color.White;

        Font _chnFont = new Font("Calibri", 15f, FontStyle.Bold, GraphicsUnit.Point, 134);

        Font _btnTextFont = new Font("Calibri", 9f, FontStyle.Bold, GraphicsUnit.Point, 134);

        /// <summary>
        /// m_font draws the gain and frequency axis labels in OnPaint. Only a repaint follows a
        /// change.
        /// </summary>
        public Font TextFont
        {
            get { return m_font; }
            set
            {
                m_font = value;

                Invalidate(false);
            }
        }
        /// <summary>
        /// Colour of the control's Text, drawn as a caption inside the table. OnPaint always
        /// applies alpha 50 to it, so the caption shows faint.
        /// </summary>
        public Color ChnFontColor
        {
            get { return _chnColor; }
            set
            {
                if (_chnColor == value)
                    return;
                _chnColor = value;

                Invalidate(false);
            }
        }
        public Font ChnFont
        {
            get { return _chnFont; }
            set { _chnFont = value; Invalidate(false); }
        }
        public Font BtnTextFont
        {
            get { return _btnTextFont; }
            set { _btnTextFont = value; Invalidate(false); }
        }
        /// <summary>
        /// When false, OnPaint skips DrawText, which hides the readout of the current band's
        /// number, frequency, Q and gain above the table.
        /// </summary>
        public bool IsDrawText
        {
            get { return _isDrawText; }
            set { _isDrawText = value; Invalidate(false); }
        }
        
        /// <summary>
        /// Fine draws every horizontal row and the 20–90 sub-lines of each decade. Rough draws
        /// every second row and only the 20 and 50 sub-lines.
        /// </summary>
        public enum EqStyle
        {
            Fine,
            Rough,
        }
        EqStyle _formStyle = EqStyle.Fine;
        public EqStyle FormStyle
        {
            get { return _formStyle; }
            set
            {
                _formStyle = value;
                Invalidate(false);
            }
        }
        /// <summary>
        /// 曲线偏移量
        /// </summary>
        float _tableLeft = 50;
        /// <summary>
        /// 曲线偏移量
        /// </summary>
        public float TableLeft
        {
            get { return _tableLeft; }
            // Changing any margin rebuilds the scale and then recreates every band and filter with
            // default parameters. Earlier positions, gains and Q values are lost and must be set
            // again.
            set
            {
                _tableLeft = value;
                InlitDrawParameters();
                InitiPeq(_peqCount, _showNum);
                InitiHlp();
                Invalidate(false);
            }
        }
        /// <summary>
        /// 曲线偏移量
        /// </summary>
        float _tableRight = 15;
        /// <summary>
        /// 曲线偏移量
        /// </summary>
        public float TableRight
        {
            get { return _tableRight; }
            set
            {
                _tableRight = value;
                InlitDrawParameters();
                InitiPeq(_peqCount, _showNum);
                InitiHlp();
                Invalidate(false);
            }
        }

        float _tableTop = 20;

        public float TableTop
        {
            get { return _tableTop; }
            set
            {
                // The top margin also places the bypass overlay. The same full rebuild as
                // TableLeft follows.
                _tableTop = value;
                InlitDrawParameters();
                InitiPeq(_peqCount, _showNum);
                InitiHlp();
                Invalidate(false);
            }
        }

        float _tableBottom = 20;

        public float TableBottom
        {
            get { return _tableBottom; }
            set
            {
                _tableBottom = value;
                InlitDrawParameters();
                InitiPeq(_peqCount, _showNum);
                InitiHlp();
                Invalidate(false);
            }
        }

        /// <summary>
        /// Drawing width between the left and right margins. Example: Width 600 with margins 50 and
        /// 15 gives 535.
        /// </summary>
        public float TableWidth
        {
            get { return Width - _tableLeft - _tableRight; }
        }
        /// <summary>
        /// With the default height of 150 and margins of 20 and 20 this is 110 pixels.
        /// </summary>
        public float TableHeight
        {
            get { return Height - _tableTop - _tableBottom; }
        }
        /// <summary>
        /// Pixel width of one frequency decade. The grid lines at _tableLeft + OffsetX × k carry
        /// the 100, 1k and 10k labels, and a frequency f sits at _tableLeft + (log10 f − 1) ×
        /// OffsetX. Example: TableWidth 535 gives OffsetX ≈ 157.8, so 1 kHz lands about 315.6 px
        /// right of the left edge.
        /// </summary>
        public float OffsetX
        {
            get { return TableWidth / 3.39f; }
        }
        /// <summary>
        /// Number of horizontal grid rows. OffsetY and the gain tick labels in OnPaint both derive
        /// from it.
        /// </summary>
        int _decCount = 12;
        public int DecCount
        {
            get { return _decCount; }
            set
            {
                _decCount = value;
                Invalidate(false);
            }
        }
        public float OffsetY
        {
            // Height of one grid row. Example: TableHeight 110 with 12 rows gives about 9.17 px.
            get { return TableHeight / _decCount; }
        }

        /// <summary>
        /// Receives one value per pixel column from FilterCurve. InlitDrawParameters sizes it, and
        /// _yPhaseOutList, to _pixl.
        /// </summary>
        float[] _yOutList;

        float[] _yPhaseOutList;

        /// <summary>
        /// Converts a value from _yOutList into pixels above the 0 dB row. _phaseRatio does the
        /// same for the phase output.
        /// </summary>
        float _ratio;

        float _phaseRatio;

        /// <summary>
        /// Polylines that DrawCurve fills, one point per pixel column, in the coordinates of its
        /// off-screen bitmap.
        /// </summary>
        Point[] _eqPointList;

        Point[] _phasePointList;


        /// <summary>
        /// Drag anchor. It holds the mouse position at the press, then the dragged marker's centre
        /// after each move. MoveEqItem and MoveHlpItem shift the marker by the distance from this
        /// point.
        /// </summary>
        PointF p;

        /// <summary>
        /// Position of the last right-button press on a band marker.
        /// </summary>
        PointF p1;

        float[] FillY_out;

        Point[] FillPoints;

        Point[] Start_EndPoints;
        /// <summary>
        /// 传递给dll的参数
        /// </summary>
        public struct Peq
        {
            /// <summary>
            /// An array of these structs is marshalled to the native functions. A C# struct is laid
            /// out sequentially by default, so the field order and field types define the memory
            /// that the native side reads; reordering or retyping the fields changes what it
            /// receives.
            /// </summary>
            public uint Fc;
            public float Gain;
            public float Q;
            public byte Type;
            public byte Bypass;
        }
        /// <summary>
        /// 传递给dll的参数
        /// </summary>
        public struct Hlp
        {
            /// <summary>
            /// Same layout rule as Peq. Each filter pair is stored as a two-element array: element
            /// 0 is the high-pass entry (Type 0, Fc 20 by default) and element 1 the low-pass entry
            /// (Type 1, Fc 22000).
            /// </summary>
            public ushort Fc;
            public byte Type;
            public byte Slope;
            public byte Enable;
        }
        /// <summary>
        /// Called by DrawCurve, which reads _yOutList back as the gain curve. Passing element 0 by
        /// ref hands the native code the address of the array's storage, so the array must hold at
        /// least `pixel` floats; DrawCurve passes _pixl with arrays of exactly that length.
        /// </summary>
        [DllImport("gdi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FilterCurve(Peq[] peq, int peq_size, Hlp[] hlp, int hlp_size, ref float y_Out, int pixel);

        /// <summary>
        /// Same calling pattern as FilterCurve, writing into _yPhaseOutList. DrawCurve calls it
        /// only while ShowPhase is set.
        /// </summary>
        [DllImport("gdi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FilterPhaseCurve(Peq[] peq, int peq_size, Hlp[] hlp, int hlp_size, ref float y_Out, int pixel);

        [DllImport("gdi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FilterY(Peq[] peq, int peq_size, Hlp[] hlp, int hlp_size, ref float y_Out, int pixel, float minHz, float maxHz);

        [DllImport("gdi.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FilterPhaseY(Peq[] peq, int peq_size, Hlp[] hlp, int hlp_size, ref float y_Out, int pixel, float minHz, float maxHz);

        /// <summary>
        /// Label texts keyed by Gain, Num, Freq, Q, Bp, LockGain and LockFreq. The values are shown
        /// in the readout, the bypass overlay and the lock menu.
        /// </summary>
        Dictionary<string, string> _textList = new Dictionary<string, string>();

        /// <summary>
        /// A palette of 15 colours. The constructor copies it into _peqBtnColorList, and band and
        /// filter markers take colours from that list by index modulo its length.
        /// </summary>
        Color[] colorlist = { Color.Gold, Color.FromArgb(56, 157, 2),
                                Color.FromArgb(193, 227, 247), Color.FromArgb(191, 188, 132),Color.FromArgb(192, 0, 192) ,
                                Color.Red, Color.FromArgb(103, 165, 216), Color.SpringGreen,Color.FromArgb(114, 121, 60),
                                Color.FromArgb(233, 238, 238),Color.FromArgb(156, 116, 132), Color.FromArgb(145, 230, 232) ,
                                Color.FromArgb(255, 192, 255), Color.FromArgb(185, 244, 45),Color.FromArgb(238, 106, 167)};

        /// <summary>
        /// Which kind of marker a left-button drag moves. OnMouseMove sends Peq to MoveEqItem, and
        /// Hp or Lp to MoveHlpItem.
        /// </summary>
        public enum Select
        {
            Peq,
            Hp,
            Lp,
        }

        Select _selectType = Select.Peq;

        /// <summary>
        /// Setting this from outside redirects the next drag, because OnMouseMove uses it to choose
        /// between the current band and the selected filter marker.
        /// </summary>
        public Select SelectType
        {
            get { return _selectType; }
            set { _selectType = value; }
        }
        List<Color> _peqBtnColorList = new List<Color>();
        [Description("控点的颜色列表")]
        [Category("附加属性")]
        public List<Color> PeqBtnColorList
        {
            get { return _peqBtnColorList; }
            set
            {
                _peqBtnColorList = value;
                Invalidate(false);
            }
        }

        EqItemCollection _eqItems = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Eq控点")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public EqItemCollection EqItems
        {
            get
            {
                // The collection is created on first access with this control as its owner, so the
                // property never returns null.
                if (_eqItems == null)
                {
                    _eqItems = new EqItemCollection(this);
                }
                return _eqItems;
            }
        }

        HlpItemCollection _hlpItems = null;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Description("Hlp控点")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public HlpItemCollection HlpItems
        {
            get
            {


                // Created lazily like EqItems. InitiHlp goes through this getter, which is what
                // first allocates _hlpItems.
                if (_hlpItems == null)
                {
                    _hlpItems = new HlpItemCollection(this);
                }
                return _hlpItems;
            }
        }
        /// <summary>
        /// Used when InitiPeq builds band markers and by DrawCurve's overlay position. Changing it
        /// only repaints, so existing markers keep their old size until the next rebuild.
        /// </summary>
        Size _eqItemSize = new Size(16, 16);
        [Description("Eq控点 的大小")]
        public Size EqItemSize
        {
            get { return _eqItemSize; }
            set
            {
                _eqItemSize = value;

                Invalidate(false);
            }
        }
        /// <summary>
        /// Used when InitiHlp builds filter markers and when MoveHlpItem or SetHlpFc compute
        /// frequencies. Existing markers keep their size until the next rebuild.
        /// </summary>
        Size _hlpItemSize = new Size(18, 18);
        [Description("Eq控点 的大小")]
        public Size HlpItemSize
        {
            get { return _hlpItemSize; }
            set
            {
                _hlpItemSize = value;

                Invalidate(false);
            }
        }

        /// <summary>
        /// _currEqIndex is the band that the text readout and the right-click lock menu act on, and
        /// _currEqItem caches its marker.
        /// </summary>
        int _currEqIndex = 0;
        EqItem _currEqItem = null;

        /// <summary>
        /// 选中的Eq控点
        /// </summary>
        [Description("当前选中的Eq控点")]
        [Browsable(false)]
        public EqItem CurrEqItem
        {
            get
            {

                // Falls back to the item at _currEqIndex when nothing is cached. It returns null
                // only while no band markers exist.
                if (_currEqItem == null && EqItems.Count != 0)
                {
                    _currEqItem = _eqItems[_currEqIndex];
                }
                return _currEqItem;
            }
        }

        /// <summary>
        /// 选中的Eq控点的索引
        /// </summary>
        [Description("选中 Eq控点 的索引")]
        public int CurrEqIndex
        {
            get { return _currEqIndex; }
            set
            {
                if (_eqItems == null)
                    return;
                // Indices at or past the item count are ignored. Selection is set by comparing
                // each item's EqIndex, so exactly one marker ends up selected.
                if (value >= _eqItems.Count)
                    return;

                _currEqIndex = value;

                _currEqItem = _eqItems[_currEqIndex];

                foreach (EqItem item in EqItems)
                {
                    if (item.EqIndex == _currEqIndex)
                    {
                        item.IsSelect = true;

                    }
                    else
                        item.IsSelect = false;
                }

                Invalidate(false);
            }
        }

        /// <summary>
        /// _selectedHlpIndex indexes the flat HlpItems list, which holds two entries per pair (H,
        /// then L). Index 1 is therefore pair 0's low-pass marker, whereas HlpItem.HlpIndex holds
        /// the pair number.
        /// </summary>
        int _selectedHlpIndex = 0;
        HlpItem _selectedHlpItem = null;

        /// <summary>
        /// 选中的Eq控点
        /// </summary>
        [Description("当前选中的Eq控点")]
        [Browsable(false)]
        public HlpItem SelectedHlpItem
        {
            get
            {
                // Defaults to the first entry, which is pair 0's high-pass marker.
                if (_selectedHlpItem == null && HlpItems.Count != 0)
                    _selectedHlpItem = _hlpItems[0];
                return _selectedHlpItem;
            }
        }

        /// <summary>
        /// 选中的Eq控点的索引
        /// </summary>
        [Description("选中 Hlp控点 的索引")]
        public int SelectedHlpIndex
        {
            get { return _selectedHlpIndex; }
            set
            {
                if (_hlpItems == null)
                    return;
                // Indices at or above the count are ignored. Every IsSelect flag is cleared before
                // the new one is set, so a single filter marker is selected.
                if (value >= _hlpItems.Count)
                    return;

                _selectedHlpIndex = value;
                foreach (HlpItem item in _hlpItems)
                {
                    item.IsSelect = false;
                }

                _selectedHlpItem = _hlpItems[_selectedHlpIndex];
                _hlpItems[_selectedHlpIndex].IsSelect = true;
                Invalidate(false);
            }
        }


        /// <summary>
        /// dPen draws the fine grid lines. DarkLineColor recolours this pen in place instead of
        /// creating a new one.
        /// </summary>
        Pen dPen = new Pen(Color.FromArgb(0, 127, 0), 1);
        Color _darkLineColor = Color.FromArgb(0, 127, 0);
        /// <summary>
        /// 暗线颜色
        /// </summary>
        public Color DarkLineColor
        {
            get { return _darkLineColor; }
            set
            {
                _darkLineColor = value;
                dPen.Color = _darkLineColor;

                Invalidate(false);
            }
        }
        Color _tickColor = Color.Yellow;
        /// <summary>
        /// 刻度颜色
        /// </summary>
        public Color TickColor
        {
            get { return _tickColor; }
            set
            {
                _tickColor = value;
                Invalidate(false);
            }
        }
        /// <summary>
        /// bPen draws the decade lines and the table frame, and BrightLineColor recolours it in
        /// place.
        /// </summary>
        Pen bPen = new Pen(Color.FromArgb(0, 255, 0), 1);
        Color _brightLineColor = Color.FromArgb(0, 255, 0);
        /// <summary>
        /// 亮线颜色
        /// </summary>
        public Color BrightLineColor
        {
            get { return _brightLineColor; }
            set
            {
                _brightLineColor = value;

                bPen.Color = _brightLineColor;
                Invalidate(false);
            }
        }
        /// <summary>
        /// Pen for the main response line, 2 px wide. phcurve_pen below draws the phase line.
        /// </summary>
        Pen curve_pen = new Pen(Color.FromArgb(0, 100, 0), 2);

        Pen phcurve_pen = new Pen(Color.FromArgb(255, 255, 128, 0), 2);

        SolidBrush fillBrush = new SolidBrush(Color.FromArgb(70, Color.Gainsboro));

        Pen fill_pen = new Pen(Color.DimGray, 1);

        Font m_font = new Font("Arial", 8);
        /// <summary>
        /// 控点颜色
        /// </summary>
        Color _itemColor = Color.FromArgb(199, 210, 216);
        /// <summary>
        /// 控点颜色
        /// </summary>
        [Category("附加属性")]
        [Description("控点颜色")]
        public Color ItemColor
        {
            get { return _itemColor; }
            set
            {
                // Applied only when ItemDiffColor is false: every unselected band marker then
                // takes this colour, and the selected one keeps the active colour. With distinct
                // colours on, the value is stored and the markers are left unchanged.
                if (_itemColor == value)
                    return;
                _itemColor = value;

                if (_eqItems == null)
                    return;
                if (_itemDiffColor)
                    return;
                foreach (EqItem item in _eqItems)
                {
                    if (item.IsSelect)
                        continue;
                    item.BackColor = _itemColor;
                }
                Invalidate();
            }
        }

        Color _activeItemColor = Color.White;
        /// <summary>
        /// 选中控点的颜色
        /// </summary>
        [Category("附加属性")]
        [Description("选中控点颜色")]
        public Color ActiveItemColor
        {
            get { return _activeItemColor; }
            set
            {
                // Counterpart of ItemColor for the selected band. DrawOneItem also uses
                // _activeItemColor for a selected marker only when ItemDiffColor is false.
                if (_activeItemColor == value)
                    return;
                _activeItemColor = value;
                if (_eqItems == null)
                    return;
                if (_itemDiffColor)
                    return;
                foreach (EqItem item in _eqItems)
                {
                    if (!item.IsSelect)
                        continue;
                    item.BackColor = _activeItemColor;
                }

                Invalidate();
            }
        }
        Color _mainCurveColor = Color.FromArgb(0, 100, 0);
        /// <summary>
        /// 主曲线的颜色
        /// </summary>
        [Category("附加属性")]
        [Description("可控曲线颜色")]
        public Color MainCurveColor
        {
            get { return _mainCurveColor; }
            set
            {
                // Recolours curve_pen, which DrawCurve uses for the response line, and keeps entry
                // 0 of ColorList equal to this colour.
                _mainCurveColor = value;

                curve_pen.Color = _mainCurveColor;
                if (_colorList.Count == 0)
                {
                    _colorList.Add(0, _mainCurveColor);
                }
                else
                {
                    _colorList[0] = _mainCurveColor;
                }
                Invalidate(false);
            }
        }
        /// <summary>
        /// Offsets within one decade of the 20, 30 … 90 lines: element k is OffsetX × (log10(20 +
        /// 10k) − 1). Example: OffsetX 157.8 gives element 0 (20) ≈ 47.5 and element 3 (50) ≈
        /// 110.3. OnPaint adds these to each decade start to draw the sub-lines and to place the
        /// 20/50, 200/500 and 2k/5k labels.
        /// </summary>
        float[] _pStepList = new float[8];
        [Description("小格的偏移量集")]
        [Category("附加属性")]
        public float[] pStepList
        {
            get { return _pStepList; }
        }
        /// <summary>
        /// MaxTickGain and MinTickGain fix the gain at the top and bottom edges of the table. Curve
        /// scaling and marker placement both divide by their difference, so the two must differ.
        /// The 0 dB row is placed |MaxTickGain| units below the top, which matches the grid only
        /// when the range spans zero.
        /// </summary>
        int _minTickGain = -18;
        /// <summary>
        /// 最小刻度值
        /// </summary>
        [Description("刻度最小增益")]
        [Category("附加属性")]
        public int MinTickGain
        {
            get { return _minTickGain; }
            set
            {
                _minTickGain = value;
                Invalidate(false);
            }
        }

        int _maxTickGain = 18;
        /// <summary>
        /// 最大刻度值
        /// </summary>
        public int MaxTickGain
        {
            get { return _maxTickGain; }
            set
            {
                _maxTickGain = value;
                Invalidate(false);
            }
        }

        /// <summary>
        /// MinGain and MaxGain bound band dragging: MoveEqItem stops a marker's centre at their
        /// rows. Their span cancels out of _ratio, so they don't change the curve scale.
        /// </summary>
        int _minGain = -15;
        /// <summary>
        /// 最小增益值
        /// </summary>
        public int MinGain
        {
            get { return _minGain; }
            set { _minGain = value; }
        }
        int _maxGain = 15;
        /// <summary>
        /// 最大增益值
        /// </summary>
        public int MaxGain
        {
            get { return _maxGain; }
            set { _maxGain = value; }
        }
        /// <summary>
        /// Gain step between adjacent grid rows, used only for the tick label text. The labels
        /// agree with the curve scale only when SteptGain × DecCount equals MaxTickGain −
        /// MinTickGain, as with the defaults 3 × 12 = 36. Values ≤ 0 are ignored.
        /// </summary>
        int _steptGain = 3;
        /// <summary>
        /// 增益值步进
        /// </summary>
        [Description("增益步进值")]
        [Category("附加属性")]
        public int SteptGain
        {
            get { return _steptGain; }
            set
            {
                if (value <= 0)
                    return;
                _steptGain = value;
                Invalidate(false);
            }
        }

        /// <summary>
        /// OnPaint writes a gain label on every TickStept-th row. With 12 rows and a step of 2,
        /// labels appear on rows 0, 2 … 12.
        /// </summary>
        int _tickStept = 2;
        /// <summary>
        /// 纵向格数/度数
        /// </summary>
        [Category("附加属性")]
        [Description("指示纵向多少格画一度数字")]
        public int TickStept
        {
            get { return _tickStept; }
            set
            {
                if (value <= 0 || value > _decCount / 2)
                    return;
                _tickStept = value;
                Invalidate(false);
            }
        }
        /// <summary>
        /// 频率保留小数点位数
        /// </summary>
        byte _fcPlaces = 0;
        /// <summary>
        /// 频率保留小数点位数
        /// </summary>
        [Description("频率保留的小数位")]
        [Category("附加属性")]
        public byte FcPlaces
        {
            get { return _fcPlaces; }
            set
            {
                _fcPlaces = value;
            }
        }
        /// <summary>
        /// Number of pixel columns the curve spans, from the 10 Hz line to the 22 kHz line.
        /// </summary>
        int _pixl = 0;
        bool _showPhase = false;
        /// <summary>
        /// 是否显示相位曲线
        /// </summary>
        [Category("附加属性")]
        [Description("是否显示相位曲线")]
        public bool ShowPhase
        {
            get { return _showPhase; }
            set
            {
                _showPhase = value;
                Invalidate(false);
            }
        }


        /// <summary>
        /// Number of bands shown and fed to the curve calculation. Bands at or past this count are
        /// hidden and left out of FilterCurve.
        /// </summary>
        int _showNum = 31;

        int RCO_Y = 0;
        int std_y = 0;
        int RCO_X = 0;
        int buttonleft = 0;

        /// <summary>
        /// True from a press that starts a drag until the next release. MoveEqItem and MoveHlpItem
        /// do nothing while it is false.
        /// </summary>
        bool _isBtnDown = false;

        /// <summary>
        /// 初始化
        /// </summary>
        public void InlitDrawParameters()
        {
            // Recomputes the scale from the current size and margins and reallocates every
            // per-column buffer. It must run before DrawCurve, and before InitiPeq or InitiHlp
            // place markers.
            int index = 0;
            // i runs 20, 30 … 90, filling all eight entries of _pStepList.
            for (int i = 20; i < 100; i += 10)
            {
                _pStepList[index] = (float)(OffsetX * (Math.Log10(i) - 1));
                index++;
            }

            // Counts the columns from the 10 Hz line (log10 10 − 1 = 0) to the 22 kHz line, 3 +
            // (log10 22 − 1) ≈ 3.342 decades. Example: OffsetX 157.8 gives 527 columns.
            _pixl = Convert.ToInt32((OffsetX * 3) + ((float)Math.Log10(22) - 1) * OffsetX);

            // A control smaller than its margins makes OffsetX negative. Allocating an array of
            // negative length would throw, so one column is used instead.
            if (_pixl < 0)
                _pixl = 1;

            _yOutList = new float[_pixl];

            _yPhaseOutList = new float[_pixl];

            _eqPointList = new Point[_pixl];

            // With the defaults, tickGainH is 36, tickGainG 18 and gainH 30. gainPx is the
            // pixel height of the MinGain..MaxGain span and stdY the y of the 0 dB row. Example:
            // TableHeight 110 and TableTop 20 give gainPx ≈ 91.7 and stdY 75.
            float tickGainH = Math.Abs(MaxTickGain - MinTickGain);

            float tickGainG = Math.Abs(MaxTickGain);

            float gainH = Math.Abs(_maxGain - _minGain);

            float gainPx = TableHeight * gainH / tickGainH;

            float stdY = (TableHeight * tickGainG / tickGainH) + TableTop;

            // gainH cancels, so _ratio always equals TableHeight / (MaxTickGain −
            // MinTickGain). With the defaults that is 110 / 36 ≈ 3.06 px per unit of curve output.
            _ratio = gainPx / (Math.Abs(_maxGain - _minGain));

            _phasePointList = new Point[_pixl];

            // Likewise reduces to TableHeight / 360, so a phase swing of 360 units spans the full
            // table height.
            _phaseRatio = gainPx / (360 * gainH / tickGainH);

            // Log10(10) − 1 is 0, so the curve's first column sits on the table's left edge.
            buttonleft = (int)(_tableLeft + ((float)Math.Log10(10) - 1) * OffsetX);

            // endX is the x of the 22 kHz line, the right end of the curve.
            float endX = _tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX;

            RCO_Y = Height;
            std_y = (int)stdY;
            FillY_out = new float[_pixl];
            FillPoints = new Point[_pixl];
            Start_EndPoints = new Point[_pixl + 2];
            Start_EndPoints[0].X = (int)_tableLeft;
            Start_EndPoints[0].Y = (int)stdY;
            Start_EndPoints[_pixl + 1].X = (int)endX;
            Start_EndPoints[_pixl + 1].Y = (int)stdY;
        }
        /// <summary>
        /// 添加PEQ滑动条
        /// </summary>
        public void InitiPeq(int peqCount, int shownum)
        {
            // Rebuilds all band markers and a fresh parameter array for curve 0. It spreads
            // peqCount markers evenly in pixels, and so evenly in log frequency, between the 20 Hz
            // and 22 kHz lines on the 0 dB row. Bands at or past shownum start hidden.
            float lastX = _tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX;
            float firstX = _tableLeft + ((float)Math.Log10(20) - 1) * OffsetX;
            // peqCount + 1 gaps leave a margin at both ends. Example: 31 bands between x ≈ 97.5
            // and x ≈ 577.4 (left margin 50, OffsetX 157.8) give gaps of about 15 px.
            float itemwidth = (lastX - firstX) / (peqCount + 1);//x倍

            Peq[] peq = new Peq[_peqCount];

            float tickGainH = Math.Abs(MaxTickGain - MinTickGain);

            float tickGainG = Math.Abs(MaxTickGain);

            float std = TableHeight * tickGainG / tickGainH;

            // Clears the markers before rebuilding, so any earlier position, lock or selection
            // flag is dropped, and CurrEqItem finds the new marker at _currEqIndex, or at the
            // first band when there are fewer bands now.
            EqItems.Clear();
            _currEqItem = null;
            if (_currEqIndex >= peqCount)
                _currEqIndex = 0;

            for (int i = 0; i < peqCount; i++)
            {
                float x = _tableLeft + ((float)Math.Log10(20) - 1) * OffsetX + itemwidth * (i + 1) - _eqItemSize.Width / 2f;
                float y = _tableTop + std - _eqItemSize.Height / 2f;


                // Inverts the frequency mapping. freStep is the decade index of the marker centre
                // and up the offset inside that decade, so the frequency is 10^(up/OffsetX + 1) ×
                // 10^freStep. Example: a centre 1.5 decades right of the edge gives freStep 1 and
                // 10^1.5 ≈ 31.6, times 10 ≈ 316 Hz. The table ends at 22 kHz, so freStep stays
                // within 0..3.
                int freStep = (int)((x + _eqItemSize.Width / 2f - _tableLeft) / OffsetX);
                float up = (x + _eqItemSize.Width / 2f) - _tableLeft - OffsetX * freStep;
                float fre = (float)Math.Pow(10, up / OffsetX + 1);

                switch (freStep)
                {
                    case 0:
                        break;
                    case 1:
                        fre *= 10;
                        break;
                    case 2:
                        fre *= 100;
                        break;
                    case 3:
                        fre *= 1000;
                        break;
                }
                // Rounds to FcPlaces decimals through a string round trip. Convert.ToUInt32 below
                // rounds again to a whole number.
                String str = "0.".PadRight(FcPlaces + 2, '0');

                fre = (float)Convert.ToDecimal(fre.ToString(str));

                // Every band starts flat: gain 0, Q 1, type 0 and not bypassed.
                peq[i].Type = 0;
                peq[i].Gain = 0;
                peq[i].Q = 1;
                peq[i].Bypass = 0;
                peq[i].Fc = Convert.ToUInt32(fre);

                EqItem item = new EqItem();
                Rectangle r = new Rectangle((int)x, (int)y, _eqItemSize.Width, _eqItemSize.Height);
                item.Rectangle = r;

                // Takes a palette colour by band index when distinct colours are on. Example: band
                // 17 with 15 colours takes colour 2.
                if (_itemDiffColor)
                {
                    int number = i % _peqBtnColorList.Count;
                    item.BackColor = _peqBtnColorList[number];
                }
                else
                {
                    item.BackColor = _itemColor;
                }
                // Name holds the zero-based index, and Text the one-based number drawn on the
                // marker.
                item.EqIndex = i;
                item.Name = i.ToString();
                item.Text = (i + 1).ToString();

                if (item.EqIndex >= shownum)
                    item.Visible = false;

                EqItems.Add(item);

            }

            // Assigning through the indexer adds key 0 if it is absent, so this works on an empty
            // dictionary. It replaces any earlier band parameters.
            _peqList[0] = peq;
        }

        public void InitiHlp()
        {
            // Rebuilds one high-pass (H) and one low-pass (L) marker per filter pair and stores
            // default parameters for each pair in _hLpList. H markers start on the 20 Hz line and
            // L markers on the 22 kHz line, 13 and 28 px lower than the 0 dB marker row.
            if (_hLpList == null)
                return;

            float tickGainH = Math.Abs(MaxTickGain - MinTickGain);

            float tickGainG = Math.Abs(MaxTickGain);

            float std = TableHeight * tickGainG / tickGainH;

            HlpItems.Clear();
            _selectedHlpItem = null;

            // Both markers of a pair share HlpIndex i. MoveHlpItem finds a marker's partner
            // through the names i_H and i_L.
            for (int i = 0; i < _hLpCount; i++)
            {
                HlpItem itemLeft = new HlpItem();

                itemLeft.Name = i + "_H";
                itemLeft.HorL = "H";
                itemLeft.Text = "H";
                itemLeft.HlpIndex = i;

                HlpItem itemRight = new HlpItem();
                itemRight.Name = i + "_L";
                itemRight.HorL = "L";
                itemRight.Text = "L";
                itemRight.HlpIndex = i;

                // Colour from the palette by pair index. DrawOneItem still sets every filter
                // marker's colour to green each time it is drawn.
                int colorIndex = i % _peqBtnColorList.Count;
                itemLeft.BackColor = _peqBtnColorList[colorIndex];
                itemRight.BackColor = _peqBtnColorList[colorIndex];


                int y = Convert.ToInt32(_tableTop + std - _hlpItemSize.Height / 2f);

                int leftX = Convert.ToInt32(_tableLeft + ((float)Math.Log10(20) - 1) * OffsetX - _hlpItemSize.Width / 2f);
                int rightX = Convert.ToInt32(_tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX - _hlpItemSize.Width / 2f);

                RectangleF r = new RectangleF(leftX, y + 13, _hlpItemSize.Width, _hlpItemSize.Height);
                itemLeft.Rectangle = r;
                RectangleF r1 = new RectangleF(rightX, y + 28, _hlpItemSize.Width, _hlpItemSize.Height);
                itemRight.Rectangle = r1;

                _hlpItems.Add(itemLeft);
                _hlpItems.Add(itemRight);


                // Element 0 is the high-pass entry and element 1 the low-pass entry. MoveHlpItem
                // and the SetHlp* methods rely on this order.
                Hlp[] hlps = new Hlp[2];
                hlps[0].Type = 0;
                hlps[0].Enable = 0;
                hlps[0].Fc = 20;
                hlps[0].Slope = 0;
                hlps[1].Type = 1;
                hlps[1].Enable = 0;
                hlps[1].Fc = 22000;
                hlps[1].Slope = 0;
                _hLpList[i] = hlps;
            }
        }


        private void DrawOneItem(Graphics g, StringFormat format, IItem item)
        {
            // Draws one marker as its label text (the band number, H or L) centred on its
            // rectangle, with an opacity chosen from selection and mouse state. Hidden items draw
            // nothing.
            if (item is HlpItem)
                item.BackColor = Color.Green;

            if (!item.Visible)
                return;
            Color clr, brushClr;
            // A selected marker's text uses alpha 215, in its own colour when ItemDiffColor is on
            // and in ActiveItemColor otherwise. An unselected marker uses alpha 225 on hover, 255
            // when pressed and 200 otherwise.
            if (item.IsSelect)
            {
                if (_itemDiffColor)
                {
                    clr = Color.FromArgb(100, item.BackColor);
                    brushClr = Color.FromArgb(215, item.BackColor);
                }
                else
                {
                    clr = Color.FromArgb(100, _activeItemColor);
                    brushClr = Color.FromArgb(215, _activeItemColor);
                }
            }
            else
            {
                switch (item.MouseState)
                {
                    case ControlState.Hover:
                        clr = Color.FromArgb(100, item.BackColor);
                        brushClr = Color.FromArgb(225, item.BackColor);
                        break;
                    case ControlState.Pressed:
                        clr = Color.FromArgb(150, item.BackColor);
                        brushClr = Color.FromArgb(255, item.BackColor);
                        break;
                    case ControlState.Normal:
                        clr = Color.FromArgb(50, item.BackColor);
                        brushClr = Color.FromArgb(200, item.BackColor);
                        break;
                    default:
                        clr = Color.FromArgb(50, item.BackColor);
                        brushClr = Color.FromArgb(200, item.BackColor);
                        break;
                }
            }

            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            // Centres the measured text in the rectangle, shifted 1 px right and down.
            SizeF sizef = g.MeasureString(item.Text, _btnTextFont);
            RectangleF rect1 = new RectangleF(item.Rectangle.X + (item.Rectangle.Width - sizef.Width) / 2 + 1, item.Rectangle.Y + (item.Rectangle.Height - sizef.Height) / 2 + 1,
                 sizef.Width, sizef.Height);
            using (SolidBrush brush = new SolidBrush(brushClr))
                g.DrawString(item.Text, _btnTextFont, brush, rect1, format);
        }
        private void DrawItems(Graphics g, StringFormat format)
        {
            // Band markers are drawn first and filter markers second, so a filter label covers a
            // band label where they overlap.
            foreach (EqItem item in EqItems)
            {
                DrawOneItem(g, format, item);
            }


            foreach (HlpItem item in _hlpItems)
            {
                DrawOneItem(g, format, item);
            }

        }
        /// <summary>
        /// 绘制文本
        /// </summary>
        /// <param name="g"></param>
        private void DrawText(Graphics g)
        {
            // Readout for the current band only, read from curve 0. The gain takes its own colour:
            // magnitude above 10 is red, above 6 yellow, otherwise green. Example: −7.5 shows
            // yellow.
            Color gainColor = Color.FromArgb(0, 255, 0);

            Color textColor = Color.FromArgb(0, 255, 0);

            // With no parameter arrays yet, for example before InitiPeq, there is nothing to show.
            if (_peqList.Keys.Count == 0)
                return;

            float gain = _peqList[0][_currEqIndex].Gain;

            if (Math.Abs(gain) > 10)
            {
                gainColor = Color.FromArgb(255, 0, 0);
            }
            else if (Math.Abs(gain) > 6)
            {
                gainColor = Color.FromArgb(255, 255, 0);
            }

            //级数
            g.DrawString(_textList["Num"] + (_currEqIndex + 1), Font, new SolidBrush(textColor), _tableLeft, 4);
            //频率
            g.DrawString(_textList["Freq"] + _peqList[0][_currEqIndex].Fc + "Hz", Font, new SolidBrush(textColor), _tableLeft + 70, 4);
            //品质
            g.DrawString(_textList["Q"] + _peqList[0][_currEqIndex].Q, Font, new SolidBrush(textColor), _tableLeft + 180, 4);
            //增益
            g.DrawString(_textList["Gain"], Font, new SolidBrush(textColor), _tableLeft + 270, 4);
            // Each part sits at a fixed offset of 0, 70, 180, 270 or 310 px from the left margin
            // at y 4. The positions don't adapt to the label lengths.
            g.DrawString(gain + "dB", Font, new SolidBrush(gainColor), _tableLeft + 310, 4);
        }
        /// <summary>
        /// PEQ控点拖动时触发
        /// </summary>
        [Category("附加属性")]
        [Description("鼠标拖动EQ控点时触发")]
        public event EventHandler PeqMoved;
        /// <summary>
        /// 移动Eq控点方法
        /// </summary>
        /// <param name="item"></param>
        /// <param name="e"></param>
        private void MoveEqItem(EqItem item, MouseEventArgs e)
        {
            // Moves the current band marker by the mouse movement since p, clamped to the 20 Hz–22
            // kHz columns and to the MinGain–MaxGain rows, then writes the matching Fc and Gain
            // into curve 0.
            if (!_isBtnDown)
                return;
            if (!item.Visible)
                return;

            RectangleF r = item.Rectangle;
            // These limits put the marker's centre on the 20 Hz and 22 kHz lines.
            float minX = _tableLeft + OffsetX * (float)(Math.Log10(20) - 1) - item.Rectangle.Width / 2;
            float maxX = _tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX - r.Width / 2;

            float tickGainH = Math.Abs(MaxTickGain - MinTickGain);
            // Vertical limits keep the marker's centre between the rows of MaxGain and MinGain.
            // Example: ticks of ±18 and gains of ±15 on a 110 px table put them 9.2 px and 100.8
            // px below TableTop.
            float maxGainH = Math.Abs(MaxTickGain - MaxGain);
            float maxY = TableHeight * maxGainH / tickGainH - r.Height / 2;

            float minGainH = Math.Abs(MaxTickGain - MinGain);

            float minY = TableHeight * minGainH / tickGainH - r.Height / 2;

            float minYPx = _tableTop + maxY;
            float maxYPx = _tableTop + minY;


            // Adds the mouse movement since p to the marker's current position.
            float x = r.X + e.X - p.X;
            float y = r.Y + e.Y - p.Y;

            if (x < minX)
                x = minX;
            if (x > maxX)
                x = maxX;

            if (y < minYPx)
                y = minYPx;
            if (y > maxYPx)
                y = maxYPx;

            // A frequency lock leaves x and Fc untouched, and the gain lock below leaves y and
            // Gain untouched.
            if (item.LockParameter != LockType.Fc)
            {
                r.X = Convert.ToInt32(x);

                // Same pixel-to-frequency mapping as InitiPeq, applied to the new centre.
                int freStep = (int)((x + r.Width / 2 - _tableLeft) / OffsetX);

                float up = (x + r.Width / 2) - _tableLeft - OffsetX * freStep;
                float fre = (float)Math.Pow(10, up / OffsetX + 1);

                switch (freStep)
                {
                    case 0:
                        break;
                    case 1:
                        fre *= 10;
                        break;
                    case 2:
                        fre *= 100;
                        break;
                    case 3:
                        fre *= 1000;
                        break;
                }
                String str = "0.".PadRight(FcPlaces + 2, '0');

                fre = (float)Convert.ToDecimal(fre.ToString(str));
                if (fre > 22000)
                    fre = 22000;
                _peqList[0][item.EqIndex].Fc = Convert.ToUInt32(fre);
            }

            if (item.LockParameter != LockType.Gain)
            {
                r.Y = Convert.ToInt32(y);
                // Takes the gain from the marker centre: its distance below TableTop divided by
                // TableHeight, times the tick span, subtracted from MaxTickGain, then rounded to
                // 0.1. Example: a centre 27.5 px down a 110 px table gives 18 − 9 = +9.
                float curPosY = y + r.Height / 2 - _tableTop;
                float tick = curPosY / TableHeight * (MaxTickGain - MinTickGain);
                float value = MaxTickGain - tick;
                _peqList[0][item.EqIndex].Gain = (float)Convert.ToDecimal(value.ToString("0.0"));
            }
            // If the marker doesn't move there is no repaint and no PeqMoved, although Fc and Gain
            // above were still rewritten.
            if (item.Rectangle.Location == r.Location)
                return;

            item.Rectangle = r;

            Invalidate(false);

            // Re-anchors at the marker's centre, so from the next move on the centre follows the
            // cursor directly.
            p.X = r.X + r.Width / 2;
            p.Y = r.Y + r.Height / 2;

            if (PeqMoved != null)
            {
                PeqMoved(this, e);
            }
        }
        /// <summary>
        /// Hlp拖动时触发
        /// </summary>
        [Category("附加属性")]
        [Description("鼠标拖动高低通控点时触发")]
        public event EventHandler HlpMoved;
        /// <summary>
        /// 移动Lp控点方法
        /// </summary>
        /// <param name="item"></param>
        /// <param name="e"></param>
        private void MoveHlpItem(HlpItem item, MouseEventArgs e)
        {
            // Moves a filter marker horizontally only; its vertical position never changes.
            if (!_isBtnDown)
                return;
            if (!item.Visible)
                return;
            RectangleF r = item.Rectangle;
            float minX = _tableLeft + OffsetX * (float)(Math.Log10(20) - 1) - r.Width / 2;
            float maxX = _tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX - r.Width / 2;


            float x = r.Left + e.X - p.X;

            if (x < minX)
                x = minX;
            if (x > maxX)
                x = maxX;
            // Keeps each pair in order: an H marker can't move past its L partner's left edge, and
            // an L marker can't move left of its H partner. The partner is found by swapping H and
            // L in the name, for example 1_H and 1_L.
            if (item.HorL == "H")
            {
                HlpItem compItem = null;
                foreach (HlpItem hlp in _hlpItems)
                {
                    if (hlp.Name == item.Name.Replace("H", "L"))
                    {
                        compItem = hlp;
                        break;
                    }
                }
                if (x > compItem.Rectangle.Left)
                    x = compItem.Rectangle.Left;
            }
            else if (item.HorL == "L")
            {
                HlpItem compItem = null;
                foreach (HlpItem hlp in _hlpItems)
                {
                    if (hlp.Name == item.Name.Replace("L", "H"))
                    {
                        compItem = hlp;
                        break;
                    }
                }
                if (x < compItem.Rectangle.Left)
                    x = compItem.Rectangle.Left;
            }

            r.X = x;

            // Same pixel-to-frequency mapping as for band markers, measured from the centre of the
            // marker.
            int freStep = (int)((r.Left + _hlpItemSize.Width / 2f - _tableLeft) / OffsetX);

            float up = (r.Left + _hlpItemSize.Width / 2f) - _tableLeft - OffsetX * freStep;
            float fre = (float)Math.Pow(10, up / OffsetX + 1);

            switch (freStep)
            {
                case 0:
                    break;
                case 1:
                    fre *= 10;
                    break;
                case 2:
                    fre *= 100;
                    break;
                case 3:
                    fre *= 1000;
                    break;
            }
            String str = "0.".PadRight(FcPlaces + 2, '0');

            fre = (float)Convert.ToDecimal(fre.ToString(str));
            if (fre > 22000)
                fre = 22000;
            // H writes element 0 and L writes element 1 of the pair's array. Convert.ToUInt16
            // rounds the frequency to a whole number.
            if (item.HorL == "H")
            {
                _hLpList[item.HlpIndex][0].Fc = Convert.ToUInt16(fre);
            }
            else
            {
                _hLpList[item.HlpIndex][1].Fc = Convert.ToUInt16(fre);
            }
            // As in MoveEqItem, an unchanged position skips the repaint and HlpMoved.
            if (item.Rectangle.Location == r.Location)
                return;

            item.Rectangle = r;

            Invalidate(false);

            p.X = r.X + r.Width / 2;
            p.Y = r.Y + r.Width / 2;

            if (HlpMoved != null)
            {
                HlpMoved(this, e);
            }
        }

        /// <summary>
        /// Band parameters per curve. Key 0 is the curve that the markers edit and DrawCurve draws;
        /// further keys come from CurveCount and are written only through SetOtherEq. PeqList hands
        /// out this live dictionary, so callers see and can change the same arrays.
        /// </summary>
        Dictionary<int, Peq[]> _peqList = new Dictionary<int, Peq[]>();

        /// <summary>
        /// 返回所有peq参数
        /// </summary>
        public Dictionary<int, Peq[]> PeqList
        {
            get { return _peqList; }
        }

        /// <summary>
        /// Filter parameters per pair, keyed 0..HLpCount − 1. DrawCurve passes only pair 0 to the
        /// native functions.
        /// </summary>
        Dictionary<int, Hlp[]> _hLpList = new Dictionary<int, Hlp[]>();

        public Dictionary<int, Hlp[]> HLpList
        {
            get { return _hLpList; }
        }

        MyContextMenuStrip _ctextMenu = new MyContextMenuStrip();

        /// <summary>
        /// Right-click lock menu, shown by OnMouseUp when the release is over the current band.
        /// </summary>
        MyContextMenuStrip CtextMenu = new MyContextMenuStrip();

        private void InlitMenu()
        {
            // Each menu item carries its LockType in Tag and its _textList key in Name.
            // SetLableText finds the items by that Name, and OnMouseUp compares Tag with the
            // band's lock to set the check marks.
            CtextMenu.RadiusStyle = RoundStyle.None;
            CtextMenu.ItemRadiusStyle = RoundStyle.None;
            CtextMenu.ItemAnamorphosis = false;
            // The hover colour is derived from the application colour through
            // RenderHelper.GetColor, and the splitter and border reuse it.
            Color appclr = ControlMess.AppColor;
            CtextMenu.ItemHover = RenderHelper.GetColor(appclr, 0, -35, -24, -9);
            CtextMenu.ItemPressed = appclr;
            CtextMenu.TitleColor = appclr;
            CtextMenu.ItemSplitter = CtextMenu.ItemHover;
            CtextMenu.ItemBorder = CtextMenu.ItemHover;

            ToolStripMenuItem itemLockGain = new ToolStripMenuItem();
            itemLockGain.Text = _textList["LockGain"];
            itemLockGain.Name = "LockGain";
            itemLockGain.Tag = LockType.Gain;
            itemLockGain.TextAlign = ContentAlignment.MiddleCenter;
            itemLockGain.Click += new EventHandler(item_Click);
            CtextMenu.Items.Add(itemLockGain);

            ToolStripMenuItem itemLockFreq = new ToolStripMenuItem();
            itemLockFreq.Text = _textList["LockFreq"];
            itemLockFreq.Name = "LockFreq";
            itemLockFreq.Tag = LockType.Fc;
            itemLockFreq.TextAlign = ContentAlignment.MiddleCenter;
            itemLockFreq.Click += new EventHandler(item_Click);
            CtextMenu.Items.Add(itemLockFreq);
        }

        private void item_Click(object sender, EventArgs e)
        {
            // Toggles the clicked lock on the current band. A band holds a single LockParameter,
            // so checking one lock replaces the other; OnMouseUp rebuilds the check marks each
            // time the menu opens.
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem.Checked)
            {
                menuItem.Checked = false;
                CurrEqItem.LockParameter = LockType.None;
            }
            else
            {
                menuItem.Checked = true;
                CurrEqItem.LockParameter = (LockType)menuItem.Tag;
            }
        }
        bool _allByPass = false;
        /// <summary>
        /// 指示均衡器是否全部旁通
        /// </summary>
        [Category("附加属性")]
        [Description("指示均衡器是否全部旁通")]
        public bool AllByPass
        {
            // Only paints the bypass overlay. It does not change any Bypass field passed to the
            // native functions.
            get { return _allByPass; }
            set { _allByPass = value; Invalidate(false); }
        }
        bool _allVisible = true;
        /// <summary>
        /// 隐藏滑动条
        /// </summary>
        [Category("附加属性")]
        [Description("隐藏所有控点")]
        public bool AllVisible
        {
            get { return _allVisible; }
            set
            {
                // Applies only to the first ShowNum markers, so bands past ShowNum stay hidden
                // when this turns true.
                _allVisible = value;
                if (EqItems == null || EqItems.Count == 0)
                    return;
                for (int i = 0; i < _showNum; i++)
                {
                    EqItems[i].Visible = _allVisible;
                }
                Invalidate(false);
            }
        }

        private void DrawRegularPoly(Graphics g, HlpItem item, Color backcolor, Color bordercolor)
        {
            // Builds a hexagon whose vertices lie every 60° on the ellipse inscribed in the item's
            // rectangle. It outlines the hexagon with a 2 px pen and then fills it, so the fill
            // covers the inner half of the outline.
            double angle = Math.PI / 3; // 角度
            List<PointF> points = new List<PointF>();
            for (int i = 0; i < 6; i++)
            {
                double angled = angle * i;
                PointF p = new PointF();
                p.X = (float)(item.Rectangle.X + item.Rectangle.Width / 2 + item.Rectangle.Width / 2 * Math.Cos(angled));
                p.Y = (float)(item.Rectangle.Y + item.Rectangle.Height / 2 + item.Rectangle.Height / 2 * Math.Sin(angled));
                points.Add(p);
            }
            g.DrawPolygon(new Pen(bordercolor, 2), points.ToArray());
            GraphicsPath path = new GraphicsPath();
            path.AddLines(points.ToArray());

            g.FillPath(new SolidBrush(backcolor), path);

        }
        /// <summary>
        /// 绘制一条轨迹曲线
        /// </summary>
        /// <param name="g"></param>
        private void DrawCurve(Graphics g)
        {
            // Computes the response of curve 0 and draws it into an off-screen bitmap the size of
            // the table, then copies the bitmap to the table's top-left corner, so anything
            // outside the table is clipped by the bitmap bounds. Nothing is drawn in the designer,
            // nor in a table whose width or height rounds to zero or below, where the Bitmap
            // constructor would throw.
            if (DesignMode || Convert.ToInt32(TableWidth) <= 0 || Convert.ToInt32(TableHeight) <= 0)
                return;
            Bitmap bm = new Bitmap(Convert.ToInt32(TableWidth), Convert.ToInt32(TableHeight));
            Graphics memGraph = Graphics.FromImage(bm);

            List<Point> points = new List<Point>();
            Point pPoint = new Point(0, 0);

            Peq[] currPeq = new Peq[1];
            currPeq[0] = _peqList[0][_currEqIndex];

            int hlpCount = 0;

            // Without filter pairs, an empty array is passed with a count of 0; otherwise pair 0's
            // high-pass and low-pass entries are passed.
            Hlp[] hlps = new Hlp[2];
            if (_hLpCount > 0)
            {
                hlps = _hLpList[0];
                hlpCount = 2;
            }

            // Only the first _showNum bands are passed, so hidden bands have no effect on the
            // curve.
            FilterCurve(_peqList[0], _showNum, hlps, hlpCount, ref _yOutList[0], _pixl);

            if (_showPhase)
            {
                FilterPhaseCurve(_peqList[0], _showNum, hlps, hlpCount, ref _yPhaseOutList[0], _pixl);
            }

            int topStop = Convert.ToInt32(_tableTop);
            int bottomStop = Convert.ToInt32(_tableTop + TableHeight);

            // For each column, x = buttonleft + i and y = std_y − _ratio × value + 1, clamped to
            // one pixel beyond the table's top or bottom and then shifted into bitmap coordinates.
            // Example: std_y 75, _ratio 3.06 and a value of 6 give y 58, which is 38 inside the
            // bitmap. Clamped parts land at −1 or just past the bitmap and are cut off.
            for (int i = 0; i < _pixl; i++)
            {
                _eqPointList[i].X = RCO_X + i + buttonleft;
                _eqPointList[i].Y = Convert.ToInt32(std_y - _ratio * _yOutList[i]) + 1;

                pPoint = _eqPointList[i];

                if (_eqPointList[i].Y > bottomStop)
                {
                    _eqPointList[i].Y = bottomStop + 1;
                    pPoint.Y = bottomStop;
                }
                else if (_eqPointList[i].Y < topStop)
                {
                    _eqPointList[i].Y = topStop - 1;
                    pPoint.Y = topStop;
                }
                if (pPoint.Y <= bottomStop)
                {
                    pPoint.X -= buttonleft;
                    pPoint.Y -= Convert.ToInt32(_tableTop);
                    points.Add(pPoint);

                }
                _eqPointList[i].X -= buttonleft;
                _eqPointList[i].Y -= Convert.ToInt32(_tableTop);


                // The phase line uses the same columns and clamping, scaled by _phaseRatio around
                // the same 0 row.
                if (_showPhase)
                {
                    _phasePointList[i].X = RCO_X + i + buttonleft;
                    _phasePointList[i].Y = Convert.ToInt32(std_y - _phaseRatio * _yPhaseOutList[i]) + 1;

                    if (_phasePointList[i].Y > bottomStop)
                    {
                        _phasePointList[i].Y = bottomStop + 1;
                    }
                    else if (_phasePointList[i].Y < topStop)
                    {
                        _phasePointList[i].Y = topStop - 1;
                    }

                    _phasePointList[i].X -= buttonleft;
                    _phasePointList[i].Y -= Convert.ToInt32(_tableTop);
                }
            }

            if (points.Count == 0)
            {
                memGraph.Dispose();
                bm.Dispose();
                return;
            }


            pPoint = points[0];

            Point endPoint = points[points.Count - 1];


            int count1 = bottomStop - pPoint.Y;

            for (int i = 0; i < count1; i++)
            {
                points.Insert(0, new Point(pPoint.X, pPoint.Y + i));
            }

            int count2 = bottomStop - endPoint.Y;

            for (int i = 0; i < count2; i++)
            {
                points.Add(new Point(endPoint.X, endPoint.Y + i));
            }

            int count = endPoint.X - pPoint.X;

            for (int i = 0; i < count; i++)
            {
                points.Add(new Point(pPoint.X + 1, bottomStop));
            }

            // The phase line is drawn first, so the main curve stays on top.
            if (_showPhase)
            {
                memGraph.DrawLines(phcurve_pen, _phasePointList);
            }

            memGraph.DrawLines(curve_pen, _eqPointList);

            // The bitmap and its Graphics are created and disposed on every paint.
            g.DrawImage(bm, _tableLeft + 1, _tableTop);
            memGraph.Dispose();
            bm.Dispose();

        }
        protected override void OnPaint(PaintEventArgs e)
        {
            // Paints in layers: grid, frame, gain and frequency labels, the curve, the markers,
            // the optional readout, the caption and then the bypass overlay, so later layers cover
            // earlier ones.
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int i;

            int rowStep = _formStyle == EqStyle.Fine ? 1 : 2;

            // Starts at rowStep and stops before _decCount, leaving the top and bottom edges to
            // the frame lines below. In Rough style rowStep is 2, so every second row is skipped.
            for (i = rowStep; i < _decCount; i += rowStep)
            {
                g.DrawLine(dPen, _tableLeft, _tableTop + OffsetY * i, _tableLeft + TableWidth, _tableTop + OffsetY * i);
            }

            // Bright lines at the decade boundaries 100 Hz, 1 kHz and 10 kHz.
            for (i = 1; i < 4; i++)
            {
                g.DrawLine(bPen, _tableLeft + OffsetX * i, _tableTop, _tableLeft + OffsetX * i, _tableTop + OffsetY * _decCount);
            }

            if (_formStyle == EqStyle.Fine)
            {
                // Sub-lines for 20–90 in each of the first three decades, then the 22 kHz line at
                // the right end of the curve.
                for (i = 0; i < 8; i++)
                {
                    g.DrawLine(dPen, _tableLeft + _pStepList[i], _tableTop, _tableLeft + _pStepList[i], _tableTop + OffsetY * _decCount);
                    g.DrawLine(dPen, _tableLeft + OffsetX + _pStepList[i], _tableTop, _tableLeft + OffsetX + _pStepList[i], _tableTop + OffsetY * _decCount);
                    g.DrawLine(dPen, _tableLeft + OffsetX * 2 + _pStepList[i], _tableTop, _tableLeft + OffsetX * 2 + _pStepList[i], _tableTop + OffsetY * _decCount);
                }

                g.DrawLine(dPen, _tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX, _tableTop, _tableLeft + OffsetX * 3 + ((float)Math.Log10(22) - 1) * OffsetX, _tableTop + OffsetY * _decCount);
            }
            else
            {
                for (i = 0; i < 4; i++)
                {
                    // Only i 0 and 3, the positions of 20 and 50 in each decade.
                    if (i == 0 || i == 3)
                    {
                        g.DrawLine(dPen, _tableLeft + _pStepList[i], _tableTop, _tableLeft + _pStepList[i], _tableTop + OffsetY * _decCount);

                        g.DrawLine(dPen, _tableLeft + OffsetX + _pStepList[i], _tableTop, _tableLeft + OffsetX + _pStepList[i], _tableTop + OffsetY * _decCount);

                        g.DrawLine(dPen, _tableLeft + OffsetX * 2 + _pStepList[i], _tableTop, _tableLeft + OffsetX * 2 + _pStepList[i], _tableTop + OffsetY * _decCount);
                    }
                }
            }


            // The 20 kHz line inside the last, partial decade, drawn in both styles.
            g.DrawLine(dPen, _tableLeft + OffsetX * 3 + _pStepList[0], _tableTop, _tableLeft + OffsetX * 3 + _pStepList[0], _tableTop + OffsetY * _decCount);

            g.DrawLine(bPen, _tableLeft, _tableTop, _tableLeft + TableWidth, _tableTop);
            g.DrawLine(bPen, _tableLeft, _tableTop + OffsetY * _decCount, _tableLeft + TableWidth, _tableTop + OffsetY * _decCount);
            g.DrawLine(bPen, _tableLeft, _tableTop, _tableLeft, _tableTop + OffsetY * _decCount);
            g.DrawLine(bPen, _tableLeft + TableWidth, _tableTop, _tableLeft + TableWidth, _tableTop + OffsetY * _decCount);


            StringFormat format = new StringFormat(StringFormatFlags.FitBlackBox);
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Far;

            // The label for row i is MaxTickGain − SteptGain × i. Positive values get a plus sign,
            // and zero reads 0dB. The defaults give +18, +12, +6, 0dB, −6, −12 and −18.
            for (i = 0; i <= _decCount; i += _tickStept)
            {
                int v = _maxTickGain - _steptGain * i;

                String strGain = v.ToString();

                if (v != 0)
                {
                    strGain = v > 0 ? "+" + v : strGain;
                }
                else
                {
                    strGain = v + "dB";
                }

                float h = g.MeasureString(strGain, m_font).Height;
                // Right-aligned in the left margin, ending 6 px short of the table and centred
                // vertically on the row line.
                RectangleF rectf = new RectangleF(0, _tableTop + OffsetY * i - h / 2, _tableLeft - 6, h);
                g.DrawString(strGain, m_font, new SolidBrush(_tickColor), rectf, format);
            }

            // Frequency labels sit below the table at the decade starts and at _pStepList offsets
            // 0 (20) and 3 (50). A constant shift, or half the measured width, moves each text
            // left to sit under its line.
            g.DrawString("20", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + _pStepList[0]) - 8, (int)(_tableTop + OffsetY * _decCount + 3)));
            g.DrawString("50", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + _pStepList[3]) - 8, (int)(_tableTop + OffsetY * _decCount + 3)));



            g.DrawString("100", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 1) - 11, (int)(_tableTop + OffsetY * _decCount + 3)));
            g.DrawString("200", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 1 + _pStepList[0]) - 11, (int)(_tableTop + OffsetY * _decCount + 3)));
            g.DrawString("500", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 1 + _pStepList[3]) - 10, (int)(_tableTop + OffsetY * _decCount + 3)));



            g.DrawString("1k", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 2) - 8, (int)(_tableTop + OffsetY * _decCount + 3)));
            g.DrawString("2k", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 2 + _pStepList[0]) - 9, (int)(_tableTop + OffsetY * _decCount + 3)));
            g.DrawString("5k", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 2 + _pStepList[3]) - (int)g.MeasureString("50k", m_font).Width / 3, (int)(_tableTop + OffsetY * _decCount + 3)));

            g.DrawString("10k", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 3) - (int)g.MeasureString("10k", m_font).Width / 2, (int)(_tableTop + OffsetY * _decCount + 3)));
            g.DrawString("20k", m_font, new SolidBrush(_tickColor), new Point((int)(_tableLeft + OffsetX * 3 + _pStepList[0]) - (int)g.MeasureString("20k", m_font).Width / 2, (int)(_tableTop + OffsetY * _decCount + 3)));

            DrawCurve(g);

            DrawItems(g, format);

            if (_isDrawText)
            {
                DrawText(g);
            }

            format.Alignment = StringAlignment.Near;

            // The control's Text is drawn as a faint caption with alpha 50 near the table's
            // top-left corner.
            SizeF chnSize = g.MeasureString(Text, _chnFont);
            RectangleF rect = new RectangleF(_tableLeft + 10, _tableTop + 30, chnSize.Width, chnSize.Height);
            g.DrawString(Text, _chnFont, new SolidBrush(Color.FromArgb(50, _chnColor)), rect, format);



            format.Dispose();

            // The bypass overlay uses the Bp label, centred horizontally and placed just below the
            // table's middle.
            if (_allByPass)
            {
                g.TextRenderingHint = TextRenderingHint.AntiAlias;

                using (Font bpFont = new Font("Calibri", 42, FontStyle.Bold))
                {
                    SizeF size = g.MeasureString(_textList["Bp"], bpFont);

                    g.DrawString(_textList["Bp"], bpFont, Brushes.White,
                        new PointF(_tableLeft + (TableWidth - size.Width) / 2, TableTop + (TableHeight / 2 + _eqItemSize.Height)));
                }


            }
        }

        bool _showLockMenu = true;
        /// <summary>
        /// 是否显示锁定菜单
        /// </summary>
        [Category("附加属性")]
        [Description("右键控点时是否显示锁定菜单")]
        public bool ShowLockMenu
        {
            get { return _showLockMenu; }
            set
            {
                // When false the menu stays hidden, though OnMouseUp still updates its check
                // marks.
                _showLockMenu = value;
            }
        }

        protected override Size DefaultSize
        {
            get { return new Size(600, 150); }
        }


        int _curveCount = 1;
        /// <summary>
        /// 主控曲线数量
        /// </summary>
        [DefaultValue(1)]
        [Category("附加属性")]
        [Description("Eq曲线条数，最多10条")]
        public int CurveCount
        {
            get { return _curveCount; }
            set
            {
                // Values outside 1..10 are ignored. Otherwise the dictionary is replaced with
                // null entries for the other curves, and curve 0, which the markers edit, is kept.
                if (value < 1 || value > 10)
                    return;
                _curveCount = value;
                Peq[] main = _peqList[0];
                _peqList = new Dictionary<int, Peq[]>();
                for (int i = 0; i < _curveCount; i++)
                {
                    _peqList.Add(i, null);
                }
                _peqList[0] = main;

            }
        }


        int _peqCount = 31;
        /// <summary>
        /// Peq数量
        /// </summary>
        [DefaultValue(31)]
        [Category("附加属性")]
        [Description("Peq段数")]
        public int PeqCount
        {
            get { return _peqCount; }
            set
            {
                if (_peqCount == value)
                    return;
                _peqCount = value;

                // Values above 31 are stored but leave ShowNum and the markers unchanged.
                // Otherwise ShowNum follows the count and all markers are rebuilt with default
                // parameters.
                if (value > 31)
                    return;
                _showNum = _peqCount;

                InitiPeq(_peqCount, _showNum);

                Invalidate(false);
            }
        }
        /// <summary>
        /// 控点是否显示不同的颜色
        /// </summary>
        bool _itemDiffColor = true;
        /// <summary>
        /// 控点是否显示不同的颜色
        /// </summary>
        [Category("附加属性")]
        [Description("控点是否显示不同的颜色")]
        public bool ItemDiffColor
        {
            get { return _itemDiffColor; }
            set
            {
                // Recolours all band markers, the selected one included: palette colour by index
                // modulo the palette size when turned on, ItemColor for every marker when turned
                // off.
                if (_itemDiffColor == value)
                    return;
                _itemDiffColor = value;
                if (_eqItems == null)
                    return;
                foreach (EqItem item in _eqItems)
                {
                    int colorIndex = item.EqIndex % _peqBtnColorList.Count;
                    item.BackColor = _itemDiffColor ? _peqBtnColorList[colorIndex] : _itemColor;

                }

                Invalidate(false);
            }
        }

        int _hLpCount = 1;
        /// <summary>
        /// 高低通对数
        /// </summary>
        [Category("附加属性")]
        [Description("高低通对数，最多3对")]
        [DefaultValue(1)]
        public int HLpCount
        {
            get { return _hLpCount; }
            set
            {
                // Accepts 0..3. The dictionary is rebuilt with null placeholders that InitiHlp
                // fills at once, so every filter frequency and marker returns to its default. With
                // 0, no filter markers exist and DrawCurve passes no filters.
                if (value < 0 || value > 3)
                    return;
                _hLpCount = value;

                _hLpList = new Dictionary<int, Hlp[]>();

                for (int i = 0; i < _hLpCount; i++)
                {
                    _hLpList.Add(i, null);
                }

                InitiHlp();
                Invalidate(false);
            }
        }
        /// <summary>
        /// 显示段数
        /// </summary>
        [DefaultValue(31)]
        [Description("显示段数")]
        [Category("附加属性")]
        public int ShowNum
        {
            get { return _showNum; }
            set
            {
                // Clamped to the number of band markers; for example 40 with 31 bands becomes 31.
                // Markers from ShowNum on are hidden and those before it shown, which overrides
                // AllVisible.
                if (value > EqItems.Count)
                {
                    _showNum = EqItems.Count;
                }
                else
                {
                    _showNum = value;
                }
                if (EqItems.Count == 0)
                    return;
                for (int i = 0; i < EqItems.Count; i++)
                {
                    EqItem item = EqItems[i];
                    if (item.EqIndex >= _showNum)
                        item.Visible = false;
                    else
                        item.Visible = true;
                }

                Invalidate(false);
            }
        }

        /// <summary>
        /// Eq控点按下时触发
        /// </summary>
        [Category("附加属性")]
        [Description("在Eq控点上按下鼠标时触发")]
        public event EventHandler EqPressed;
        /// <summary>
        /// Hlp控点按下时触发
        /// </summary>
        [Description("在高低通控点上按下鼠标时触发")]
        [Category("附加属性")]
        public event EventHandler HLpPressed;
        /// <summary>
        /// 尺寸改变时合理化移动控点
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            // Rebuilds the scale, the markers and the parameters for the new size. Like the margin
            // setters, this resets every band and filter to its defaults.
            base.OnSizeChanged(e);
            InlitDrawParameters();
            InitiPeq(_peqCount, _showNum);
            InitiHlp();
        }
        /// <summary>
        /// 鼠标移动触发
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Acts only while the left button is held. Before a drag starts it updates the hover
            // state of markers under the cursor, skipping the current band and the selected filter
            // marker, without repainting. During a drag it moves the current band or the selected
            // filter marker, depending on _selectType.
            if (DesignMode)
                return;
            Point point = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                if (!_isBtnDown)
                {
                    foreach (EqItem item in EqItems)
                    {
                        if (item == CurrEqItem)
                        {
                            continue;
                        }
                        if (item.Rectangle.Contains(point))
                        {
                            item.MouseState = ControlState.Hover;
                        }
                        else
                        {
                            item.MouseState = ControlState.Normal;
                        }
                    }
                    foreach (HlpItem hlp in _hlpItems)
                    {
                        if (hlp == SelectedHlpItem)
                        {
                            continue;
                        }
                        if (hlp.Rectangle.Contains(point))
                        {
                            hlp.MouseState = ControlState.Hover;
                        }
                        else
                        {
                            hlp.MouseState = ControlState.Normal;
                        }
                    }
                }
                else
                {
                    if (_selectType == Select.Peq)
                    {
                        MoveEqItem(CurrEqItem, e);
                    }
                    else
                    {
                        MoveHlpItem(SelectedHlpItem, e);
                    }
                }
            }
        }
        /// <summary>
        /// 鼠标离开恢复控点原色
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Resets the hover and pressed looks of band markers other than the current one.
            // Filter markers are left as they are.
            if (DesignMode)
                return;
            foreach (EqItem item in EqItems)
            {
                if (item == CurrEqItem)
                    continue;
                item.MouseState = ControlState.Normal;
                Invalidate(false);
            }
        }
        /// <summary>
        /// Peq控点mouse anyUp
        /// </summary>
        [Category("附加属性")]
        [Description("鼠标Eq控点按下松开时触发")]
        public event EventHandler EqMouseUp;
        /// <summary>
        /// Hlp控点mouseUp
        /// </summary>
        [Category("附加属性")]
        [Description("鼠标高低通控点按下松开时触发")]
        public event EventHandler HlpMouseUp;
        /// <summary>
        /// 鼠标按下触发
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // A left press first tries a fast path that starts a drag on what is already selected.
            // If that fails, it runs a full hit test over band markers, then over filter markers.
            // A right press only makes the band under the cursor current for the lock menu.
            if (DesignMode)
                return;
            Point point = e.Location;
            bool isSelect = false;

            if (e.Button == MouseButtons.Left)
            {
                Boolean isSelectCurrEq = false;
                Boolean isSelectHlp = false;


                // Stops at the first visible marker under the cursor. The fast path starts a drag
                // only when that marker is the current band.
                foreach (EqItem item in EqItems)
                {
                    if (!item.Visible)
                        continue;
                    if (item.Rectangle.Contains(point))
                    {
                        if (_currEqIndex != item.EqIndex)
                            break;

                        isSelectCurrEq = true;

                        _isBtnDown = true;
                        p.X = e.X;
                        p.Y = e.Y;
                        break;
                    }
                }
                // Only the selected filter marker starts the fast path; any other one goes
                // through the full hit test below, which selects it.
                foreach (HlpItem item in _hlpItems)
                {
                    if (!item.Rectangle.Contains(point))
                        continue;

                    if (SelectedHlpItem != item)
                        continue;

                    isSelectHlp = true;

                    _isBtnDown = true;
                    p.X = e.X;
                    p.Y = e.Y;
                    break;
                }

                // A fast path applies only when the press matches the kind of marker already being
                // edited. Both paths raise the press event and return without touching other
                // markers.
                if (_selectType == Select.Peq && isSelectCurrEq)
                {
                    CurrEqItem.IsSelect = true;
                    _selectType = Select.Peq;
                    if (EqPressed != null)
                    {
                        EqPressed(this, e);
                    }
                    return;
                }
                else if ((_selectType == Select.Hp && isSelectHlp) || (_selectType == Select.Lp && isSelectHlp))
                {
                    _selectedHlpItem.IsSelect = true;

                    if (HLpPressed != null)
                    {
                        HLpPressed(this, e);
                    }
                    return;
                }
                //判断是否选中Peq控点
                foreach (EqItem item in EqItems)
                {
                    // Full pass: each visible band under the cursor becomes current, pressed and
                    // selected, and starts a drag; every other band is deselected and reset. Where
                    // markers overlap, the last one hit wins.
                    if (item.Rectangle.Contains(point))
                    {
                        if (!item.Visible)
                            continue;

                        //判断当前选中项
                        if (item != CurrEqItem)
                        {
                            this._currEqItem = item;
                            this._currEqIndex = item.EqIndex;

                            item.MouseState = ControlState.Pressed;
                            Invalidate(false);
                        }
                        else
                        {
                            item.MouseState = ControlState.Pressed;
                            Invalidate(false);
                        }

                        item.IsSelect = true;//选中


                        _selectType = Select.Peq;

                        _isBtnDown = true;
                        p.X = e.X;
                        p.Y = e.Y;

                        isSelect = true;

                    }
                    else
                    {
                        item.IsSelect = false;
                        item.MouseState = ControlState.Normal;
                        Invalidate(false);
                    }
                }
                //判断是否选中High/Low控点
                if (isSelect)
                {
                    if (EqPressed != null)
                    {
                        EqPressed(this, e);
                    }
                }
                else
                {
                    // Runs only when no band was hit. The same selection rules apply to filter
                    // markers, and _selectType becomes Hp or Lp from the side of the marker hit.
                    foreach (HlpItem item in _hlpItems)
                    {
                        if (item.Rectangle.Contains(point))
                        {
                            //判断当前选中项
                            if (item != SelectedHlpItem)
                            {
                                _selectedHlpItem = item;
                                _selectedHlpIndex = _hlpItems.IndexOf(item);

                                item.MouseState = ControlState.Pressed;
                                Invalidate(false);
                            }
                            else
                            {
                                item.MouseState = ControlState.Pressed;
                                Invalidate(false);
                            }

                            item.IsSelect = true;//选中
                            _selectType = item.HorL == "H" ? Select.Hp : Select.Lp;
                            _isBtnDown = true;
                            p.X = e.X;
                            p.Y = e.Y;

                            isSelect = true;
                        }
                        else
                        {
                            item.IsSelect = false;
                            item.MouseState = ControlState.Normal;
                            Invalidate(false);
                        }
                    }

                    if (isSelect)
                    {
                        if (HLpPressed != null)
                        {
                            HLpPressed(this, e);
                        }
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)//判断是否选中Peq控点
            {
                // Makes the visible band under the cursor current and sets _isBtnDown without
                // changing any selection flag. Hitting a hidden marker ends the whole handler. The
                // press point goes to p1, not p.
                foreach (EqItem item in EqItems)
                {
                    if (item.Rectangle.Contains(point))
                    {
                        if (!item.Visible)
                            return;

                        _selectType = Select.Peq;
                        _currEqItem = item;
                        _currEqIndex = item.EqIndex;
                        item.MouseState = ControlState.Pressed;
                        _isBtnDown = true;
                        p1.X = e.X;
                        p1.Y = e.Y;

                        isSelect = true;
                    }
                }

                if (isSelect)
                {
                    if (EqPressed != null)
                    {
                        EqPressed(this, e);
                    }
                }

            }
        }
        /// <summary>
        /// 鼠标弹起触发
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Ends any drag first, so no later MouseMove can move a marker until the next press.
            if (DesignMode)
                return;
            Point point = e.Location;
            bool isSelect = false;
            _isBtnDown = false;

            if (e.Button == MouseButtons.Left)
            {
                // Non-current bands get hover or normal looks. The current band stays selected
                // only if the release is over it.
                foreach (EqItem item in EqItems)
                {
                    if (!item.Visible)
                        continue;
                    if (item != CurrEqItem)
                    {
                        if (item.Rectangle.Contains(point))
                        {
                            item.MouseState = ControlState.Hover;
                            isSelect = true;
                        }
                        else
                        {
                            item.MouseState = ControlState.Normal;
                        }
                    }
                    else
                    {
                        if (item.Rectangle.Contains(point))
                        {
                            item.IsSelect = true;
                            isSelect = true;
                        }
                        else
                        {
                            item.IsSelect = false;
                        }
                    }

                }
                // A release over a band raises EqMouseUp and skips the base MouseUp. Otherwise
                // HlpMouseUp fires when a filter marker is hit, and the base MouseUp is raised.
                if (isSelect)
                {
                    if (EqMouseUp != null)
                    {
                        EqMouseUp(this, e);
                    }
                }
                else
                {
                    foreach (HlpItem item in _hlpItems)
                    {
                        if (item.Rectangle.Contains(point))
                            isSelect = true;
                    }
                    if (isSelect)
                    {
                        if (HlpMouseUp != null)
                        {
                            HlpMouseUp(this, e);
                        }
                    }
                    base.OnMouseUp(e);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right release over the current band syncs the menu's check marks with its lock
                // before showing the menu at the cursor.
                if (CurrEqItem.Rectangle.Contains(e.Location))
                {
                    foreach (ToolStripItem item in CtextMenu.Items)
                    {
                        if (item is ToolStripMenuItem)
                        {
                            ToolStripMenuItem menuItem = item as ToolStripMenuItem;

                            // A band with LockType.None leaves both items unchecked.
                            if ((LockType)menuItem.Tag == CurrEqItem.LockParameter && CurrEqItem.LockParameter != LockType.None)
                            {
                                menuItem.Checked = true;
                            }
                            else
                            {
                                menuItem.Checked = false;
                            }
                        }
                    }


                    if (_showLockMenu)
                    {

                        CtextMenu.Show(this, e.Location);
                    }

                }
                else
                {
                    if (!_isBtnDown) base.OnMouseUp(e);
                }
            }
        }

        /// <summary>
        /// 根据index获取hlpItem
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="HorL"></param>
        /// <returns></returns>
        private HlpItem GetHlpItem(int Index, string HorL)
        {
            // Linear search by pair number and side. It returns null when no such marker exists,
            // for example when Index is at or past HLpCount.
            if (_hlpItems == null)
                return null;

            foreach (HlpItem item in _hlpItems)
            {
                if (item.HlpIndex == Index && item.HorL == HorL)
                    return item;
            }
            return null;
        }
        /// <summary>
        /// 设置高低通控点的Fc值
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="HorL"></param>
        /// <param name="fc"></param>
        public void SetHlpFc(int Index, string HorL, float fc)
        {
            // Places the marker with the forward mapping x = TableLeft + (log10 fc − 1) × OffsetX,
            // centred on that line; fc 1000 sits two decades right of the edge. Unknown pairs or
            // sides are ignored.
            HlpItem item = GetHlpItem(Index, HorL);
            if (item == null)
                return;
            RectangleF r = item.Rectangle;
            r.X = _tableLeft + ((float)Math.Log10(fc) - 1) * OffsetX - _hlpItemSize.Width / 2f;
            item.Rectangle = r;

            if (HorL == "H")
            {
                // Convert.ToUInt16 rounds fc to a whole number and throws OverflowException
                // outside 0..65535.
                _hLpList[Index][0].Fc = Convert.ToUInt16(fc);
            }
            else
            {
                _hLpList[Index][1].Fc = Convert.ToUInt16(fc);
            }

            Invalidate(false);
        }
        /// <summary>
        /// 设置高低通控点的斜率值
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="HorL"></param>
        /// <param name="slope"></param>
        public void SetHlpSlope(int Index, string HorL, byte slope)
        {
            // No marker moves here. Index must be a key of HLpList (below HLpCount) or the lookup
            // throws, and any HorL other than "H" writes the low-pass entry.
            if (HorL == "H")
            {
                _hLpList[Index][0].Slope = slope;
            }
            else
            {
                _hLpList[Index][1].Slope = slope;
            }
            Invalidate(false);
        }
        /// <summary>
        /// 设置高低通控点的旁通值
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="HorL"></param>
        /// <param name="bypass"></param>
        public void SetHlpBypass(int Index, string HorL, byte bypass)
        {
            if (HorL == "H")
            {
                // The value is stored in the Enable field of the chosen entry.
                _hLpList[Index][0].Enable = bypass;
            }
            else
            {
                _hLpList[Index][1].Enable = bypass;
            }
            Invalidate(false);
        }

        /// <summary>
        /// 高低通控点
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="HorL"></param>
        /// <param name="fc"></param>
        /// <param name="slope"></param>
        /// <param name="bypass"></param>
        public void SetHlp(int Index, string HorL, float fc, byte slope, byte bypass)
        {
            // Combines SetHlpFc, SetHlpSlope and SetHlpBypass with a single repaint. Unknown pairs
            // are ignored before anything is written.
            HlpItem item = GetHlpItem(Index, HorL);
            if (item == null)
                return;
            RectangleF r = item.Rectangle;
            r.X = _tableLeft + ((float)Math.Log10(fc) - 1) * OffsetX - _hlpItemSize.Width / 2f;
            item.Rectangle = r;

            if (HorL == "H")
            {
                _hLpList[Index][0].Fc = Convert.ToUInt16(fc);
                _hLpList[Index][0].Slope = slope;
                _hLpList[Index][0].Enable = bypass;
            }
            else
            {
                _hLpList[Index][1].Fc = Convert.ToUInt16(fc);
                _hLpList[Index][1].Slope = slope;
                _hLpList[Index][1].Enable = bypass;
            }

            Invalidate(false);
        }
        /// <summary>
        /// 设置Peq增益
        /// </summary>
        /// <param name="eqIndex"></param>
        /// <param name="gain"></param>
        public void SetEqGain(int eqIndex, float gain)
        {
            // Inverse of the drag mapping: the marker top is TableTop + TableHeight × |MaxTickGain
            // − gain| / tick span − half the marker height − 0.5. Example: gain +9 on a 110 px
            // table with TableTop 20 and 16 px markers gives y 39. Unlike dragging, the gain is
            // not clamped to MinGain..MaxGain, and an index past the item count throws.
            EqItem item = _eqItems[eqIndex];

            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain - gain);

            RectangleF r = item.Rectangle;

            r.Y = _tableTop + TableHeight * (tickGainG / tickGainH) - _eqItemSize.Height / 2f - 0.5f;

            _peqList[0][eqIndex].Gain = gain;

            item.Rectangle = r;

            Invalidate(false);
        }
        /// <summary>
        /// 设置Peq频率
        /// </summary>
        /// <param name="eqIndex"></param>
        /// <param name="fc"></param>
        public void SetEqFc(int eqIndex, float fc)
        {
            // x uses the same log mapping as SetHlpFc, rounded to whole pixels. Fc goes through
            // ToUInt16, so values above 65535 throw even though Peq.Fc is a uint.
            EqItem item = _eqItems[eqIndex];

            RectangleF r = item.Rectangle;

            r.X = Convert.ToInt32(_tableLeft + ((float)Math.Log10(fc) - 1) * OffsetX - _eqItemSize.Width / 2f);

            _peqList[0][eqIndex].Fc = Convert.ToUInt16(fc);

            item.Rectangle = r;

            Invalidate(false);
        }

        /// <summary>
        ///  设置Peq类型
        /// </summary>
        /// <param name="eqIndex"></param>
        /// <param name="type"></param>
        public void SetEqType(int eqIndex, byte type)
        {
            // Changes only the data passed to the native curve functions; the marker stays where
            // it is.
            _peqList[0][eqIndex].Type = type;
            Invalidate(false);
        }

        /// <summary>
        /// 设置Peq品质因数
        /// </summary>
        /// <param name="eqIndex"></param>
        /// <param name="Qvalue"></param>
        public void SetEqQ(int eqIndex, float Qvalue)
        {
            _peqList[0][eqIndex].Q = Qvalue;
            Invalidate(false);
        }

        /// <summary>
        ///  设置Peq旁通
        /// </summary>
        /// <param name="eqIndex"></param>
        /// <param name="bypass"></param>
        public void SetEqBypass(int eqIndex, byte bypass)
        {
            _peqList[0][eqIndex].Bypass = bypass;
            Invalidate(false);
        }
        /// <summary>
        /// 直接设置Peq
        /// </summary>
        /// <param name="eqIndex"></param>
        /// <param name="type"></param>
        /// <param name="fc"></param>
        /// <param name="gain"></param>
        /// <param name="Qvalue"></param>
        /// <param name="bypass"></param>
        public void SetEq(int eqIndex, byte type, float fc, float gain, float Qvalue, byte bypass)
        {
            // Sets every parameter and places the marker with a single repaint, using the same
            // mappings as SetEqGain and SetEqFc, except that x is not rounded here.
            EqItem item = _eqItems[eqIndex];

            RectangleF r = item.Rectangle;

            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain - gain);

            r.Y = _tableTop + TableHeight * (tickGainG / tickGainH) - _eqItemSize.Height / 2f - 0.5f;

            r.X = _tableLeft + ((float)Math.Log10(fc) - 1) * OffsetX - _eqItemSize.Width / 2f;


            _peqList[0][eqIndex].Gain = gain;
            _peqList[0][eqIndex].Fc = Convert.ToUInt16(fc);
            _peqList[0][eqIndex].Type = type;
            _peqList[0][eqIndex].Q = Qvalue;
            _peqList[0][eqIndex].Bypass = bypass;

            item.Rectangle = r;

            Invalidate(false);
        }

        /// <param name="index"></param>
        /// <param name="eqIndex"></param>
        /// <param name="type"></param>
        /// <param name="fc"></param>
        /// <param name="gain"></param>
        /// <param name="Qvalue"></param>
        /// <param name="bypass"></param>
        public void SetOtherEq(int index, int eqIndex, byte type, float fc, float gain, float Qvalue, byte bypass)
        {
            // Writes curves other than 0, which have no markers and are not drawn by DrawCurve.
            // Curves created by CurveCount start as null, so an array must be stored in
            // PeqList[index] first.
            _peqList[index][eqIndex].Gain = gain;
            _peqList[index][eqIndex].Fc = Convert.ToUInt16(fc);
            _peqList[index][eqIndex].Type = type;
            _peqList[index][eqIndex].Q = Qvalue;
            _peqList[index][eqIndex].Bypass = bypass;
            Invalidate(false);

        }
        /// <summary>
        /// 直接高低通控点
        /// </summary>
        /// <param name="Index"></param>
        /// <param name="HorL"></param>
        /// <param name="fc"></param>
        /// <param name="slope"></param>
        /// <param name="bypass"></param>
        public void SetOtherHlp(int Index, string HorL, float fc, byte slope, byte bypass)
        {
            // Same writes as SetHlp, without moving a marker and without checking that the pair
            // has markers.
            if (HorL == "H")
            {
                _hLpList[Index][0].Fc = Convert.ToUInt16(fc);
                _hLpList[Index][0].Slope = slope;
                _hLpList[Index][0].Enable = bypass;
            }
            else
            {
                _hLpList[Index][1].Fc = Convert.ToUInt16(fc);
                _hLpList[Index][1].Slope = slope;
                _hLpList[Index][1].Enable = bypass;
            }
            Invalidate(false);
        }

        /// <summary>
        /// 获取所有标签的值
        /// </summary>
        /// <returns></returns>
        public string GetLableText()
        {
            // Produces Key|Text pairs joined by ';' in the format SetLableText reads, so the two
            // round-trip as long as no text contains '|' or ';'.
            String str = "";

            str += "Gain|" + _textList["Gain"] + ";";
            str += "Num|" + _textList["Num"] + ";";
            str += "Freq|" + _textList["Freq"] + ";";
            str += "Q|" + _textList["Q"] + ";";
            str += "Bp|" + _textList["Bp"] + ";";
            str += "LockGain|" + _textList["LockGain"] + ";";
            str += "LockFreq|" + _textList["LockFreq"];

            return str;
        }
        /// <summary>
        /// 直接设置标签的值
        /// </summary>
        /// <param name="NameAndTexts"></param>
        public void SetLableText(String NameAndTexts)
        {
            // Any exception is swallowed, and entries processed before it stay applied.
            try
            {
                if (String.IsNullOrEmpty(NameAndTexts))
                    return;
                string[] strs = NameAndTexts.Split(';');

                foreach (string s in strs)
                {
                    // Entries without a '|' are skipped, and unknown keys are added to _textList.
                    // Example: "Gain|Level: ;LockGain|Hold gain" changes the readout label and
                    // renames the lock menu item.
                    string[] texts = s.Split('|');
                    if (texts.Length < 2)
                    {
                        continue;
                    }
                    _textList[texts[0]] = texts[1];
                    if (texts[0] == "LockGain" || texts[0] == "LockFreq")
                    {
                        // Menu items are found by the Name set in InlitMenu, which equals the
                        // label key.
                        CtextMenu.Items[texts[0]].Text = texts[1];
                    }

                }

                Invalidate(false);
            }
            catch { }
        }

        /// <summary>
        /// Curve colours keyed by curve index, with entry 0 following MainCurveColor. Replacing the
        /// dictionary drops that link until MainCurveColor is set again.
        /// </summary>
        Dictionary<int, Color> _colorList = new Dictionary<int, Color>();
        /// <summary>
        /// 存储曲线颜色的集合
        /// </summary>
        public Dictionary<int, Color> ColorList { get { return _colorList; } set { _colorList = value; } }

        /// <summary>
        /// Backs IsDrawText; the readout is shown by default.
        /// </summary>
        bool _isDrawText = true;
    }
}
