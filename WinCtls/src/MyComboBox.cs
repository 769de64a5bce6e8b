/*
 * Combines an embedded borderless text box with a painted border and a drawn triangle arrow to
 * form a single drop-down selector. Most appearance and input properties pass straight through to
 * the inner text box, while the item array, selected index and drop-down sizes are kept on this
 * control. Mouse handlers track hover and press state, and each change repaints the control; a
 * left press inside the arrow rectangle rebuilds a tool-strip drop-down from the items and shows
 * it just below the control. Clicking an entry goes through the Text setter, which looks the
 * string up to set the selected index, and the selection event fires only if that index changed.
 * Key, click, text and focus events of the text box are forwarded so callers can handle them on
 * this control.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Resources;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace WinCtls
{
    public class MyComboBox : UserControl
    {
        #region 私有变量

        /// <summary>
        /// Border skin for the current application style; Refresh reloads it so that a changed
        /// style takes effect.
        /// </summary>
        private Image _borderImage = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.normal.png");
        
        /// <summary>
        /// Backing store for the Cursor override, which keeps the value here instead of passing it
        /// to the base control.
        /// </summary>
        private Cursor _cursor = Cursors.IBeam;
        private EMouseState _mouseState = EMouseState.Normal;
        private EMouseState _downButtonMouseState = EMouseState.Normal;
        private Image _downButtonIcon = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.btn_normal.png");
        /// <summary>
        /// Set by OnMouseMove while the pointer is inside the arrow rectangle and cleared by
        /// OnMouseLeave; OnPaint reads it in the Move state.
        /// </summary>
        private bool _downbuttonHover = false;
        /// <summary>
        /// -1 means no selection. SelectedIndex and the Text setter maintain it, and item_Click
        /// compares it before and after a pick to decide whether to raise SelectIdChanged.
        /// </summary>
        private int _selectedIndex = -1;
        private string[] _items;
        private int _itemHeight=21;
        /// <summary>
        /// Drop-down width. The constructor overwrites it with the control's width, and each entry
        /// is drawn 4 pixels narrower.
        /// </summary>
        private int _itemWidth = 75;
        private  int _maxDropDowItems=8;
        private ComboBoxStyle _dropDownStyle = ComboBoxStyle.DropDown;

        #endregion

        //子控件
        private MyBaseTextBox BaseText;
        /// <summary>
        /// One drop-down instance is reused for every opening; its entries are cleared and rebuilt
        /// each time.
        /// </summary>
        private MyToolStripDropDown dropDown = new MyToolStripDropDown();

        /// <summary>
        /// The user-paint and double-buffer styles let OnPaint draw the border without flicker, and
        /// ResizeRedraw repaints after every resize.
        /// </summary>
        public MyComboBox()
        {
            this.SetStyle(
                   ControlStyles.UserPaint
                   | ControlStyles.ResizeRedraw
                   | ControlStyles.AllPaintingInWmPaint
                   | ControlStyles.DoubleBuffer
                   | ControlStyles.OptimizedDoubleBuffer,
                   true);
            // InitializeComponent creates BaseText, so InitEvents must come after it because it
            // subscribes to BaseText's events.
            InitializeComponent();
            InitEvents();
            this.BackColor = Color.Transparent;
            this.UpdateStyles();
            // Auto-scaling for a font other than the designer's scales the text box after
            // OnSizeChanged placed it, over the arrow; it is placed again.
            PositionTextBox();
            // Captures the 118-pixel width set in InitializeComponent as the default drop-down
            // width.
            _itemWidth = this.Width;
        }

        #region IconClick事件
        /// <summary>
        /// 图标单击事件
        /// </summary>
        public event EventHandler IconClick;
        /// <summary>
        /// Called from OnMouseUp when the left button is released inside the arrow rectangle.
        /// </summary>
        private void OnIconClick()
        {
            if (IconClick != null) IconClick(this, EventArgs.Empty);
        } 
        #endregion

        #region 值
        /// <summary>
        ///  输入的数据类型
        /// </summary>
        [Category("附加属性"), Description("输入的数据类型")]
        public MyBaseTextBox.Inputtype InputTypeSet
        {
            get
            {
                return BaseText.InputTypeSet;
            }
            set { BaseText.InputTypeSet = value; }
        }


        /// <summary>  
        /// 最大字符数  
        /// </summary>  
        [Category("附加属性"), Description("指定可以在编辑控件中输入的最大字符数。")]
        public virtual int MaxLength { get { return BaseText.MaxLength; } set { BaseText.MaxLength = value; } }


        /// <summary>  
        /// 是否只读  
        /// </summary>  
        [Category("附加属性"), Description("控制能否更改编辑控件中的文本。")]
        public virtual bool ReadOnly { get { return BaseText.ReadOnly; } set { BaseText.ReadOnly = value; } }



        /// <summary>
        /// The setter stores the index and then shows the matching item when items exist and the
        /// value is non-negative; a negative value, or no items, empties the box. Example: with
        /// items {"A","B"}, 1 shows "B" and -1 shows "". The text box's TextChanged still fires,
        /// but SelectIdChanged does not.
        /// </summary>
        [Category("附加属性"), Description("获取或设定当前选定项的索引")]
        public virtual int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                if (_items != null && _items.Length>0 && value >= 0)
                {
                    BaseText.Text = _items[_selectedIndex];
                }else
                {
                    BaseText.Text = "";
                }
            }
        }

        /// <summary>
        /// Reads and writes the inner text box's colour, not this control's own ForeColor.
        /// </summary>
        [Category("附加属性"), Description("此组件的前景色，用于显示文本。")]
        public virtual Color ForeColor
        {
            get { return BaseText.ForeColor; }
            set { BaseText.ForeColor = value; }
        }

        [Category("附加属性"), Description("指示应该如何对齐编辑控件的文本。")]
        public virtual HorizontalAlignment TextAlign
        {
            get { return BaseText.TextAlign; }
            set { BaseText.TextAlign = value; }
        }
        /// <summary>  
        /// 下拉按钮的图标  
        /// </summary>  
        [Category("附加属性"), Description("文本框的图标"), Browsable(false)]
        private Image DownButtonIcon
        {
            get { return _downButtonIcon; }
            set
            {
                _downButtonIcon = value;
                this.Invalidate(DownButtonRect);
                PositionTextBox();
            }
        }

        [Category("附加属性"), Description("多行编辑中的文本行，作为字符串值的数组。")]
        public virtual string[] Lines
        {
            get { return BaseText.Lines; }
            set { BaseText.Lines = value; }
        }

        /// <summary>  
        /// 水印文字  
        /// </summary>  
        [Category("附加属性"), Description("水印文字")]
        public virtual string WaterText { get { return BaseText.WaterText; } set { BaseText.WaterText = value; } }

        /// <summary>  
        /// 水印颜色  
        /// </summary>  
        [Category("附加属性"), Description("水印颜色")]
        public virtual Color WaterColor { get { return BaseText.WaterColor; } set { BaseText.WaterColor = value; } }
        #endregion

        #region 重写

        /// <summary>
        /// The setter accepts text only when it exactly equals an item, as found by Array.IndexOf,
        /// and records that item's index. Any other string, or any string when there are no items,
        /// sets the index to -1 and clears the box. Example: with items {"Red","Blue"}, "Blue"
        /// gives index 1, but "blue" gives -1 and an empty box. The getter reads the text box, so
        /// text typed in by the user is returned even when it matches no item.
        /// </summary>
        [Browsable(true)]
        public override string Text {
            get
            {
                return BaseText.Text;
            }
            set
            {
                if (_items != null && _items.Length > 0)
                {
                    _selectedIndex= Array.IndexOf(_items, value);
                }
                else
                {
                    _selectedIndex = -1;
                }
                if (_selectedIndex < 0)
                {
                    BaseText.Text = "";
                }
                else
                {
                    BaseText.Text = value;
                }
            }
        }

        public override Cursor Cursor { get { return _cursor; } set { _cursor = value; } }

        /// <summary>
        /// The getter always returns 20x24 whatever was passed to the setter.
        /// </summary>
        public override Size MinimumSize { get { return new Size(20, 24); } set { base.MinimumSize = value; } }

        #endregion

        #region 属性

        /// <summary>
        /// Every assignment invalidates the whole control, so OnPaint redraws with the skin for the
        /// new state.
        /// </summary>
        protected virtual EMouseState MouseState
        {
            get { return _mouseState; }
            set
            {
                _mouseState = value;
                this.Invalidate();
            }
        }

        protected virtual EMouseState DownButtonMouseState
        {
            get { return _downButtonMouseState; }
            set
            {
                _downButtonMouseState = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// A 20x20 box at y=2 whose left edge sits the icon's width in from the right edge.
        /// Example: width 118 and an icon 20 wide give X=98. With no icon the box starts at Width,
        /// outside the client area.
        /// </summary>
        protected virtual System.Drawing.Rectangle DownButtonRect
        {
            get
            {
                if (_downButtonIcon != null)
                {
                    return new System.Drawing.Rectangle(this.Width - _downButtonIcon.Width, 2, 20, 20);
                }
                else
                {
                    return new System.Drawing.Rectangle(this.Width, 2, 20, 20);
                }
            }
        }

        /// <summary>
        /// The array is kept by reference. Assigning it does not change the current text or index,
        /// and the drop-down is rebuilt from it on the next opening.
        /// </summary>
        [Category("附加属性"), Description("组合框中的项")]
        public string[] Items
        {
            get { return _items; }
            set { _items = value; }
        }

        [Category("附加属性"), Description("下拉列表高度"),DefaultValue(0)]
        public int ItemHeight
        {
            get { return _itemHeight; }
            set { _itemHeight = value; }
        }

        [Category("附加属性"), Description("下拉列表宽度"), DefaultValue(0)]
        public int ItemWidth
        {
            get { return _itemWidth; }
            set { _itemWidth = value; }
        }

        [Category("附加属性"), Description("下拉列表个数"), DefaultValue(8)]
        public int MaxDropDowItems
        {
            get { return _maxDropDowItems; }
            set { _maxDropDowItems = value; }
        }

        /// <summary>
        /// DropDownList makes the text box read-only so the text changes only through list picks;
        /// any other style makes it editable again. A later ReadOnly assignment overrides this.
        /// </summary>
        [Category("附加属性"), Description("控制组合框的功能")]
        public ComboBoxStyle DropDownStyle
        {
            get { return _dropDownStyle; }
            set {
                if (value == ComboBoxStyle.DropDownList)
                {
                    BaseText.ReadOnly = true;
                }
                else
                {
                    BaseText.ReadOnly = false;
                }
                _dropDownStyle = value; }
        }

        #endregion

        #region 初始化事件

        /// <summary>
        /// Routes the text box's events to this control's handlers, so hover state, keys, clicks,
        /// text changes and focus appear on the combo box itself.
        /// </summary>
        private void InitEvents()
        {
            BaseText.MouseMove += new System.Windows.Forms.MouseEventHandler(BaseText_MouseMove);
            BaseText.MouseLeave += new System.EventHandler(BaseText_MouseLeave);
            BaseText.KeyDown += new KeyEventHandler(BaseText_KeyDown);
            BaseText.KeyPress += new KeyPressEventHandler(BaseText_KeyPress);
            BaseText.KeyUp += new KeyEventHandler(BaseText_KeyUp);
            BaseText.TextChanged += new System.EventHandler(BaseText_TextChanged);
            BaseText.GotFocus += new System.EventHandler(BaseText_GotFocus);
            BaseText.LostFocus += new System.EventHandler(BaseText_LostFocus);
            BaseText.Click += new System.EventHandler(BaseText_Click);
        }
        #endregion

        #region 组件声明

        /// <summary>
        /// Lays out a 118x14 text box at (0,5) inside a 118x24 control, anchored to stretch
        /// horizontally; PositionTextBox re-places it whenever the size or font changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.BaseText = new WinCtls.MyBaseTextBox();
            this.SuspendLayout();
            // 
            // BaseText
            // 
            this.BaseText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.BaseText.BackColor = System.Drawing.SystemColors.Window;
            this.BaseText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.BaseText.InputTypeSet = WinCtls.MyBaseTextBox.Inputtype.Varchar;
            this.BaseText.Location = new System.Drawing.Point(0, 5);
            this.BaseText.Margin = new System.Windows.Forms.Padding(0);
            this.BaseText.Name = "BaseText";
            this.BaseText.Size = new System.Drawing.Size(118, 14);
            this.BaseText.TabIndex = 0;
            this.BaseText.WaterColor = System.Drawing.Color.DarkGray;
            this.BaseText.WaterText = "";
            // 
            // MyComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.BaseText);
            this.Name = "MyComboBox";
            this.Size = new System.Drawing.Size(118, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

        } 
        #endregion

        #region Click事件

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        /// <summary>
        /// 选项改变时发生
        /// </summary>
        [Description("选项改变时触发")]
        [Category("附加属性")]
        public event System.EventHandler SelectIdChanged;
        /// <summary>
        /// Saves the old index and assigns the clicked entry's text through Text, which recomputes
        /// _selectedIndex by lookup. If items repeat a string, IndexOf returns the first match, so
        /// picking a later duplicate selects the first index.
        /// </summary>
        private void item_Click(object sender, System.EventArgs e)
        {
            int _optid = _selectedIndex;
            ToolStripItem tsi = sender as ToolStripItem;
            // Assigning Text here also changes the text box, which raises MyTextChanged before
            // SelectIdChanged.
            this.Text = tsi.Text;
            if (_optid == _selectedIndex)
                return;// 选项没发生变化 
            if (SelectIdChanged == null) return;
            SelectIdChanged(this, e);
        }

        #endregion

        #region 方法

        /// <summary>
        /// Keeps the width at least 24 and makes the text box the width minus the icon width minus
        /// 4. Example: width 118 with a 20-wide icon gives a 94-wide text box at x=4. A single-line
        /// box makes the control 4 pixels taller than the text box, while a multiline box fills the
        /// height minus 4. The box is then centred vertically. This method reads
        /// _downButtonIcon.Width, so it needs an icon.
        /// </summary>
        protected virtual void PositionTextBox()
        {
            if (this.Width < 24)
            {
                this.Width = 24;
            }
            BaseText.Width = this.Width - _downButtonIcon.Width-4;
            if (BaseText.Multiline)
            {
                BaseText.Height = this.Height - 4;
            }
            else
            {
                this.Height = BaseText.Height + 4;
            }
            BaseText.Location = new System.Drawing.Point(4, (this.Height - BaseText.Height) / 2);
        }

        /// <summary>
        /// Fills a black triangle inside rec using integer division. Normal and Move point down;
        /// Down points up. Example: for the rectangle (98,2,20,20), Normal gives (104,9), (112,9)
        /// and (108,13); Down gives an apex at (108,8) and base corners at (104,15) and (112,15).
        /// </summary>
        private void drawSjx(Graphics g,Rectangle rec,EMouseState state)
        {
            PointF[] points=new PointF[3];
            if(state==EMouseState.Down)
            {
                points[0] = new PointF(rec.X + rec.Width / 2, rec.Y + rec.Height / 3);
                points[1] = new PointF(rec.X + rec.Width / 4+1, rec.Y + rec.Height / 3*2+1);
                points[2] = new PointF(rec.X + rec.Width / 4*3-1, rec.Y + rec.Height / 3*2+1);
            }
            else
            {
                points[0] = new PointF(rec.X + rec.Width / 4+1, rec.Y + rec.Height / 3+1);
                points[1] = new PointF(rec.X + rec.Width / 4 * 3-1, rec.Y + rec.Height / 3+1);
                points[2] = new PointF(rec.X + rec.Width / 2, rec.Y + rec.Height / 3 * 2-1);
            }
            g.FillPolygon(Brushes.Black, points);
        }

        #endregion

        #region 文本框输入
        /// <summary>  
        /// 当鼠标离开是触发  
        /// </summary>  
        protected void BaseText_MouseLeave(object sender, EventArgs e)
        {
            // Hover over the text area updates this control's mouse state, so the border reacts
            // even though the pointer is over the child.
            MouseState = EMouseState.Leave;
        }
        /// <summary>  
        /// 鼠标移动触发  
        /// </summary>  
        protected void BaseText_MouseMove(object sender, MouseEventArgs e)
        {
            MouseState = EMouseState.Move;
        }

        private void BaseText_KeyUp(object sender, KeyEventArgs e)
        {
            // Re-raises keys typed into the text box so that key handlers attached to the combo
            // box receive them.
            this.OnKeyUp(e);
        }

        private void BaseText_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.OnKeyPress(e);
        }

        private void BaseText_KeyDown(object sender, KeyEventArgs e)
        {
            this.OnKeyDown(e);
        }

        protected void BaseText_Click(object sender, EventArgs e)
        {
            OnClick(e);
        }

        /// <summary>
        /// 文本改变时发生
        /// </summary>
        [Description("文本改变时触发")]
        [Category("附加属性")]
        public event System.EventHandler MyTextChanged;

        /// <summary>
        /// Raises both the standard TextChanged and MyTextChanged, for user typing and for text set
        /// in code by SelectedIndex, Text or item clicks.
        /// </summary>
        private void BaseText_TextChanged(object sender, System.EventArgs e)
        {
            this.OnTextChanged(e);
            if (MyTextChanged != null)
            {
                MyTextChanged(this, e);
            }
        }
        /// <summary>  
        /// 文本框获取焦点事件  
        /// </summary>  
        private void BaseText_GotFocus(object sender, EventArgs e)
        {
            // Marks that the focus came from the text box, so the guarded OnGotFocus override lets
            // it through.
            _focus = true;
            OnGotFocus(e);
        }
        /// <summary>  
        /// 文本框失去焦点事件  
        /// </summary>  
        private void BaseText_LostFocus(object sender, EventArgs e)
        {
            _lostfocus = true;
            OnLostFocus(e);
        }


        #endregion

        #region 本控件重写
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.PositionTextBox();
        }

        /// <summary>
        /// OnGotFocus passes the event on only when BaseText_GotFocus has set this flag, and clears
        /// the flag afterwards. OnLostFocus uses _lostfocus in the same way.
        /// </summary>
        private bool _focus = false;
        protected override void OnGotFocus(EventArgs e)
        {
            if (!_focus) return;
            base.OnGotFocus(e);
            _focus = false;
        }

        private bool _lostfocus = false;
        protected override void OnLostFocus(EventArgs e)
        {
            if (!_lostfocus) return;
            base.OnLostFocus(e);
            _lostfocus = false;
        }

        /// <summary>
        /// The Move, Down and default states all stretch the same border skin over the client area.
        /// They differ only in the arrow: Down points it up, and the others point it down. Up and
        /// Leave use the default branch.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            switch (_mouseState)
            {
                case EMouseState.Move:
                    using(Image Img = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.move.png"))
                    {
                        DrawHelper.RendererBackground(g, ClientRectangle, _borderImage, true);
                    }
                    if (_downbuttonHover)
                    {
                        using(Image Img = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.btn_highlight.png"))
                        {
                            drawSjx(g,DownButtonRect,EMouseState.Move);
                        }
                    }else
                    {
                        drawSjx(g, DownButtonRect, EMouseState.Move);
                    }
                    break;
                case EMouseState.Down:
                    using(Image Img = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.move.png"))
                    {
                        DrawHelper.RendererBackground(g, ClientRectangle, _borderImage, true);
                    }
                    using (Image Img = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.btn_down.png"))
                    {
                        drawSjx(g, DownButtonRect, EMouseState.Down);
                    }
                    break;
                default:
                    DrawHelper.RendererBackground(g, ClientRectangle, _borderImage, true);
                    drawSjx(g, DownButtonRect, EMouseState.Normal);
                    break;
            }

        }

        /// <summary>
        /// MouseState is assigned first and invalidates the control; the hover flag set next is
        /// still current when painting happens later. Over the arrow, the cursor is set to Hand,
        /// which is stored only in _cursor.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            MouseState = EMouseState.Move;
            if ((_downButtonIcon != null && DownButtonRect.Contains(e.Location)))
            {
                this.Cursor = Cursors.Hand;
                this._downbuttonHover = true;
            }
            else
            {
                this._downbuttonHover = false;
            }
        }

        /// <summary>
        /// A left press inside the arrow paints the pressed skin directly onto the arrow. If items
        /// exist, the drop-down is rebuilt and opened. Entries are cleared and recreated on each
        /// opening, so each entry has one click handler. The entry at the current index is selected
        /// for highlighting. The list is shown at (1, Height) relative to this control, directly
        /// under its bottom edge.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            MouseState = EMouseState.Down;
            #region 画出MyComboBox图标
            if (_downButtonIcon != null)
            {
                if (e.Button == MouseButtons.Left && DownButtonRect.Contains(e.Location))
                {
                    DownButtonMouseState = EMouseState.Down;
                    Graphics g = this.CreateGraphics();
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    using( Image Img = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.btn_down.png") )
                    {
                        DrawHelper.RendererBackground(g, DownButtonRect, Img, true);
                    }
                    g.Dispose();
                    // With Items unset, the pressed arrow is drawn but no list opens; an empty
                    // array opens an empty drop-down.
                    if (this._items == null) return;
                    dropDown.Items.Clear();
                    dropDown.Font = this.Font;
                    dropDown.ShowItemToolTips = false;
                    dropDown.BackColor = System.Drawing.SystemColors.Window;
                    dropDown.VScroll = true;
                    this.dropDown.Width = this._itemWidth;
                    //把数组放到下拉按钮列表  
                    foreach (string value in Items)
                    {
                        this.dropDown.Items.Add(value);
                    }
                    for (int i = 0; i < dropDown.Items.Count; i++)
                    {
                        dropDown.Items[i].Click += new System.EventHandler(item_Click);
                        dropDown.Items[i].AutoSize = false;
                        dropDown.Items[i].Width = this._itemWidth - 4;
                        dropDown.Items[i].Height = _itemHeight;
                        dropDown.Items[i].TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        if (_selectedIndex == i)
                            dropDown.Items[i].Select();
                    }
                    dropDown.Show(this, 1, this.Height);
                }
            }
            #endregion
        }
        /// <summary>
        /// IconClick depends only on a left release inside the arrow, not on whether a list opened.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MouseState = EMouseState.Up;
            if (_downButtonIcon != null)
            {
                DownButtonMouseState = EMouseState.Up;
                if (e.Button == MouseButtons.Left && DownButtonRect.Contains(e.Location))
                    OnIconClick();
            }
        }
        /// <summary>
        /// Resets hover and pointer state so the next repaint uses the default skin.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            MouseState = EMouseState.Leave;
            Cursor = Cursors.Default;
            _downbuttonHover = false;
        }
        /// <summary>
        /// A new font can change the text box height, so layout is redone before repainting.
        /// </summary>
        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            PositionTextBox();
            this.Invalidate();
        }

        /// <summary>
        /// Reloads the border skin for the current ControlMess.AppStyle before repainting; the
        /// arrow icon image is not reloaded.
        /// </summary>
        public override void Refresh()
        {
            _borderImage.Dispose();
            _borderImage = AssemblyHelper.GetImage(ControlMess.AppStyle + ".ComboBox.normal.png");
            base.Refresh();
        }
        #endregion
    }
}
