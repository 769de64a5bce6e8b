/*
 * Draws an equalizer graph: a grid with a log-frequency x axis and a gain y axis, response and
 * optional phase curves computed by the native FilterCurve and FilterPhaseCurve calls, and
 * draggable band and H/L control points on top. InlitDrawParameters sets the scale factors and
 * curve buffers, InitiPeq and InitiHlp build the item rectangles and default filter arrays, and
 * all three run again on resize and on margin changes. OnPaint draws, in order, the grid, the tick
 * labels, the curves, the items and the text. On mouse press a current item is picked; a drag
 * turns the pointer position into frequency and gain (or, with the right button, a horizontal move
 * into Q), written into _mainPeqList or _mainHLpList, and raises events. The public Set* methods
 * work the other way, placing items from values.
 */
using System.Drawing;
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Drawing.Text;
using System.ComponentModel;

namespace WinCtls
{
    [DefaultProperty("Items")]
    [DefaultEvent("SelectedIndexChanged")]
    public class EqualizerList : PictureBox, IText
    {
        #region DllImport
        /// <summary>
        /// Native response routine. It receives the Peq array with its count, the Hlp array with
        /// its count, and a ref to the first element of the output buffer, so the buffer must hold
        /// at least `pixel` floats. InlitDrawParameters sizes every buffer passed here to _pixl.
        /// The Cdecl convention and the entry name must match the native export: FilterY, the
        /// export that takes the frequency span (FilterCurve itself spans a fixed 10 Hz..22 kHz).
        /// </summary>
        [DllImport(@"gdi.dll", EntryPoint = "FilterY", CallingConvention = CallingConvention.Cdecl)]
        static extern void FilterCurve(Peq[] peq, int peq_size, Hlp[] hlp, int hlp_size, ref float y_Out, int pixel, float minHz, float maxHz);
        /// <summary>
        /// Same call shape as FilterCurve. DrawCurveList passes _yPhaseOutList as the output buffer
        /// and calls this only when ShowPhase is on. Its export is FilterPhaseY.
        /// </summary>
        [DllImport(@"gdi.dll", EntryPoint = "FilterPhaseY", CallingConvention = CallingConvention.Cdecl)]
        static extern void FilterPhaseCurve(Peq[] peq, int peq_size, Hlp[] hlp, int hlp_size, ref float y_Out, int pixel, float minHz, float maxHz);
        #endregion
        #region 结构
        //均衡器点
        public struct Peq
        {
            /// <summary>
            /// Frequency in whole hertz. Drag code rounds the value and caps it at 22000 before
            /// storing it here; the Set* methods convert through UInt16 first.
            /// </summary>
            public uint Fc;
            /// <summary>
            /// Drag code stores the gain rounded to one decimal. Right-drag keeps Q between 0.3 and
            /// 50 and rounds it to two decimals.
            /// </summary>
            public float Gain;
            public float Q;
            //peq类型
            public byte Type;
            /// <summary>
            /// Per the Set* parameter docs, 1 means bypass and 0 means active. InitiPeq starts
            /// every band at 0.
            /// </summary>
            public byte Bypass;
        }
        //高低通控点
        public struct Hlp
        {
            /// <summary>
            /// ushort field. Values reach it through Convert.ToUInt16, which rounds and throws
            /// OverflowException above 65535.
            /// </summary>
            public ushort Fc;
            public byte Type;
            public byte Slope;
            /// <summary>
            /// The Set* methods write their bypass argument into this field. InitiHlp starts both
            /// entries of each pair at 1.
            /// </summary>
            public byte Enable;
        } 
        #endregion
        #region 枚举
        /// <summary>
        /// Fine draws every horizontal row line and eight minor lines per decade. Rough draws every
        /// second row line and only the 2x and 5x minor lines.
        /// </summary>
        public enum EqStyle
        {
            Fine = 0,
            Rough = 1,
        }
        /// <summary>
        /// In Geq mode a left-drag changes only gain, never frequency, and a right-drag leaves Q
        /// alone.
        /// </summary>
        public enum OprateType
        {
            //参量类型均衡
            Peq = 0,
            //图形类型均衡
            Geq = 1,
        }
        /// <summary>
        /// Chooses whether a left-drag moves the current band item or the selected H/L item.
        /// OnMouseDown sets it from the item that was pressed.
        /// </summary>
        public enum Select
        {
            Peq, Hp, Lp
        }
        /// <summary>
        /// Inside draws each label centred in a filled marker, with H/L items drawn as hexagons.
        /// Outside draws band items as rings with the label above, and H/L items as filled circles
        /// with the label below.
        /// </summary>
        public enum PointStyle
        {
            Inside, Outside
        } 
        #endregion
        #region 私有变量
        /// <summary>
        /// Display texts keyed by fixed names that the constructor adds. DrawText, InlitMenu,
        /// GetLableText and the bypass overlay read them by key, so the seven constructor keys must
        /// stay present. SetLableText can overwrite them or add new keys, but never removes any.
        /// </summary>
        private Dictionary<string, string> _textList = new Dictionary<string, string>();
        /// <summary>
        /// Output buffers of length _pixl for the native calls, one value per pixel column of the
        /// table. Both are reallocated by InlitDrawParameters whenever the width changes.
        /// </summary>
        float[] _yOutList;
        float[] _yPhaseOutList;
        /// <summary>
        /// Pixels per unit of FilterCurve output; _phaseRatio does the same for phase output. Both
        /// are set in InlitDrawParameters.
        /// </summary>
        float _ratio;
        float _phaseRatio;
        /// <summary>
        /// One point per pixel column. The array is reused for the main curve and then overwritten
        /// for every extra curve within the same paint.
        /// </summary>
        Point[] _eqPointList;
        Point[] _phasePointList;
        OprateType _eqType = OprateType.Peq;
        PointStyle _pStyte = PointStyle.Inside;
        PointF p;//按下时点位置
        PointF p1;//右键按下时点位置
        /// <summary>
        /// Default marker palette, copied into _peqBtnColorList. Band i uses entry i mod Count. H/L
        /// pair i uses entry i directly, so the list needs at least HLpCount entries (this one has
        /// 15, and HLpCount is capped at 10).
        /// </summary>
        Color[] colorlist = new Color[] { Color.Gold, Color.FromArgb(56, 157, 2),
            Color.FromArgb(193, 227, 247),Color.FromArgb(191, 188, 132),
            Color.FromArgb(192,0,192),Color.Red,
            Color.FromArgb(103, 165, 216),
            Color.SpringGreen, Color.FromArgb(114, 121, 60), Color.FromArgb(233,238,238), Color.FromArgb(156,116,132), Color.FromArgb(145,230,232), Color.FromArgb(255,192,255), Color.FromArgb(185,244,45), Color.FromArgb(238,106,167) };//均衡点的颜色列表
        EqStyle _formStyle = EqStyle.Fine;
        //功能描述：选中 高低通 还是 均衡点 调节
        Select _selectType = Select.Peq;
        //均衡控点的颜色列表
        List<Color> _peqBtnColorList = new List<Color>();
        /// <summary>
        /// Created on first access by the EqItems and HlpItems getters. Code that reads the fields
        /// directly checks for null first.
        /// </summary>
        EqItemCollection _eqItems = null;
        HlpItemCollection _hlpItems = null;
        Size _eqItemSize = new Size(16, 16);
        Size _hlpItemSize = new Size(18, 18);
        /// <summary>
        /// Index of the band shown in the header text and moved by drags. It indexes both EqItems
        /// and _mainPeqList, which InitiPeq builds with the same count.
        /// </summary>
        int _currEqIndex = 0;
        EqItem _currEqItem = null;
        HlpItem _selectedHlpItem = null;
        int _selectedHlpIndex = 0;
        Pen dPen = new Pen(Color.FromArgb(0, 127, 0), 1);
        Pen bPen = new Pen(Color.FromArgb(0, 255, 0), 1);
        Pen curve_pen = new Pen(Color.FromArgb(255, Color.Red), 2);
        Pen phcurve_pen = new Pen(Color.FromArgb(255, Color.FromArgb(255, 128, 0)), 2);
        SolidBrush fillBrush = new SolidBrush(System.Drawing.Color.FromArgb(70, System.Drawing.Color.Gainsboro));
        Pen fill_pen = new Pen(Color.DimGray, 1);
        Font m_font = new Font("Arial", 8);
        /// <summary>
        /// Menu set up by InlitMenu and shown by OnMouseUp is CtextMenu, further down; this one is
        /// only constructed.
        /// </summary>
        MyContextMenuStrip _ctextMenu = new MyContextMenuStrip();
        /// <summary>
        /// Margins in pixels between the control edge and the table. TableWidth and TableHeight
        /// subtract them from the control size.
        /// </summary>
        float _tableLeft = 50;
        float _tableRight = 15;
        float _tableTop = 20;
        float _tableBottom = 20;
        /// <summary>
        /// Number of horizontal rows. With the defaults (top tick 18, step 3, 12 rows) the labels
        /// run from +18 down to 18 − 3·12 = −18.
        /// </summary>
        int _decCount = 12;
        /// <summary>
        /// Draw a gain label every _tickStept rows.
        /// </summary>
        int _tickStept = 2;
        /// <summary>
        /// Frequency range handed to the native routines for the _pixl output points.
        /// </summary>
        float _maxHz = 24700f;
        float _minHz = 10f;
        Color _darkLineColor = Color.FromArgb(0, 127, 0);
        Color _tickColor = Color.Yellow;
        Color _brightLineColor = Color.FromArgb(0, 255, 0);
        Color _chnColor = Color.White;
        /// <summary>
        /// Pixel offsets, inside one decade, of the 2x to 9x minor lines. InlitDrawParameters fills
        /// them and OnPaint reuses them for every decade.
        /// </summary>
        float[] _pStepList = new float[8];
        /// <summary>
        /// _minTickGain and _maxTickGain set the vertical scale of the table. _minGain and _maxGain
        /// set how far a drag can move a band, so the drag range should lie inside the tick range.
        /// </summary>
        int _minTickGain = -18;
        int _maxTickGain = 18;
        int _minGain = -15;
        int _maxGain = 15;
        int _steptGain = 3;
        /// <summary>
        /// Decimal places kept when a pixel position is turned back into a frequency. The value is
        /// still rounded to a whole number when stored in Fc.
        /// </summary>
        byte _fcPlaces = 0;
        /// <summary>
        /// Width of the curve area in whole pixels, equal to the number of output points per curve.
        /// </summary>
        int _pixl = 0;
        bool _showPhase = false;
        /// <summary>
        /// _peqCount bands exist as items and Peq entries. Only the first _showNum of them are
        /// visible and passed to the native routines.
        /// </summary>
        int _peqCount = 31;
        int _showNum = 31;
        bool _isDrawText = true;
        Font _btnTextFont = new System.Drawing.Font("Calibri", 9f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point,134);
        Font _chnFont = new System.Drawing.Font("Calibri", 15f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
        Color _fontColor = SystemColors.ControlText;
        private Color _mainCurveColor = Color.FromArgb(0, 100, 0);
        /// <summary>
        /// Live arrays of the editable curve, also exposed by MainPeqList and MainHLpList. InitiPeq
        /// replaces _mainPeqList with a new array of default values on every layout. _mainHLpList
        /// is the same array object as _hLpList[0].
        /// </summary>
        private Peq[] _mainPeqList = null;
        private Hlp[] _mainHLpList = null;
        /// <summary>
        /// Extra curves keyed by curve index. A null value means the curve is not drawn. Every
        /// non-null key also needs an entry in _colorList, because DrawCurveList indexes it
        /// directly.
        /// </summary>
        Dictionary<int, Peq[]> _peqList = new Dictionary<int, Peq[]>();
        Dictionary<int, Hlp[]> _hLpList = new Dictionary<int, Hlp[]>();
        Dictionary<int, Color> _colorList = new Dictionary<int, Color>();
        int _curveCount = 1;
        /// <summary>
        /// Set when a press lands on an item and cleared at the start of every mouse up.
        /// MoveEqItem, MoveHlpItem and the right-drag Q change all do nothing while it is false.
        /// </summary>
        bool _isBtnDown = false;
        int _hLpCount = 1;
        bool _allByPass = false;
        bool _allVisible = true;
        bool _showLockMenu = true;
        bool _showDark = true;
        MyContextMenuStrip CtextMenu = new MyContextMenuStrip();
        /// <summary>
        /// RCO_X stays 0 here, so a curve point's x equals its column index once buttonleft has
        /// been added and then removed again. RCO_Y records the control height.
        /// </summary>
        int RCO_Y = 0;
        /// <summary>
        /// Y pixel of the gain-0 line in control coordinates, used as the origin when output values
        /// are turned into curve y values.
        /// </summary>
        int std_y = 0;
        int RCO_X = 0;
        /// <summary>
        /// X pixel of 10 Hz. Because log10(10) − 1 = 0, this is simply _tableLeft.
        /// </summary>
        int buttonleft = 0;
        Color _itemColor = Color.FromArgb(199, 210, 216);
        Color _activeItemColor = Color.Yellow;
        /// <summary>
        /// When true, each band keeps its palette colour. When false, ItemColor and ActiveItemColor
        /// apply to unselected and selected items.
        /// </summary>
        bool _itemDiffColor = true;
        #endregion
        /// <summary>
        /// The control style flags turn on double-buffered user painting and a full repaint on
        /// resize. The label texts must be added before InlitMenu, because the menu reads
        /// _textList["LockGain"] and _textList["LockFreq"].
        /// </summary>
        public EqualizerList()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.Black;
            // ToList makes a separate list, so later changes through PeqBtnColorList do not alter
            // colorlist.
            _peqBtnColorList = colorlist.ToList();
            _textList.Add("Gain", "Gain： ");
            _textList.Add("Num", "Num： ");
            _textList.Add("Freq", "Freq： ");
            _textList.Add("Q", "Q： ");
            _textList.Add("Bp", "EQ BYPASS");
            _textList.Add("LockGain", "Lock Gain");
            _textList.Add("LockFreq", "Lock Freq");
            InlitMenu();
            // A graph that keeps its default size gets no OnSizeChanged, so it lays itself out here.
            InlitDrawParameters();
            InitiPeq(_peqCount, _showNum);
            InitiHlp();
        }
        #region 公开属性
        public OprateType EqType
        {
            get { return _eqType; }
            set { _eqType = value; }
        }
        public PointStyle PStyte
        {
            get { return _pStyte; }
            set { _pStyte = value; }
        }

        /// <summary>
        /// Overridden only to expose Text in the designer. OnPaint draws it in ChnFont, faded to
        /// alpha 50, near the top-left of the table.
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [Description("The text associated with the control.")]
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        [Browsable(true)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [Category("Appearance")]
        [Description("The font used to display text in the control.")]
        public override System.Drawing.Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        [Category("Appearance")]
        [Browsable(true)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Visible)]
        [Description("字体颜色")]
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
        /// <summary>
        /// Font of the gain and frequency tick labels.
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
        /// OnPaint draws the large Text caption in this colour, always at alpha 50.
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
            set
            {
                _chnFont = value;
                Invalidate(false);
            }
        }
        public Font BtnTextFont
        {
            get { return _btnTextFont; }
            set
            {
                _btnTextFont = value;
                Invalidate(false);
            }
        }
        public bool IsDrawText
        {
            get { return _isDrawText; }
            set
            {
                _isDrawText = value;
                Invalidate(false);
            }
        }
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
        /// Any margin change reruns the whole layout: scale and buffers first, then the band items
        /// (which resets every band to its default Fc, 0 dB and Q 1), then the H/L items and
        /// arrays.
        /// </summary>
        public float TableLeft
        {
            get { return _tableLeft; }
            set
            {
                _tableLeft = value;
                InlitDrawParameters();
                InitiPeq(_peqCount, _showNum);
                InitiHlp();
                Invalidate(false);
            }
        }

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

        public float TableTop
        {
            get { return _tableTop; }
            set
            {
                _tableTop = value;
                InlitDrawParameters();
                InitiPeq(_peqCount, _showNum);
                InitiHlp();
                Invalidate(false);
            }
        }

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
        /// With the default size 600×150 and margins 50/15/20/20, TableWidth is 535 and TableHeight
        /// is 110.
        /// </summary>
        public float TableWidth
        {
            get { return this.Width - _tableLeft - _tableRight; }
        }
        public float TableHeight
        {
            get { return this.Height - _tableTop - _tableBottom; }
        }
        /// <summary>
        /// Pixels per decade. A frequency f sits at x = _tableLeft + (log10 f − 1) · OffsetX, so 10
        /// Hz is the left edge. With TableWidth 535, OffsetX ≈ 157.8, and 1 kHz lands at 50 + 2 ·
        /// 157.8 ≈ 365.6.
        /// </summary>
        public float OffsetX { get { return TableWidth / 3.39f; } }

        public int DecCount
        {
            get { return _decCount; }
            set
            {
                _decCount = value;
                Invalidate(false);
            }
        }
        /// <summary>
        /// Height of one row. With TableHeight 110 and 12 rows, each row is ≈ 9.17 px.
        /// </summary>
        public float OffsetY { get { return TableHeight / _decCount; } }

        [Description("Eq控点")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        public EqItemCollection EqItems
        {
            get
            {
                if (_eqItems == null)
                {
                    _eqItems = new EqItemCollection(this);
                }
                return _eqItems;
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Content)]
        [Description("Hlp控点")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public HlpItemCollection HlpItems
        {
            get
            {
                if (_hlpItems == null)
                {
                    _hlpItems = new HlpItemCollection(this);
                }
                return _hlpItems;
            }
        }

        [Description("Eq控点 的大小")]
        public Size EqItemSize
        {
            get
            {
                return _eqItemSize;
            }
            set
            {
                _eqItemSize = value;
                Invalidate(false);
            }
        }

        [Description("Eq控点 的大小")]
        public Size HlpItemSize
        {
            get
            {
                return _hlpItemSize;
            }
            set
            {
                _hlpItemSize = value;
                Invalidate(false);
            }
        }
        /// <summary>
        /// Lazily resolves the item at _currEqIndex and caches it. Later presses and the
        /// CurrEqIndex setter replace the cached item.
        /// </summary>
        [Description("当前选中的Eq控点")]
        [Browsable(false)]
        public EqItem CurrEqItem
        {
            get
            {
                if (_currEqItem == null && EqItems.Count != 0)
                {
                    _currEqItem = _eqItems[_currEqIndex];
                }
                return _currEqItem;
            }
        }

        [Description("选中 Eq控点 的索引")]
        public int CurrEqIndex
        {
            get
            {
                return _currEqIndex;
            }
            // Values at or above the item count are ignored. A valid index becomes current, and
            // only the item whose EqIndex matches it keeps IsSelect.
            set
            {
                if (_eqItems == null)
                    return;
                if (value < _eqItems.Count)
                {
                    _currEqIndex = value;
                    _currEqItem = _eqItems[_currEqIndex];
                    foreach (var item in EqItems)
                    {
                        if (item.EqIndex == _currEqIndex)
                        {
                            item.IsSelect = true;
                        }
                        else
                        {
                            item.IsSelect = false;
                        }
                    }
                    Invalidate(false);
                }
            }
        }

        [Description("当前选中的Eq控点")]
        [Browsable(false)]
        public HlpItem SelectedHlpItem
        {
            // Falls back to the first H/L item when nothing has been pressed yet.
            get
            {
                if (_selectedHlpItem == null && HlpItems.Count != 0)
                    _selectedHlpItem = HlpItems[0];
                return _selectedHlpItem;
            }
        }

        [Description("选中 Hlp控点 的索引")]
        public int SelectedHlpIndex
        {
            get
            {
                return _selectedHlpIndex;
            }
            // The index counts positions in the item collection, where InitiHlp puts pair i's H
            // item at 2i and its L item at 2i + 1. Values at or above Count are ignored.
            set
            {
                if (_hlpItems == null)
                    return;
                if (value < _hlpItems.Count)
                {
                    _selectedHlpIndex = value;
                    foreach (var item in _hlpItems)
                    {
                        item.IsSelect = false;
                    }
                    _selectedHlpItem = _hlpItems[_selectedHlpIndex];
                    _hlpItems[_selectedHlpIndex].IsSelect = true;
                    Invalidate(false);
                }
            }
        }

        [Description("控点的颜色列表")]
        [Category("附加属性")]
        public List<Color> PeqBtnColorList
        {
            get { return _peqBtnColorList; }
            // A replaced list only changes markers the next time InitiPeq runs or ItemDiffColor is
            // toggled; existing items keep their BackColor.
            set
            {
                _peqBtnColorList = value;
                Invalidate(false);
            }
        }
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
        public Color TickColor
        {
            get { return _tickColor; }
            set
            {
                _tickColor = value;
                Invalidate(false);
            }
        }
        #region 控点的颜色
        /// <summary>
        /// The colour is stored in every case, but it is pushed to unselected items only when
        /// ItemDiffColor is false and the items exist.
        /// </summary>
        [DescriptionAttribute("控点颜色")]
        [CategoryAttribute("附加属性")]
        public Color ItemColor
        {
            get { return _itemColor; }
            set
            {
                if (_itemColor == value)
                    return;
                _itemColor = value;
                if (_eqItems == null)
                    return;
                if (_itemDiffColor)
                    return;
                foreach (var item in _eqItems)
                {
                    if (item.IsSelect) continue;
                    item.BackColor = _itemColor;
                }
                Invalidate();
            }
        }

        /// <summary>
        /// Recolours only the items that are currently selected, and only when ItemDiffColor is
        /// false.
        /// </summary>
        [CategoryAttribute("附加属性")]
        [DescriptionAttribute("选中控点颜色")]
        public Color ActiveItemColor
        {
            get { return _activeItemColor; }
            set
            {
                if (_activeItemColor == value)
                    return;
                _activeItemColor = value;
                if (_eqItems == null)
                    return;
                if (_itemDiffColor)
                    return;
                foreach (var item in _eqItems)
                {
                    if (!item.IsSelect) continue;
                    item.BackColor = _activeItemColor;
                }
                Invalidate();
            }
        }
        #endregion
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
        /// DrawCurveList sets the shared curve pen back to this colour before drawing the main
        /// curve, because extra curves leave their own colour on the pen.
        /// </summary>
        [Category("附加属性")]
        [DescriptionAttribute("可控曲线颜色")]
        public Color MainCurveColor
        {
            get { return _mainCurveColor; }
            set
            {
                _mainCurveColor = value;
                curve_pen.Color = _mainCurveColor;
                Invalidate(false);
            }
        }

        [Category("附加属性")]
        [Description("小格的偏移量集")]
        public float[] pStepList { get { return _pStepList; } }
        /// <summary>
        /// Top and bottom tick values set the vertical scale: pixels per dB equal TableHeight /
        /// (MaxTickGain − MinTickGain). The cached ratios in InlitDrawParameters only change on the
        /// next layout.
        /// </summary>
        [Category("附加属性")]
        [Description("刻度最小增益")]
        public int MinTickGain
        {
            get { return _minTickGain; }
            set
            {
                _minTickGain = value;
                Invalidate(false);
            }
        }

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
        /// MinGain and MaxGain do not repaint. MoveEqItem reads them on every drag to set its
        /// limits, and InlitDrawParameters reads them on the next layout.
        /// </summary>
        public int MinGain
        {
            get { return _minGain; }
            set
            {
                _minGain = value;
            }
        }

        public int MaxGain
        {
            get { return _maxGain; }
            set
            {
                _maxGain = value;
            }
        }

        /// <summary>
        /// Gain difference between two adjacent rows in the labels. Zero and negative values are
        /// ignored.
        /// </summary>
        [Category("附加属性")]
        [Description("增益步进值")]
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

        [Description("指示纵向多少格画一度数字")]
        [Category("附加属性")]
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
        /// Builds a number format of "0." plus this many zeros. For 0 that is "0.", which rounds to
        /// a whole number; for 2 it is "0.00". Fc still receives a whole-number value.
        /// </summary>
        [Category("附加属性")]
        [Description("频率保留的小数位")]
        public byte FcPlaces
        {
            get { return _fcPlaces; }
            set { _fcPlaces = value; }
        }

        [Description("是否显示相位曲线")]
        [Category("附加属性")]
        public bool ShowPhase
        {
            get { return _showPhase; }
            set
            {
                _showPhase = value;
                Invalidate(false);
            }
        }


        [Description("是否显示阴影")]
        [Category("附加属性")]
        public bool ShowDark
        {
            get { return _showDark; }
            set
            {
                _showDark = value;
                Invalidate(false);
            }
        }

        /// <summary>
        /// Only draws the bypass overlay text; no band or H/L value is changed.
        /// </summary>
        [Description("指示均衡器是否全部旁通")]
        [Category("附加属性")]
        public bool AllByPass
        {
            get { return _allByPass; }
            set
            {
                _allByPass = value;
                Invalidate(false);
            }
        }

        [Description("隐藏所有控点")]
        [Category("附加属性")]
        public bool AllVisible
        {
            get { return _allVisible; }
            // Touches only the first _showNum items, so bands hidden by ShowNum stay hidden when
            // this is set to true.
            set
            {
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

        [Category("附加属性")]
        [Description("鼠标拖动EQ控点时触发")]
        public event EventHandler PeqMoved;

        [Category("附加属性")]
        [Description("鼠标拖动高低通控点时触发")]
        public event EventHandler HlpMoved;

        [Category("附加属性")]
        [Description("在Eq控点上按下鼠标时触发")]
        public event EventHandler EqPressed;

        [Category("附加属性")]
        [Description("在高低通控点上按下鼠标时触发")]
        public event EventHandler HLpPressed;

        [Category("附加属性")]
        [Description("鼠标Eq控点按下松开时触发")]
        public event EventHandler EqMouseUp;

        [Category("附加属性")]
        [Description("鼠标高低通控点按下松开时触发")]
        public event EventHandler HlpMouseUp;

        /// <summary>
        /// Callers place their own Peq arrays under the keys created by CurveCount. SetOtherEq
        /// writes into those arrays in place.
        /// </summary>
        public Dictionary<int, Peq[]> PeqList
        {
            get { return _peqList; }
        }
        public Dictionary<int, Hlp[]> HLpList
        {
            get { return _hLpList; }
        }

        [Category("附加属性")]
        [DefaultValue(1)]
        [Description("Eq曲线条数，最多10条")]
        public int CurveCount
        {
            get { return _curveCount; }
            // Accepts 1 to 10. Every set rebuilds the dictionary with null entries, dropping
            // arrays that were stored before, and does not repaint.
            set
            {
                if ((value < 1) || (value > 10))
                    return;
                _curveCount = value;
                _peqList = new Dictionary<int, Peq[]>();
                for (int i = 0; i < _curveCount; i++)
                {
                    _peqList.Add(i, null);
                }
            }
        }

        [Category("附加属性")]
        [DefaultValue(31)]
        [Description("Peq段数")]
        public int PeqCount
        {
            get { return _peqCount; }
            // The new count is stored even when it is above 31, but then ShowNum and the items are
            // not rebuilt. A count of 31 or less rebuilds the band items and resets all band
            // values.
            set
            {
                if (_peqCount == value)
                    return;
                _peqCount = value;
                if (value > 31)
                    return;
                _showNum = _peqCount;
                InitiPeq(_peqCount, _showNum);
                Invalidate(false);
            }
        }
        [Category("附加属性")]
        [DefaultValue(1)]
        [Description("高低通对数，最多10对")]
        public int HLpCount
        {
            get { return _hLpCount; }
            // Accepts 0 to 10. Setting it rebuilds the pairs and the H/L items with defaults. At
            // 0, H/L items are not drawn and the main curve is computed without H/L entries.
            set
            {
                if ((value < 0) || value > 10)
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

        [Description("显示段数")]
        [Category("附加属性")]
        [DefaultValue(31)]
        public int ShowNum
        {
            get { return _showNum; }
            // Values above the number of band items are reduced to it. Items whose EqIndex is at
            // or above the result are hidden, and DrawCurveList passes the result as the band
            // count, so hidden bands no longer shape any curve.
            set
            {
                if (value > EqItems.Count)//如果显示段数大于均衡总段数时，取均衡段数的值给显示段数
                {
                    _showNum = EqItems.Count;
                }
                else//否则显示段数为传进来的值
                {
                    _showNum = value;
                }
                if (EqItems.Count == 0)
                    return;
                for (int i = 0; i < EqItems.Count; i++)
                {
                    EqItem item = EqItems[i];
                    if (item.EqIndex >= _showNum)
                    {
                        item.Visible = false;
                    }
                    else
                    {
                        item.Visible = true;
                    }
                }
                Invalidate(false);
            }
        }

        [Description("控点是否显示不同的颜色")]
        [Category("附加属性")]
        public bool ItemDiffColor
        {
            get { return _itemDiffColor; }
            // Reassigns every band colour: the palette entry EqIndex mod Count when true,
            // ItemColor when false.
            set
            {
                if (_itemDiffColor == value)
                    return;
                _itemDiffColor = value;
                if (_eqItems == null)
                    return;
                foreach (var item in _eqItems)
                {
                    int colorIndex = item.EqIndex % _peqBtnColorList.Count;
                    item.BackColor = _itemDiffColor ? _peqBtnColorList[colorIndex] : _itemColor;
                }
                Invalidate(false);
            }
        }

        [Description("右键控点时是否显示锁定菜单")]
        [Category("附加属性")]
        public bool ShowLockMenu
        {
            get { return _showLockMenu; }
            set
            {
                _showLockMenu = value;
            }
        }
        protected override Size DefaultSize
        {
            get { return new Size(600, 150); }
        }
        public Select SelectType
        {
            get { return _selectType; }
            set { _selectType = value; }
        }

        public Dictionary<int, Color> ColorList
        {
            get
            {
                return _colorList;
            }
            set
            {
                _colorList = value;
            }
        }
        /// <summary>
        /// Returns the live array, not a copy. Writes through it show on the next repaint, but the
        /// reference becomes stale once InitiPeq replaces the array.
        /// </summary>
        public Peq[] MainPeqList
        {
            get { return _mainPeqList; }
        }

        public Hlp[] MainHLpList
        {
            get { return _mainHLpList; }
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// Must run before any paint, because DrawCurveList uses the buffers and ratios set here.
        /// For i = 20…90 it stores (log10 i − 1) · OffsetX; with OffsetX 157.8, the 2x line sits ≈
        /// 47.5 px and the 5x line ≈ 110.3 px into each decade.
        /// </summary>
        public void InlitDrawParameters()
        {
            int dec = 0;
            //小格的偏移量：
            for (int i = 20; i < 100; i += 10)
            {
                _pStepList[dec] = (float)(OffsetX * (Math.Log10(i) - 1));
                dec++;
            }
            _pixl = Convert.ToInt32(this.TableWidth);
            // A negative width returns before reallocation, so the buffers and ratios keep their
            // earlier sizes and values.
            if (_pixl < 0)
                return;
            _yOutList = new float[_pixl];
            _yPhaseOutList = new float[_pixl];
            _eqPointList = new Point[_pixl];
            // With ticks ±18 and gains ±15: tickGainH = 36, gainPx = TableHeight · 30 / 36, and
            // _ratio = gainPx / 30 = TableHeight / 36 px per unit. For TableHeight 110 that is ≈
            // 3.06 px, and the gain-0 line sits 55 px below _tableTop.
            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain);
            float gainH = Math.Abs(_maxGain - _minGain);//增益的长度
            float gainPx = (this.TableHeight * gainH) / tickGainH;//最大增益到最小增益需要的像素
            float std = (this.TableHeight * tickGainG) / tickGainH + _tableTop;//0dB坐标
            _ratio = gainPx / Math.Abs((_maxGain - _minGain));
            _phasePointList = new Point[_pixl];
            // Simplifies to TableHeight / 360, so a phase output change of 360 units spans the
            // full table height.
            _phaseRatio = gainPx / (360f * gainH / tickGainH);
            buttonleft = (int)(_tableLeft + (float)(Math.Log10(10) - 1) * OffsetX);
            // X of 22 kHz: three decades plus log10(22) − 1 ≈ 0.342 of a decade past 10 Hz.
            float endX = _tableLeft + OffsetX * 3 + (float)(Math.Log10(22) - 1) * OffsetX;//最后一段 终止点坐标
            RCO_Y = this.Height;
            std_y = (int)std;
            FillY_out = new float[_pixl];
            FillPoints = new Point[_pixl];
            Start_EndPoints = new Point[_pixl + 2];
            Start_EndPoints[0].X = (int)_tableLeft;
            Start_EndPoints[0].Y = (int)std;
            Start_EndPoints[_pixl + 1].X = (int)endX;
            Start_EndPoints[_pixl + 1].Y = (int)std;
        }
        //内部画点
        public void InitiPeq(int peqCount, int shownum)
        {
            // Width between the x of 20 Hz and the x of 22 kHz. Dividing it into peqCount + 1
            // steps places band i at step i + 1, so no band sits exactly on either end. With
            // OffsetX 157.8 the width is ≈ 480 px, and 31 bands get a step of ≈ 15 px.
            float length = _tableLeft + OffsetX * 3 + (float)(Math.Log10(22) - 1) * OffsetX - (_tableLeft + (float)(Math.Log10(20) - 1) * OffsetX);
            float pStep = length / (peqCount + 1);
            // The array is sized by the field, not the parameter. The two agree on every call
            // shown, since callers pass _peqCount.
            Peq[] peqList = new Peq[_peqCount];
            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain);
            float std = (this.TableHeight * tickGainG) / tickGainH;
            // Clearing drops the previous items together with their lock, selection and hover
            // state, and CurrEqItem finds the new item at _currEqIndex, or at the first band when
            // there are fewer bands now.
            EqItems.Clear();
            _currEqItem = null;
            if (_currEqIndex >= peqCount)
                _currEqIndex = 0;
            for (int i = 0; i < peqCount; i++)
            {
                float x = _tableLeft + (float)(Math.Log10(20) - 1) * OffsetX + pStep * (i + 1) - _eqItemSize.Width / 2f;
                // Each band starts centred on the gain-0 line.
                float y = _tableTop + std - _eqItemSize.Height / 2f;
                // Turns the item centre back into a frequency: freStep is the whole decade index
                // and value the pixel offset inside it. For a centre 1.5 · OffsetX right of
                // _tableLeft, freStep = 1 and 10^(0.5 + 1) ≈ 31.6, multiplied by 10 to give ≈ 316
                // Hz.
                int freStep = (int)((x + this._eqItemSize.Width / 2f - _tableLeft) / OffsetX);
                float value = (x + this._eqItemSize.Width / 2f - _tableLeft) - OffsetX * freStep;
                float fre = (float)Math.Pow(10, value / OffsetX + 1);
                switch (freStep)
                {
                    case 0: break;
                    case 1: fre *= 10; break;
                    case 2: fre *= 100; break;
                    case 3: fre *= 1000; break;
                }
                // The ToString and Convert.ToDecimal round-trip rounds the frequency to FcPlaces
                // decimals before it is stored.
                string format = "0.".PadRight(FcPlaces + 2, '0');
                fre = (float)Convert.ToDecimal(fre.ToString(format));
                peqList[i].Type = 0;
                peqList[i].Gain = 0f;
                peqList[i].Q = 1f;
                peqList[i].Bypass = 0;
                peqList[i].Fc = Convert.ToUInt32(fre);
                EqItem item = new EqItem();
                Rectangle rect = new Rectangle((int)x, (int)y, _eqItemSize.Width, _eqItemSize.Height);
                item.Rectangle = rect;
                if (_itemDiffColor)
                {
                    int colorIndex = i % _peqBtnColorList.Count;
                    item.BackColor = _peqBtnColorList[colorIndex];
                }
                else
                {
                    item.BackColor = _itemColor;
                }
                item.EqIndex = i;
                item.Name = i.ToString();
                item.Text = (i + 1).ToString();
                // Bands beyond the shown count exist in both the items and the array, but start
                // hidden.
                if (item.EqIndex >= shownum)
                    item.Visible = false;
                EqItems.Add(item);
            }
            // Replaces the main array, so every gain, Q, type and bypass value set before this
            // layout is lost and must be reapplied.
            _mainPeqList = peqList;
        }
        /// <summary>
        /// Places every H item at 20 Hz and every L item at 22 kHz, one item height lower than the
        /// H items, so all pairs start stacked at the same two spots. Each pair gets Fc 20/22000,
        /// Type 0/1, Enable 1 and Slope 0, and is added as H then L, which the index math in
        /// SetOtherHlp and SelectedHlpIndex relies on.
        /// </summary>
        public void InitiHlp()
        {
            if (_hLpCount == 0)
                return;
            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain);
            float std = (this.TableHeight * tickGainG) / tickGainH;
            HlpItems.Clear();
            _selectedHlpItem = null;
            // H/L items sit one band-item height below the gain-0 line, clear of the band markers.
            int y = Convert.ToInt32(_tableTop + std - _hlpItemSize.Height / 2f + _eqItemSize.Height);
            int leftX = Convert.ToInt32(_tableLeft + (float)(Math.Log10(20) - 1) * OffsetX - _hlpItemSize.Width / 2f);
            int rightX = Convert.ToInt32(_tableLeft + OffsetX * 3 + (float)(Math.Log10(22) - 1) * OffsetX - _hlpItemSize.Width / 2f);
            RectangleF rect1 = new RectangleF(leftX, y, _hlpItemSize.Width, _hlpItemSize.Height);
            RectangleF rect2 = new RectangleF(rightX, y + _hlpItemSize.Height, _hlpItemSize.Width, _hlpItemSize.Height);
            for (int i = 0; i < _hLpCount; i++)
            {
                HlpItem item1 = new HlpItem();
                item1.Name = i + "_H";
                item1.HorL = "H";
                item1.Text = "H";
                item1.Rectangle = rect1;
                item1.HlpIndex = i;
                item1.BackColor = _peqBtnColorList[i];
                _hlpItems.Add(item1);

                HlpItem item2 = new HlpItem();
                item2.Name = i + "_L";
                item2.HorL = "L";
                item2.Text = "L";
                item2.Rectangle = rect2;
                item2.HlpIndex = i;
                item2.BackColor = _peqBtnColorList[i];
                _hlpItems.Add(item2);

                Hlp[] hlps = new Hlp[2];
                hlps[0].Type = 0;
                hlps[0].Enable = 1;
                hlps[0].Fc = 20;
                hlps[0].Slope = 0;

                hlps[1].Type = 1;
                hlps[1].Enable = 1;
                hlps[1].Fc = 22000;
                hlps[1].Slope = 0;

                _hLpList[i] = hlps;

            }
            // Aliases pair 0: _mainHLpList and _hLpList[0] are the same array, so a write through
            // either one is seen through both.
            _mainHLpList = _hLpList[0];
        }
        /// <summary>
        /// Picks a translucent fill c and a stronger border b from the state. Selected items use
        /// alpha 100/215, hover 100/225, pressed 150/255, and normal 50/200. In Inside style the
        /// border colour also paints the label.
        /// </summary>
        private void DrawOneItem(Graphics g, StringFormat format, IItem item)
        {
            if (!item.Visible)
                return;
            Color fillColor;
            Color lineColor;
            if (item.IsSelect)
            {
                if (_itemDiffColor)
                {
                    fillColor = Color.FromArgb(100, item.BackColor);
                    lineColor = Color.FromArgb(215, item.BackColor);
                }
                else
                {
                    fillColor = Color.FromArgb(100, _activeItemColor);
                    lineColor = Color.FromArgb(215, _activeItemColor);
                }
            }
            else
            {
                switch (item.MouseState)
                {
                    case ControlState.Hover:
                        fillColor = Color.FromArgb(100, item.BackColor);
                        lineColor = Color.FromArgb(225, item.BackColor);
                        break;
                    case ControlState.Pressed:
                        fillColor = Color.FromArgb(150, item.BackColor);
                        lineColor = Color.FromArgb(255, item.BackColor);
                        break;
                    case ControlState.Normal:
                        fillColor = Color.FromArgb(50, item.BackColor);
                        lineColor = Color.FromArgb(200, item.BackColor);
                        break;
                    default:
                        fillColor = Color.FromArgb(50, item.BackColor);
                        lineColor = Color.FromArgb(200, item.BackColor);
                        break;
                }
            }
            if (_pStyte == PointStyle.Inside)
            {
                if (item is EqItem)
                {
                    using (SolidBrush brush = new SolidBrush(fillColor))
                    using (Pen pen = new Pen(lineColor, 2))
                    {
                        g.FillEllipse(brush, item.Rectangle);
                        g.DrawEllipse(pen, item.Rectangle);
                    }
                }
                else
                {
                    DrawRegularPoly(g, item as HlpItem, fillColor, lineColor);
                }

                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // The label rectangle is centred on the item by subtracting the measured text size
                // from the item size.
                SizeF size = g.MeasureString(item.Text, _btnTextFont);
                RectangleF rectf = 
                    new RectangleF(item.Rectangle.X +
                    (item.Rectangle.Width - size.Width) / 2,
                    item.Rectangle.Y + (item.Rectangle.Height - size.Height) / 2,
                    size.Width,
                    size.Height);
                g.DrawString(item.Text, _btnTextFont, new SolidBrush(lineColor), rectf, format);
            }
            else
            {
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                SizeF size = g.MeasureString(item.Text, _btnTextFont);
                if (item is EqItem)
                {


                    g.DrawEllipse(new Pen(lineColor, 2), item.Rectangle);
                    // The label box is lifted half a text height plus 3 px above the ring's
                    // vertical centre.
                    RectangleF rectf = 
                        new RectangleF(item.Rectangle.Left - (size.Width - item.Rectangle.Width) / 2
                        + 1, item.Rectangle.Y - (size.Height - item.Rectangle.Height) / 2
                        - size.Height / 2 - 3, size.Width, size.Height);
                    g.DrawString(item.Text, _btnTextFont, new SolidBrush(lineColor), rectf, format);
                }
                else
                {
                    g.FillEllipse(new SolidBrush(lineColor), item.Rectangle);
                    RectangleF rectf = 
                        new RectangleF(item.Rectangle.Left - (size.Width - item.Rectangle.Width) / 2,
                        item.Rectangle.Y + size.Height / 2, size.Width, size.Height);
                    g.DrawString(item.Text, _btnTextFont, new SolidBrush(lineColor), rectf, format);
                }
            }
        }
        /// <summary>
        /// Band items are drawn first, so H/L items paint on top where they overlap.
        /// </summary>
        private void DrawItems(Graphics g, StringFormat format)
        {
            foreach (var item in EqItems)
            {
                DrawOneItem(g, format, item);
            }
            if (_hLpCount == 0)
                return;
            foreach (var item in _hlpItems)
            {
                DrawOneItem(g, format, item);
            }
        }
        /// <summary>
        /// Shows the current band's 1-based number, Fc, Q and gain. The gain text turns yellow
        /// above 6 and red above 10 in magnitude, and stays green otherwise. An empty band array
        /// skips the header.
        /// </summary>
        private void DrawText(Graphics g)
        {
            Color gainColor = Color.FromArgb(0, 255, 0);
            Color textColor = Color.FromArgb(0, 255, 0);
            if (_mainPeqList.Length == 0)
                return;
            float gain = _mainPeqList[_currEqIndex].Gain;
            if (Math.Abs(gain) > 10)
            {
                gainColor = Color.FromArgb(255, 0, 0);
            }
            else if (Math.Abs(gain) > 6)
            {
                gainColor = Color.FromArgb(255, 255, 0);
            }
            g.DrawString(_textList["Num"] + (_currEqIndex + 1).ToString(), Font, new SolidBrush(textColor), _tableLeft, 4);
            g.DrawString(_textList["Freq"] + _mainPeqList[_currEqIndex].Fc + "Hz", Font, new SolidBrush(textColor), _tableLeft + 70, 4);
            g.DrawString(_textList["Q"] + _mainPeqList[_currEqIndex].Q.ToString(), Font, new SolidBrush(textColor), _tableLeft + 180, 4);
            g.DrawString(_textList["Gain"], Font, new SolidBrush(textColor), _tableLeft + 270, 4);
            g.DrawString(gain + "dB", Font, new SolidBrush(gainColor), _tableLeft + 310, 4);
        }
        Point[] FillPoints;//位图转换成点
        float[] FillY_out;
        Point[] Start_EndPoints;
        /// <summary>
        /// The new position is the old rectangle moved by the pointer's travel since the point
        /// stored in p. X is clamped between the 20 Hz and 22 kHz positions, and Y between the
        /// pixel rows of MaxGain and MinGain.
        /// </summary>
        private void MoveEqItem(EqItem item, MouseEventArgs e)
        {
            if (!_isBtnDown)
                return;
            if (!item.Visible)
                return;
            RectangleF r = item.Rectangle;
            float minX = _tableLeft + OffsetX * (float)(Math.Log10(20) - 1) - item.Rectangle.Width / 2;
            float maxX = _tableLeft + OffsetX * 3 + (float)(Math.Log10(22) - 1) * OffsetX - r.Width / 2;
            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            // Distance in dB from the top tick to MaxGain. With ±18 ticks and ±15 gain it is 3, so
            // the item can rise to 110 · 3 / 36 ≈ 9.2 px below the top, less half its height.
            float maxGainH = Math.Abs(_maxTickGain - _maxGain);
            float maxY = TableHeight * maxGainH / tickGainH - r.Height / 2;
            float minGainH = Math.Abs(_maxTickGain - _minGain);
            float minY = TableHeight * minGainH / tickGainH - r.Height / 2;
            float minYPx = _tableTop + maxY;
            float maxYPx = _tableTop + minY;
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
            // Frequency changes only when the item is not locked to Fc and the control is not in
            // Geq mode. The conversion is the same as in InitiPeq, capped at 22000.
            if (item.LockParameter != LockType.Fc && _eqType != OprateType.Geq)
            {
                r.X = Convert.ToInt32(x);
                int freStep = (int)((x + r.Width / 2 - _tableLeft) / OffsetX);
                float value = (x + r.Width / 2 - _tableLeft) - OffsetX * freStep;
                float fre = (float)Math.Pow(10, value / OffsetX + 1);
                switch (freStep)
                {
                    case 0: break;
                    case 1: fre *= 10; break;
                    case 2: fre *= 100; break;
                    case 3: fre *= 1000; break;
                }
                string format = "0.".PadRight(FcPlaces + 2, '0');
                fre = (float)Convert.ToDecimal(fre.ToString(format));
                if (fre > 22000)
                    fre = 22000;
                _mainPeqList[item.EqIndex].Fc = Convert.ToUInt32(fre);
            }
            // Gain is the top tick minus the item centre's share of the table height times the
            // tick range. A centre 55 px down in a 110 px table gives 18 − 0.5 · 36 = 0 dB.
            if (item.LockParameter != LockType.Gain)
            {
                r.Y = Convert.ToInt32(y);
                float value = y + r.Height / 2 - _tableTop;
                float tick = value / this.TableHeight * (MaxTickGain - MinTickGain);
                float gain = MaxTickGain - tick;
                _mainPeqList[item.EqIndex].Gain = (float)Convert.ToDecimal(gain.ToString("0.0"));
            }
            // Only an actual move updates the rectangle, repaints and raises PeqMoved. p is then
            // set to the item's new centre, so the next move's travel is measured from that centre
            // rather than from the last pointer position.
            if (item.Rectangle.Location != r.Location)
            {
                item.Rectangle = r;
                Invalidate(false);
                p.X = r.X + r.Width / 2;
                p.Y = r.Y + r.Height / 2;
                if (PeqMoved != null)
                {
                    PeqMoved(this, e);
                }
            }
        }
        /// <summary>
        /// Moves horizontally only, clamped to the 20 Hz to 22 kHz span. An H item may not pass
        /// right of its L partner, and an L item may not pass left of its H partner.
        /// </summary>
        private void MoveHlpItem(HlpItem item, MouseEventArgs e)
        {
            if (!_isBtnDown)
                return;
            if (!item.Visible)
                return;
            RectangleF r = item.Rectangle;
            float minX = _tableLeft + OffsetX * (float)(Math.Log10(20) - 1) - r.Width / 2;
            float maxX = _tableLeft + OffsetX * 3 + (float)(Math.Log10(22) - 1) * OffsetX - r.Width / 2;
            float x = r.Left + e.X - p.X;
            if (x < minX)
                x = minX;
            if (x > maxX)
                x = maxX;
            if (item.HorL == "H")
            {
                HlpItem compItem = null;
                foreach (var hlp in _hlpItems)
                {
                    // The partner is found by name: "3_H" becomes "3_L" and the reverse. The names
                    // come from InitiHlp.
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
                foreach (var hlp in _hlpItems)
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
            // Same pixel-to-frequency conversion as for bands, taken from the item centre and
            // capped at 22000.
            int freStep = (int)((r.Left + _hlpItemSize.Width / 2f - _tableLeft) / OffsetX);
            float value = (r.Left + _hlpItemSize.Width / 2f - _tableLeft) - OffsetX * freStep;
            float fre = (float)Math.Pow(10, value / OffsetX + 1);
            switch (freStep)
            {
                case 0: break;
                case 1: fre *= 10; break;
                case 2: fre *= 100; break;
                case 3: fre *= 1000; break;
            }
            string format = "0.".PadRight(FcPlaces + 2, '0');
            fre = (float)Convert.ToDecimal(fre.ToString(format));
            if (fre > 22000)
                fre = 22000;
            string name = item.Name;
            string[] names = name.Split('_');
            // The pair index comes from the "index_H" or "index_L" name prefix. H writes element 0
            // of that pair and L writes element 1.
            int pairIndex = int.Parse(names[0]);
            if (item.HorL == "H")
            {
                // For pair 0 this writes the same array as the _hLpList line below, since the two
                // are aliased.
                if (pairIndex == 0)
                {
                    _mainHLpList[0].Fc = Convert.ToUInt16(fre);
                }
                _hLpList[pairIndex][0].Fc = Convert.ToUInt16(fre);
            }
            else
            {
                if (pairIndex == 0)
                {
                    _mainHLpList[1].Fc = Convert.ToUInt16(fre);
                }
                _hLpList[pairIndex][1].Fc = Convert.ToUInt16(fre);
            }
            if (item.Rectangle.Location != r.Location)
            {
                item.Rectangle = r;
                Invalidate(false);
                p.X = r.X + r.Width / 2;
                p.Y = r.Y + r.Width / 2;
                if (HlpMoved != null)
                {
                    HlpMoved(this, e);
                }
            }
        }


        /// <summary>
        /// Builds two checkable items whose Tag holds the LockType they set. The colours are
        /// derived from ControlMess.AppColor through RenderHelper.GetColor.
        /// </summary>
        private void InlitMenu()
        {
            CtextMenu.RadiusStyle = RoundStyle.None;
            CtextMenu.ItemRadiusStyle = RoundStyle.None;
            CtextMenu.ItemAnamorphosis = false;
            Color skin = ControlMess.AppColor;
            CtextMenu.ItemHover = RenderHelper.GetColor(skin, 0, -35, -24, -9);
            CtextMenu.ItemPressed = skin;
            CtextMenu.TitleColor = skin;
            CtextMenu.ItemSplitter = CtextMenu.ItemHover;
            CtextMenu.ItemBorder = CtextMenu.ItemHover;
            //锁定Gain
            ToolStripMenuItem itemLockGain = new ToolStripMenuItem();
            itemLockGain.Text = _textList["LockGain"];
            itemLockGain.Name = "LockGain";
            itemLockGain.Tag = LockType.Gain;
            itemLockGain.TextAlign = ContentAlignment.MiddleCenter;
            itemLockGain.Click += new EventHandler(item_Click);
            CtextMenu.Items.Add(itemLockGain);

            //锁定Freq
            ToolStripMenuItem itemLockFreq = new ToolStripMenuItem();
            itemLockFreq.Text = _textList["LockFreq"];
            itemLockFreq.Name = "LockFreq";
            itemLockFreq.Tag = LockType.Fc;
            itemLockFreq.TextAlign = ContentAlignment.MiddleCenter;
            itemLockFreq.Click += new EventHandler(item_Click);
            CtextMenu.Items.Add(itemLockFreq);
        }
        /// <summary>
        /// Toggles the clicked item's check and sets or clears the current band's lock. The other
        /// menu item is not unchecked here; OnMouseUp re-syncs both checks from LockParameter
        /// before the menu is shown again.
        /// </summary>
        private void item_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item.Checked)
            {
                item.Checked = false;
                CurrEqItem.LockParameter = LockType.None;
            }
            else
            {
                item.Checked = true;
                CurrEqItem.LockParameter = (LockType)item.Tag;
            }
        }

        /// <summary>
        /// Places six vertices 60° apart on the ellipse inscribed in the item rectangle, starting
        /// at its right middle. It draws the outline and then fills the same points as a path.
        /// </summary>
        private void DrawRegularPoly(Graphics g, HlpItem item, Color backcolor, Color bordercolor)
        {
            double degree = 2d * Math.PI / 6d; 
            List<PointF> points = new List<PointF>(6);
            for (int i = 0; i < 6; i++)
            {
                double rad = degree * i;
                PointF point = new PointF(
                    (float)((double)item.Rectangle.X + (double)item.Rectangle.Width / 2 +
                            (double)item.Rectangle.Width / 2 * Math.Cos(rad)),
                    (float)((double)item.Rectangle.Y + (double)item.Rectangle.Height / 2 +
                            (double)item.Rectangle.Height / 2 * Math.Sin(rad)));
                points.Add(point);
            }
            using (Pen pen = new Pen(bordercolor, 2))
                g.DrawPolygon(pen, points.ToArray());
            using (GraphicsPath p = new GraphicsPath())
            using (SolidBrush brush = new SolidBrush(backcolor))
            {
                p.AddLines(points.ToArray());
                g.FillPath(brush, p);
            }
        }
        /// <summary>
        /// Skipped in design mode, so the native routines never run in the designer. The curves are
        /// drawn into a bitmap the size of the table, then placed at (_tableLeft + 1, _tableTop).
        /// Points are first computed in control coordinates and then shifted into bitmap
        /// coordinates.
        /// </summary>
        private void DrawCurveList(Graphics g)
        {
            // A table whose width or height rounds to zero or below has no curve to draw, and
            // the Bitmap constructor would throw.
            if (this.DesignMode || Convert.ToInt32(this.TableWidth) <= 0 || Convert.ToInt32(this.TableHeight) <= 0)
                return;
            Bitmap bm = new Bitmap(Convert.ToInt32(this.TableWidth), Convert.ToInt32(this.TableHeight));
            Graphics memGraph = Graphics.FromImage(bm);
            memGraph.SmoothingMode = SmoothingMode.AntiAlias;
            Point topPoint = new Point(0, 0);//横坐标最大值顶点
            List<Point> polyPoints = new List<Point>();
            Point endPoint = new Point(0, 0);//闭合点，每根曲线结束的点都是这个点

            // With H/L pairs the main pair is passed with count 2. Otherwise a zeroed two-element
            // array is passed with count 0.
            int hlpCount = 0;
            Hlp[] hlps = new Hlp[2];
            if (this._hLpCount > 0)
            {
                hlps = _mainHLpList;
                hlpCount = 2;
            }
            //按横坐标将每个坐标点纵轴位置求出，得到曲线方程，计算点坐标必须在FilterCurve方法完成后才可获取
            FilterCurve(_mainPeqList, _showNum, hlps, hlpCount, ref _yOutList[0], _pixl, _minHz, _maxHz);
            if (_showPhase)
            {
                FilterPhaseCurve(_mainPeqList, _showNum, hlps, hlpCount, ref _yPhaseOutList[0], _pixl, _minHz, _maxHz);
            }
            int topStop = Convert.ToInt32(_tableTop);
            int bottomStop = Convert.ToInt32(_tableTop + TableHeight);
            for (int i = 0; i < _pixl; i++)
            {
                _eqPointList[i].X = RCO_X + i + buttonleft;
                // y = gain-0 row − ratio · output + 1. With ratio 3.06 and std_y 75, an output of
                // +6 lands near row 57.
                _eqPointList[i].Y = Convert.ToInt32(std_y - _ratio * _yOutList[i]) + 1;
                endPoint = _eqPointList[i];
                // Out-of-range points are pinned one pixel outside the table, so clipped parts of
                // the line run just past the border. The shading copy keeps the border row itself
                // instead.
                if (_eqPointList[i].Y > bottomStop)
                {
                    _eqPointList[i].Y = bottomStop + 1;
                    endPoint.Y = bottomStop;
                }
                else if (_eqPointList[i].Y < topStop)
                {
                    _eqPointList[i].Y = topStop - 1;
                    endPoint.Y = topStop;
                }
                if (endPoint.Y <= bottomStop)
                {
                    endPoint.X -= buttonleft;
                    endPoint.Y -= Convert.ToInt32(this._tableTop);
                    polyPoints.Add(endPoint);
                }
                //以下做显示调整
                _eqPointList[i].X -= buttonleft;
                _eqPointList[i].Y -= Convert.ToInt32(this._tableTop);
                //相位相关坐标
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
                    _phasePointList[i].Y -= Convert.ToInt32(this._tableTop);
                }
            }
            // Closes the shaded area by adding columns of points from the first and last curve
            // points down to the bottom, then a run along the bottom, and fills the result with
            // the translucent brush. The list is empty only when _pixl is 0, and returning then
            // skips all curve drawing.
            if (_showDark)
            {
                if (polyPoints.Count == 0)
                {
                    memGraph.Dispose();
                    bm.Dispose();
                    return;
                }
                topPoint = polyPoints[0];//第一个坐标点
                endPoint = polyPoints[polyPoints.Count - 1];//最后一个坐标点
                int count1 = bottomStop - topPoint.Y;//最大频率点坐标到下边界的像素
                for (int i = 0; i < count1; i++)
                {
                    polyPoints.Insert(0, new Point(topPoint.X, topPoint.Y + i));//从最大频率点下边添加线条坐标
                }
                int count2 = bottomStop - endPoint.Y;//最小频率点到下边界的像素
                for (int i = 0; i < count2; i++)
                {
                    polyPoints.Add(new Point(endPoint.X, endPoint.Y + i));
                }
                int count = endPoint.X - topPoint.X;
                for (int i = 0; i < count; i++)
                {
                    polyPoints.Add(new Point(topPoint.X + 1, bottomStop));
                }
                memGraph.FillPolygon(fillBrush, polyPoints.ToArray());
            }
            // Phase is drawn first, so the main curve paints over it.
            if (_showPhase)
            {
                memGraph.DrawLines(phcurve_pen, _phasePointList);
            }
            curve_pen.Color = _mainCurveColor;
            memGraph.DrawLines(curve_pen, _eqPointList);
            // Each non-null extra curve uses _showNum bands plus its own H/L pair when it has
            // one, and is drawn at alpha 150 in its colour. When there are no extra Peq curves
            // but more than one H/L pair, each pair is drawn alone with an empty Peq array.
            if (_peqList.Keys.Count > 0)
            {
                foreach (int key in _peqList.Keys)
                {
                    int index = key;
                    if (_peqList[index] == null)
                        continue;
                    hlpCount = 0;
                    if (_hLpList.ContainsKey(index))
                    {
                        hlps = _hLpList[index];
                        hlpCount = 2;
                    }
                    FilterCurve(_peqList[index], _showNum, hlps, hlpCount, ref _yOutList[0], _pixl, _minHz, _maxHz);
                    for (int i = 0; i < _pixl; i++)
                    {
                        _eqPointList[i].X = RCO_X + i + buttonleft;
                        _eqPointList[i].Y = Convert.ToInt32(std_y - _ratio * _yOutList[i]) + 1;
                        if (_eqPointList[i].Y > bottomStop)
                        {
                            _eqPointList[i].Y = bottomStop + 1;
                        }
                        else if (_eqPointList[i].Y < topStop)
                        {
                            _eqPointList[i].Y = topStop - 1;
                        }
                        _eqPointList[i].X -= buttonleft;
                        _eqPointList[i].Y -= Convert.ToInt32(this._tableTop);
                    }
                    curve_pen.Color = Color.FromArgb(150, _colorList[index]);
                    memGraph.DrawLines(curve_pen, _eqPointList);
                }
            }
            else if (_hLpList.Keys.Count > 1)
            {
                foreach (int key in _hLpList.Keys)
                {
                    int index = key;
                    if (_hLpList[index] == null)
                        continue;
                    hlpCount = 0;
                    if (_hLpList.Count > 0)
                    {
                        hlps = _hLpList[index];
                        hlpCount = 2;
                    }
                    Peq[] nullPeq = new Peq[0];
                    FilterCurve(nullPeq, 0, hlps, hlpCount, ref _yOutList[0], _pixl, _minHz, _maxHz);
                    for (int i = 0; i < _pixl; i++)
                    {
                        _eqPointList[i].X = RCO_X + i + buttonleft;
                        _eqPointList[i].Y = Convert.ToInt32(std_y - _ratio * _yOutList[i]) + 1;
                        if (_eqPointList[i].Y > bottomStop)
                        {
                            _eqPointList[i].Y = bottomStop + 1;
                        }
                        else if (_eqPointList[i].Y < topStop)
                        {
                            _eqPointList[i].Y = topStop - 1;
                        }
                        _eqPointList[i].X -= buttonleft;
                        _eqPointList[i].Y -= Convert.ToInt32(this._tableTop);
                    }
                    if (!_colorList.ContainsKey(index))
                        continue;
                    curve_pen.Color = Color.FromArgb(150, _colorList[index]);
                    memGraph.DrawLines(curve_pen, _eqPointList);
                }
            }

            // The bitmap and its Graphics are created on every paint and disposed after the blit.
            g.DrawImage(bm, this._tableLeft + 1, this._tableTop);
            memGraph.Dispose();
            bm.Dispose();
        }
        #endregion
        #region 重写基类方法
        /// <summary>
        /// Paint order matters: grid, gain labels, frequency labels, curves, items, header text,
        /// the faded caption, and the bypass overlay last, on top.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            //画框
            Graphics g = e.Graphics;
            // Fine draws a line at every row, Rough at every second row. The top and bottom
            // borders are drawn separately below.
            int rowStep = (_formStyle == EqStyle.Fine) ? 1 : 2;//非2即1
            for (int i = rowStep; i < this._decCount; i += rowStep)
            {
                g.DrawLine(dPen, this._tableLeft, this._tableTop + this.OffsetY * i, this._tableLeft + this.TableWidth, this._tableTop + this.OffsetY * i);
            }
            // Bright lines at one, two and three decades past 10 Hz, that is at 100 Hz, 1 kHz and
            // 10 kHz.
            for (int i = 1; i < 4; i++)
            {
                g.DrawLine(bPen, this._tableLeft + OffsetX * i, this._tableTop, this._tableLeft + OffsetX * i, this._tableTop + this.OffsetY * this._decCount);
            }
            if (_formStyle == EqStyle.Fine)
            {
                // Eight minor lines in each of the first three decades, plus the 22 kHz end line.
                for (int i = 0; i < 8; i++)
                {
                    g.DrawLine(dPen, this._tableLeft + this._pStepList[i],
                        this._tableTop, this._tableLeft + this._pStepList[i], this._tableTop + OffsetY * this._decCount);
                    g.DrawLine(dPen, this._tableLeft + this.OffsetX + this._pStepList[i],
                        this._tableTop, this._tableLeft + this.OffsetX + this._pStepList[i], this._tableTop + OffsetY * this._decCount);
                    g.DrawLine(dPen, this._tableLeft + this.OffsetX * 2 + this._pStepList[i],
                        this._tableTop, this._tableLeft + this.OffsetX * 2 + this._pStepList[i], this._tableTop + OffsetY * this._decCount);
                }
                g.DrawLine(dPen, this._tableLeft + this.OffsetX * 3 + (float)(Math.Log10(22) - 1) * this.OffsetX,
                    this._tableTop, this._tableLeft + this.OffsetX * 3 + (float)(Math.Log10(22) - 1) * this.OffsetX, this._tableTop + this.OffsetY * this._decCount);
            }
            else
            {
                for (int i = 0; i < 4; i++)
                {
                    if (i == 0 || i == 3)
                    {
                        g.DrawLine(dPen, this._tableLeft + this._pStepList[i],
                        this._tableTop, this._tableLeft + this._pStepList[i], this._tableTop + OffsetY * this._decCount);
                        g.DrawLine(dPen, this._tableLeft + this.OffsetX + this._pStepList[i],
                            this._tableTop, this._tableLeft + this.OffsetX + this._pStepList[i], this._tableTop + OffsetY * this._decCount);
                        g.DrawLine(dPen, this._tableLeft + this.OffsetX * 2 + this._pStepList[i],
                            this._tableTop, this._tableLeft + this.OffsetX * 2 + this._pStepList[i], this._tableTop + OffsetY * this._decCount);
                    }
                }
            }
            // Drawn in both styles: the 2x offset in the fourth decade, which is the 20 kHz line.
            g.DrawLine(dPen, this._tableLeft + this.OffsetX * 3 + this._pStepList[0],
                        this._tableTop, this._tableLeft + this.OffsetX * 3 + this._pStepList[0], this._tableTop + OffsetY * this._decCount);

            g.DrawLine(bPen, _tableLeft, this._tableTop, this._tableLeft + this.TableWidth, this._tableTop);
            g.DrawLine(bPen, _tableLeft, this._tableTop + this.OffsetY * this._decCount, this._tableLeft + this.TableWidth, this._tableTop + this.OffsetY * this._decCount);
            g.DrawLine(bPen, _tableLeft, this._tableTop, this._tableLeft, this._tableTop + this.OffsetY * this._decCount);
            g.DrawLine(bPen, _tableLeft + this.TableWidth, this._tableTop, this._tableLeft + this.TableWidth, this._tableTop + this.OffsetY * this._decCount);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            //画刻度
            StringFormat format = new StringFormat(StringFormatFlags.FitBlackBox);//设置文本格式
            format.Alignment = StringAlignment.Far;
            format.LineAlignment = StringAlignment.Far;
            // Row i is labelled _maxTickGain − _steptGain · i. Positive values get a "+" and zero
            // becomes "0dB". Each label is right-aligned into the left margin, 6 px short of the
            // table.
            for (int i = 0; i <= _decCount; i += _tickStept)
            {
                int dec = _maxTickGain - _steptGain * i;
                string text = dec.ToString();
                if (dec != 0)
                {
                    text = dec > 0 ? "+" + dec : text;
                }
                else
                {
                    text = dec + "dB";
                }
                float height = g.MeasureString(text, m_font).Height;
                RectangleF rectf = new RectangleF(0, this._tableTop + OffsetY * i - height / 2, this._tableLeft - 6, height);
                g.DrawString(text, m_font, new SolidBrush(_tickColor), rectf, format);
            }
            // Frequency labels sit 3 px below row 12, which is the bottom edge for the default
            // DecCount of 12. They are placed by the same decade and minor offsets as the grid
            // lines.
            g.DrawString("20", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + _pStepList[0]) - 7, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("50", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + _pStepList[3]) - 7, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("100", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 1) - 9, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("200", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 1 + _pStepList[0]) - 9, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("500", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 1 + _pStepList[3]) - 10, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("1k", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 2) - 7, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("2k", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 2 + _pStepList[0]) - 7, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("5k", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 2 + _pStepList[3]) - (int)g.MeasureString("50k", m_font).Width / 3, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("10k", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 3) - (int)g.MeasureString("10k", m_font).Width / 2, (int)(_tableTop + OffsetY * 12 + 3)));
            g.DrawString("20kHz", m_font, new SolidBrush(_tickColor),
                new Point((int)(_tableLeft + OffsetX * 3 + _pStepList[0]) - (int)g.MeasureString("20kHz", m_font).Width / 2, (int)(_tableTop + OffsetY * 12 + 3)));

            DrawCurveList(g);

            DrawItems(g, format);
            if (_isDrawText)
            {
                DrawText(g);
            }

            // The caption in Text is drawn left-aligned, 10 px right of and 30 px below the
            // table's top-left corner.
            format.Alignment = StringAlignment.Near;
            //大字体
            SizeF chnSize = g.MeasureString(Text, _chnFont);//文本矩形区域
            RectangleF chnRect = new RectangleF(_tableLeft + 10, _tableTop + 30, chnSize.Width, chnSize.Height);
            g.DrawString(Text, _chnFont, new SolidBrush(Color.FromArgb(50, _chnColor)), chnRect, format);
            format.Dispose();


            if (_allByPass)
            {
                // The bypass text is centred horizontally and placed one band-item height below
                // the middle of the table.
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                using (Font bpFont = new System.Drawing.Font("Calibri", 42f, System.Drawing.FontStyle.Bold))
                {
                    SizeF size = g.MeasureString(_textList["Bp"], bpFont);
                    g.DrawString(_textList["Bp"], bpFont, Brushes.White, new PointF(_tableLeft + (TableWidth - size.Width) / 2, TableTop + (TableHeight / 2 + _eqItemSize.Height)));
                }
            }
        }

        /// <summary>
        /// Rebuilds the layout after the base handler. Because InitiPeq and InitiHlp run too, every
        /// resize resets the band and H/L values to their defaults, and callers must reapply them.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            InlitDrawParameters();
            InitiPeq(_peqCount, _showNum);
            InitiHlp();


        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (this.DesignMode)
                return;
            Point location = e.Location;
            if ((e.Button == MouseButtons.Left))
            {
                // Without a press, a left-button move only updates hover state, leaving out the
                // current band and the selected H/L item. Nothing is invalidated here, so the new
                // state shows on the next repaint.
                if (!_isBtnDown)
                {
                    foreach (var item in EqItems)
                    {
                        if (item == CurrEqItem)
                            continue;
                        if (item.Rectangle.Contains(location))
                        {
                            item.MouseState = ControlState.Hover;
                        }
                        else
                        {
                            item.MouseState = ControlState.Normal;
                        }
                    }
                    foreach (var item in _hlpItems)
                    {
                        if (item == SelectedHlpItem)
                            continue;
                        if (item.Rectangle.Contains(location))
                        {
                            item.MouseState = ControlState.Hover;
                        }
                        else
                        {
                            item.MouseState = ControlState.Normal;
                        }
                    }
                }
                else
                {
                    // With a press, _selectType decides what moves: the current band, or the
                    // selected H/L item.
                    if (_selectType == Select.Peq)
                    {
                        if (PeqCount == 0)
                            return;
                        MoveEqItem(CurrEqItem, e);

                    }
                    else
                    {
                        if (HLpCount == 0)
                            return;
                        MoveHlpItem(SelectedHlpItem, e);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (!_isBtnDown)
                    return;
                if (_eqType == OprateType.Geq)
                    return;
                // Q changes by 0.1 for every 2 px of horizontal travel: 10 px to the right adds
                // 0.5. p1 is updated after each move, so the steps add up. The result is clamped
                // to 0.3 … 50 and rounded to two decimals.
                float Q = _mainPeqList[CurrEqItem.EqIndex].Q;
                float newQ = (e.Location.X - p1.X) / 2 * 0.1f + Q;
                p1.X = e.X;
                if (newQ > 50f)
                {
                    newQ = 50f;
                }
                if (newQ < 0.3f)
                {
                    newQ = 0.3f;
                }
                _mainPeqList[CurrEqItem.EqIndex].Q = float.Parse(newQ.ToString("0.00"));
                this.Invalidate(false);
                if (PeqMoved != null)
                {
                    PeqMoved(this, e);
                }
            }
        }
        /// <summary>
        /// Clears hover on every band except the current one.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.DesignMode)
                return;
            foreach (var item in EqItems)
            {
                if (item == CurrEqItem)
                    continue;
                item.MouseState = ControlState.Normal;
                this.Invalidate(false);
            }
        }

        /// <summary>
        /// Left press, first pass: a press counts as a drag start only on the current band. Hitting
        /// any other visible band ends the search. H/L items count only when they are on the same
        /// side (H or L) as the selected one.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (this.DesignMode)
                return;
            Point location = e.Location;
            bool isSelect = false;
            if ((e.Button == MouseButtons.Left))
            {
                bool peqinside = false;//标记当前控点是否是声道选择数字
                bool hlinside = false;//标记当前控点是否是声道高低通
                foreach (var item in EqItems)
                {
                    if (!item.Visible)
                        continue;
                    if (item.Rectangle.Contains(location))
                    {
                        if (_currEqIndex != item.EqIndex)
                            break;
                        //声道数字控点被选中
                        peqinside = true;
                        _isBtnDown = true;
                        p.X = e.X;
                        p.Y = e.Y;
                        break;
                    }
                }
                foreach (var item in _hlpItems)
                {
                    if (!item.Rectangle.Contains(location))
                        continue;
                    if (SelectedHlpItem.HorL != item.HorL)
                        continue;
                    _selectedHlpItem = item;
                    hlinside = true;
                    _isBtnDown = true;
                    p.X = e.X;
                    p.Y = e.Y;
                    break;
                }

                // In Peq mode, a press on the current band starts the drag without changing the
                // selection.
                if (_selectType == Select.Peq && peqinside)
                {
                    CurrEqItem.IsSelect = true;
                    _selectType = Select.Peq;
                    if (EqPressed != null)
                    {
                        EqPressed(this, e);
                    }
                }
                else if ((_selectType == Select.Hp && hlinside) ||
                    (_selectType == Select.Lp && hlinside))
                {
                    _selectedHlpItem.IsSelect = true;
                    foreach (var item in _hlpItems)
                    {
                        if (item.Rectangle.Contains(location))
                        {
                            if (item != SelectedHlpItem)
                            {
                                _selectedHlpItem = item;
                                _selectedHlpIndex = _hlpItems.IndexOf(item);
                                item.MouseState = ControlState.Pressed;
                                this.Invalidate(false);
                            }
                            else
                            {
                                item.MouseState = ControlState.Pressed;
                                this.Invalidate(false);
                            }
                            item.IsSelect = true;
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
                            this.Invalidate(false);
                        }
                    }
                    if (HLpPressed != null)
                    {
                        HLpPressed(this, e);
                    }
                }
                else
                {
                    foreach (var item in EqItems)
                    {
                        if (item.Rectangle.Contains(location))
                        {
                            if (!item.Visible)
                                continue;
                            if (item != CurrEqItem)
                            {
                                _currEqItem = item;
                                _currEqIndex = item.EqIndex;
                                item.MouseState = ControlState.Pressed;
                                this.Invalidate(false);
                            }
                            else
                            {
                                item.MouseState = ControlState.Pressed;
                                this.Invalidate(false);
                            }
                            item.IsSelect = true;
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
                            this.Invalidate(false);
                        }
                    }
                    if (isSelect)
                    {
                        if (EqPressed != null)
                        {
                            EqPressed(this, e);
                        }
                    }
                    else
                    {
                        foreach (var item in _hlpItems)
                        {
                            if (item.Rectangle.Contains(location))
                            {
                                if (item != SelectedHlpItem)
                                {
                                    _selectedHlpItem = item;
                                    _selectedHlpIndex = _hlpItems.IndexOf(item);
                                    item.MouseState = ControlState.Pressed;
                                    this.Invalidate(false);
                                }
                                else
                                {
                                    item.MouseState = ControlState.Pressed;
                                    this.Invalidate(false);
                                }
                                item.IsSelect = true;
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
                                this.Invalidate(false);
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
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Right press: a visible band under the pointer becomes current and starts a Q
                // drag from p1. A hidden band under the pointer ends the handler at once.
                foreach (var item in EqItems)
                {
                    if (item.Rectangle.Contains(location))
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
        /// _isBtnDown is cleared first, so every release ends the drag. On a left release, bands
        /// other than the current one get hover or normal state, and the current band stays
        /// selected only when the release is over it.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (this.DesignMode)
                return;
            Point location = e.Location;
            bool isSelect = false;
            _isBtnDown = false;
            if (e.Button == MouseButtons.Left)
            {
                foreach (var item in EqItems)
                {
                    if (item.Visible)
                    {
                        if (item != CurrEqItem)
                        {
                            if (item.Rectangle.Contains(location))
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
                            if (item.Rectangle.Contains(location))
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
                }
                // EqMouseUp fires when the release is over any visible band. Otherwise HlpMouseUp
                // fires when it is over any H/L item, and only on that branch is the base handler
                // called.
                if (isSelect)
                {
                    if (EqMouseUp != null)
                    {
                        EqMouseUp(this, e);
                    }
                }
                else
                {
                    foreach (var item in _hlpItems)
                    {
                        if (item.Rectangle.Contains(location))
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
                if (CurrEqItem == null)
                    return;
                // Before showing the lock menu, each item's check is synced to the current band's
                // LockParameter. The menu appears only when the release is over the current band.
                if (CurrEqItem.Rectangle.Contains(e.Location))
                {
                    foreach (ToolStripItem item in CtextMenu.Items)
                    {
                        if (item is ToolStripMenuItem)
                        {
                            ToolStripMenuItem toolStripMenuItem = item as ToolStripMenuItem;
                            if ((LockType)toolStripMenuItem.Tag == CurrEqItem.LockParameter && CurrEqItem.LockParameter != LockType.None)
                            {
                                toolStripMenuItem.Checked = true;
                            }
                            else
                            {
                                toolStripMenuItem.Checked = false;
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
                    // _isBtnDown was cleared at the start of this handler, so this base call
                    // always happens.
                    if (!_isBtnDown)
                        base.OnMouseUp(e);
                }
            }
        }
        #endregion
        #region 公共方法
        /// <summary>
        /// Searches only pair 0, so the main-curve setters always move that pair's items.
        /// </summary>
        private HlpItem GetHlpItem(string HorL)
        {
            if (_hlpItems == null)
                return null;
            foreach (var item in _hlpItems)
            {
                if (item.HlpIndex == 0)
                {
                    if (item.HorL == HorL)
                        return item;
                }
            }
            return null;
        }
        /// <summary>
        /// 设置高低通的频率（主曲线）
        /// </summary>
        /// <param name="HorL">高低通类型</param>
        /// <param name="fc">频率</param>
        public void SetHlpFc(string HorL, float fc)
        {
            HlpItem item = GetHlpItem(HorL);
            if (item == null)
                return;
            RectangleF recF = item.Rectangle;
            recF.X = _tableLeft + (float)(Math.Log10(fc) - 1) * OffsetX - _hlpItemSize.Width / 2f;
            item.Rectangle = recF;
            if (HorL == "H")
            {
                _mainHLpList[0].Fc = Convert.ToUInt16(fc);
            }
            else
            {
                _mainHLpList[1].Fc = Convert.ToUInt16(fc);
            }
            Invalidate(false);
        }
        /// <summary>
        /// 设置高低通的斜率（主曲线）
        /// </summary>
        /// <param name="HorL">高低通类型</param>
        /// <param name="slope">斜率</param>
        public void SetHlpSlope(string HorL, byte slope)
        {
            if (HorL == "H")
            {
                _mainHLpList[0].Slope = slope;
            }
            else
            {
                _mainHLpList[1].Slope = slope;
            }
            Invalidate(false);
        }
        /// <summary>
        /// 设置高低通的旁通（主曲线）
        /// </summary>
        /// <param name="HorL">高低通类型</param>
        /// <param name="bypass">旁通，1旁通，0有效</param>
        public void SetHlpBypass(string HorL, byte bypass)
        {
            if (HorL == "H")
            {
                _mainHLpList[0].Enable = bypass;
            }
            else
            {
                _mainHLpList[1].Enable = bypass;
            }
            Invalidate(false);
        }
        /// <summary>
        /// 设置高低通参数（主曲线）
        /// </summary>
        /// <param name="HorL">高低通类型</param>
        /// <param name="fc">频率</param>
        /// <param name="slope">斜率</param>
        /// <param name="bypass">旁通，1旁通，0有效</param>
        public void SetHlp(string HorL, float fc, byte slope, byte bypass)
        {
            HlpItem item = GetHlpItem(HorL);
            if (item == null)
                return;
            RectangleF recF = item.Rectangle;
            recF.X = _tableLeft + (float)(Math.Log10(fc) - 1) * OffsetX - _hlpItemSize.Width / 2f;
            item.Rectangle = recF;
            if (HorL == "H")
            {
                _mainHLpList[0].Fc = Convert.ToUInt16(fc);
                _mainHLpList[0].Slope = slope;
                _mainHLpList[0].Enable = bypass;
            }
            else
            {
                _mainHLpList[1].Fc = Convert.ToUInt16(fc);
                _mainHLpList[1].Slope = slope;
                _mainHLpList[1].Enable = bypass;
            }
            Invalidate(false);
        }
        /// <summary>
        /// 设置指定声道增益（主曲线）
        /// </summary>
        /// <param name="eqIndex">声道号</param>
        /// <param name="gain">增益</param>
        public void SetEqGain(int eqIndex, float gain)
        {
            EqItem eqitem = _eqItems[eqIndex];
            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain - gain);
            RectangleF recF = eqitem.Rectangle;
            recF.Y = (_tableTop + TableHeight * (tickGainG / tickGainH)) - _eqItemSize.Height / 2f - 0.5f;
            _mainPeqList[eqIndex].Gain = gain;
            eqitem.Rectangle = recF;
            Invalidate(false);
        }
        /// <summary>
        /// 设置指定声道频率（主曲线）
        /// </summary>
        /// <param name="eqIndex">声道号</param>
        /// <param name="fc">频率</param>
        public void SetEqFc(int eqIndex, float fc)
        {
            EqItem eqitem = _eqItems[eqIndex];
            RectangleF recF = eqitem.Rectangle;
            recF.X = Convert.ToInt32(_tableLeft + (float)(Math.Log10(fc) - 1) * OffsetX - _eqItemSize.Width / 2f);
            _mainPeqList[eqIndex].Fc = Convert.ToUInt16(fc);
            eqitem.Rectangle = recF;
            Invalidate(false);
        }
        /// <summary>
        /// 设置指定声道类型（主曲线）
        /// </summary>
        /// <param name="eqIndex">声道号</param>
        /// <param name="type">类型</param>
        public void SetEqType(int eqIndex, byte type)
        {
            _mainPeqList[eqIndex].Type = type;
            Invalidate(false);
        }
        /// <summary>
        /// 设置指定声道对应的Q值（主曲线）
        /// </summary>
        /// <param name="eqIndex">声道号</param>
        /// <param name="Qvalue">Q值</param>
        public void SetEqQ(int eqIndex, float Qvalue)
        {
            _mainPeqList[eqIndex].Q = Qvalue;
            Invalidate(false);
        }
        /// <summary>
        /// 设置指定声道旁通（主曲线）
        /// </summary>
        /// <param name="eqIndex">声道号</param>
        /// <param name="bypass">旁通，1旁通，0有效</param>
        public void SetEqBypass(int eqIndex, byte bypass)
        {
            _mainPeqList[eqIndex].Bypass = bypass;
            Invalidate(false);
        }
        /// <summary>
        /// 一次性设置指定声道参数（主曲线）
        /// </summary>
        /// <param name="eqIndex">声道号</param>
        /// <param name="type">类型</param>
        /// <param name="fc">频率</param>
        /// <param name="gain">增益</param>
        /// <param name="Qvalue">Q值</param>
        /// <param name="bypass">旁通，1旁通，0有效</param>
        public void SetEq(int eqIndex, byte type, float fc, float gain, float Qvalue, byte bypass)
        {
            EqItem eqitem = _eqItems[eqIndex];
            RectangleF recF = eqitem.Rectangle;
            float tickGainH = Math.Abs(_maxTickGain - _minTickGain);
            float tickGainG = Math.Abs(_maxTickGain - gain);
            recF.Y = (_tableTop + TableHeight * (tickGainG / tickGainH)) - _eqItemSize.Height / 2f - 0.5f;
            recF.X = (_tableLeft + (float)(Math.Log10(fc) - 1) * OffsetX - _eqItemSize.Width / 2f);
            _mainPeqList[eqIndex].Gain = gain;
            _mainPeqList[eqIndex].Fc = Convert.ToUInt16(fc);
            _mainPeqList[eqIndex].Type = type;
            _mainPeqList[eqIndex].Q = Qvalue;
            _mainPeqList[eqIndex].Bypass = bypass;
            eqitem.Rectangle = recF;
            Invalidate(false);
        }
        /// <summary>
        /// 设置其它曲线指定声道的参数。
        /// </summary>
        /// <param name="index">曲线序号</param>
        /// <param name="eqIndex">声道号</param>
        /// <param name="type">类型</param>
        /// <param name="fc">频率</param>
        /// <param name="gain">增益</param>
        /// <param name="Qvalue">Q值</param>
        /// <param name="bypass">旁通，1旁通，0有效</param>
        public void SetOtherEq(int index, int eqIndex, byte type, float fc, float gain, float Qvalue, byte bypass)
        {
            _peqList[index][eqIndex].Gain = gain;
            _peqList[index][eqIndex].Fc = Convert.ToUInt16(fc);
            _peqList[index][eqIndex].Type = type;
            _peqList[index][eqIndex].Q = Qvalue;
            _peqList[index][eqIndex].Bypass = bypass;
            Invalidate(false);
        }
        /// <summary>
        /// 设置其它曲线指定高低通对参数
        /// </summary>
        /// <param name="Index">曲线序号</param>
        /// <param name="HorL">类型</param>
        /// <param name="fc">频率</param>
        /// <param name="slope">斜率</param>
        /// <param name="bypass">旁通，1旁通，0有效</param>
        public void SetOtherHlp(int Index, string HorL, float fc, byte slope, byte bypass)
        {
            if (HorL == "H")
            {
                _hLpList[Index][0].Fc = Convert.ToUInt16(fc);
                _hLpList[Index][0].Slope = slope;
                _hLpList[Index][0].Enable = bypass;
                if (_hlpItems.Count > 2 * Index)
                {
                    HlpItem item = _hlpItems[2 * Index];
                    if (item == null)
                        return;
                    RectangleF recF = item.Rectangle;
                    recF.X = _tableLeft + (float)(Math.Log10(fc) - 1) * OffsetX - _hlpItemSize.Width / 2f;
                    item.Rectangle = recF;
                }
            }
            else
            {
                _hLpList[Index][1].Fc = Convert.ToUInt16(fc);
                _hLpList[Index][1].Slope = slope;
                _hLpList[Index][1].Enable = bypass;
                if (_hlpItems.Count > 2 * Index + 1)
                {
                    HlpItem item = _hlpItems[2 * Index + 1];
                    if (item == null)
                        return;
                    RectangleF recF = item.Rectangle;
                    recF.X = _tableLeft + (float)(Math.Log10(fc) - 1) * OffsetX - _hlpItemSize.Width / 2f;
                    item.Rectangle = recF;
                }
            }
            Invalidate(false);
        }
        /// <summary>
        /// 获取控件上文字标签的内容
        /// </summary>
        /// <returns>每个标签用;分割，名称与内容用|分割</returns>
        public string GetLableText()
        {
            string result = "";
            result += "Gain" + "|" + _textList["Gain"] + ";";
            result += "Num" + "|" + _textList["Num"] + ";";
            result += "Freq" + "|" + _textList["Freq"] + ";";
            result += "Q" + "|" + _textList["Q"] + ";";
            result += "Bp" + "|" + _textList["Bp"] + ";";
            result += "LockGain" + "|" + _textList["LockGain"] + ";";
            result += "LockFreq" + "|" + _textList["LockFreq"];
            return result;
        }
        /// <summary>
        /// 设置控件上文字标签的内容
        /// </summary>
        /// <param name="NameAndTexts"></param>
        public void SetLableText(string NameAndTexts)
        {
            try
            {
                if (string.IsNullOrEmpty(NameAndTexts))
                    return;
                string[] lables = NameAndTexts.Split(';');
                foreach (var item in lables)
                {
                    string[] texts = item.Split('|');
                    if (texts.Length < 2)
                        continue;
                    _textList[texts[0]] = texts[1];
                    if (texts[0] == "LockGain" || texts[0] == "LockFreq")
                    {
                        CtextMenu.Items[texts[0]].Text = texts[1];
                    }
                }
                Invalidate(false);
            }
            catch
            {
            }
        }

        #endregion
    }
}
