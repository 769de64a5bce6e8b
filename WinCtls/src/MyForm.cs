/*
 * Gives a window a skinned frame. The outline is cut into a three-by-three grid of PartBase tiles
 * whose sizes are fixed once in InitDefaultSkin and whose positions CalculatePartLocation
 * recomputes from the current Width and Height before every paint. OnPaint draws the edge tiles
 * and then the caption buttons, picking each button image from its mouse state. OnResize trims the
 * window to a rounded rectangle. Refresh reloads every tile image under the current
 * ControlMess.AppStyle prefix, so the skin can be swapped at run time.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;

namespace WinCtls
{
    //视频播放器窗口风格的窗体类
    public class MyForm : WinCtls.FormBase
    {
        #region 变量定义
        /// <summary>
        /// Grid tiles named by row (top, center, bottom) and column (left, middle, right); each one
        /// keeps its own position, size and bitmap.
        /// </summary>
        private PartBase _topLeft;
        private PartBase _topMiddle;
        private PartBase _topRight;
        private PartBase _centerLeft;
        private PartBase _centerMiddle;
        private PartBase _centerRight;
        private PartBase _bottomLeft;
        private PartBase _bottomMiddle;
        private PartBase _bottomRight;
        /// <summary>
        /// Evaluated once per instance using the AppStyle in effect when the form is constructed;
        /// Refresh reloads it.
        /// </summary>
        private Image _borderImage = AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.fringe_bkg.png");
        /// <summary>
        /// Corner arc size passed to the window region in OnResize; 0 gives square corners.
        /// </summary>
        private int _radius = 0;    //边角圆弧大小,默认为0
        #endregion

        #region 构造
        public MyForm()
        {
            InitializeComponent();
            // All nine tiles must exist before InitDefaultSkin runs, because that method sets
            // their sizes and positions.
            _topLeft = new PartBase();
            _topMiddle = new PartBase();
            _topRight = new PartBase();
            _centerLeft = new PartBase();
            _centerMiddle = new PartBase();
            _centerRight = new PartBase();
            _bottomLeft = new PartBase();
            _bottomMiddle = new PartBase();
            _bottomRight = new PartBase();

            InitDefaultSkin();
        }
        #endregion

        #region 属性
        //覆盖基类属性
        protected override Rectangle MaxRect
        {
            get
            {
                // Sits directly left of the close button. At Width 300, CloseRect starts at 261,
                // so this is x 233, 28 wide.
                return new Rectangle(Width - CloseRect.Width - 28, -1, 28, 20);
            }
        }

        //覆盖基类属性
        protected override Rectangle MiniRect
        {
            get
            {
                // Sits left of both the close and maximise buttons. At Width 300 this is 300 - 39
                // - 28 - 28 = 205.
                int begin = Width - CloseRect.Width - MaxRect.Width - 28;
                return new Rectangle(begin, -1, 28, 20);
            }
        }

        //覆盖基类属性
        protected override Rectangle SysBtnRect
        {
            get
            {
                // In the Normal case the strip is 95 wide (28 + 28 + 39), covering the minimise,
                // maximise and close buttons. At Width 300 it starts at 205, which is where
                // MiniRect starts.
                if (_sysButton == ESysButton.Normal)
                    return new Rectangle(Width - 56 - 39, 0, 95, 20);
                else if (_sysButton == ESysButton.Close_Mini)
                    return new Rectangle(Width - 28 - 39, 0, 67, 20);
                else
                    return CloseRect;
            }
        }

        //覆盖基类属性
        protected override Rectangle CloseRect
        {
            get
            {
                // Anchored to the right edge and moves with Width. The y of -1 puts it one pixel
                // above the client area, the same as the other two buttons.
                return new Rectangle(Width - 39, -1, 39, 20);
            }
        }
       
        //把属性过滤掉
        [Browsable(false)]
        new public FormBorderStyle FormBorderStyle
        {
            // The `new` modifier hides the base property, and Browsable(false) keeps it out of the
            // designer's property grid. Reads and writes still go straight to the base form.
            get { return base.FormBorderStyle; }
            set { base.FormBorderStyle = value; }
        }

        /// <summary>
        /// DefaultValue only tells the designer which value to leave unserialised. It should match
        /// the field initializer of 0.
        /// </summary>
        [DefaultValue(0)]
        [Category("附加属性")]
        [Description("边角圆弧大小")]
        public int Radius
        {
            get { return _radius; }
            // A new value changes the window shape only at the next OnResize, because the region
            // is rebuilt only there.
            set { _radius = value; }
        }
        #endregion

        #region 方法
        #region 画图方法
        //画按钮的方法
        private void DrawButton(Graphics g, EMouseState mouseState, Rectangle rect, string str)
        {
            // str picks the button family, so "close" in the Normal state loads
            // ".SysButton.btn_close_normal.png". The image is fetched on every call, and any state
            // outside these four draws nothing.
            switch (mouseState)
            {
                case EMouseState.Normal:
                    g.DrawImage(AssemblyHelper.GetImage(ControlMess.AppStyle + ".SysButton.btn_" + str + "_normal.png"), rect);
                    break;
                case EMouseState.Move:
                    g.DrawImage(AssemblyHelper.GetImage(ControlMess.AppStyle + ".SysButton.btn_" + str + "_highlight.png"), rect);
                    break;
                // Up uses the highlight image, the same as Move.
                case EMouseState.Up:
                    g.DrawImage(AssemblyHelper.GetImage(ControlMess.AppStyle + ".SysButton.btn_" + str + "_highlight.png"), rect);
                    break;
                case EMouseState.Down:
                    g.DrawImage(AssemblyHelper.GetImage(ControlMess.AppStyle + ".SysButton.btn_" + str + "_down.png"), rect);
                    break;
            }
        }
        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            // Positions are recomputed on every paint so that tiles follow the current size even
            // if a resize happens without a layout pass.
            CalculatePartLocation();//计算各个部件的位置

            //绘制边框
            ImageAttributes imageAttr = new ImageAttributes();
            // Only the stretched middle and side tiles get the tiling attributes; the corner tiles
            // pass null and draw as they are.
            imageAttr.SetWrapMode(WrapMode.TileFlipXY);
            _topLeft.DrawSelf(g, null);
            _topMiddle.DrawSelf(g, imageAttr);
            _topRight.DrawSelf(g, null);

            _centerLeft.DrawSelf(g, imageAttr);
            _centerRight.DrawSelf(g, imageAttr);

            _bottomLeft.DrawSelf(g, null);
            _bottomMiddle.DrawSelf(g, imageAttr);
            _bottomRight.DrawSelf(g, null);
            imageAttr.Dispose();

            // Buttons are drawn after the frame so that they sit on top of the top tiles.
            switch (SysButton)//绘制按钮
            {
                case ESysButton.Normal:
                    //画最小化按钮
                    DrawButton(g, MinState, MiniRect, "mini");
                    //画退出按钮
                    DrawButton(g, CloseState, CloseRect, "close");
                    //画最大化按钮
                    if (WindowState == FormWindowState.Maximized)
                        DrawButton(g, MaxState, MaxRect, "restore");
                    else
                        DrawButton(g, MaxState, MaxRect, "max");
                    break;
                case ESysButton.Close:
                    //画退出按钮
                    DrawButton(g, CloseState, CloseRect, "close");
                    break;
                case ESysButton.Close_Mini:
                    //画最小化按钮
                    DrawButton(g, MinState, MiniRect, "mini");
                    //画退出按钮
                    DrawButton(g, CloseState, CloseRect, "close");
                    break;
            }

            // The base paint runs last, so anything it or Paint handlers draw ends up above the
            // skin.
            base.OnPaint(e);
        }

        protected override void OnResize(EventArgs e)
        {
            // The base resize runs first so Width and Height already hold the new size when the
            // region is built. The rectangle is one pixel larger than the form in each direction,
            // and _radius gives both corner arc dimensions.
            base.OnResize(e);
            //设置窗体形状,实现异形窗体
            int hRgn = NativeMethods.CreateRoundRectRgn(0, 0, this.Width + 1, this.Height + 1, _radius, _radius);
            NativeMethods.SetWindowRgn(this.Handle, hRgn, true);
        }

        //加载默认皮肤中位置、背景图片
        private void InitDefaultSkin()
        {
            // Top row 30 high and bottom row 5 high. Side and corner columns are 1 wide, except
            // top-right, which is 3.
            _topRight.Height = _topMiddle.Height = _topLeft.Height = 30;  //高度
            _topLeft.Width = 1;
            _topRight.Width = 3;

            _bottomRight.Height = _bottomMiddle.Height = _bottomLeft.Height = 5;
            _bottomLeft.Width = 1;
            _bottomRight.Width = 1;

            _centerLeft.Width = 1;
            _centerRight.Width = 1;

            // Must follow the size assignments, because positions are derived from these widths
            // and heights.
            CalculatePartLocation();

            //组合图片
            _topLeft.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.TopLeft.bmp");
            _topMiddle.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.TopMiddle.bmp");
            _topRight.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.TopRight.bmp");
            _centerLeft.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.MiddleLeft.bmp");
            _centerMiddle.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.Middle.bmp");
            _centerRight.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.MiddleRight.bmp");
            _bottomLeft.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.BottomLeft.bmp");
            _bottomMiddle.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.BottomMiddle.bmp");
            _bottomRight.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.BottomRight.bmp");
        }

        //计算各部件的位置，大小
        private void CalculatePartLocation()
        {
            //组左上角
            _topLeft.X = 0;
            _topLeft.Y = 0;

            //组右上角
            _topRight.X = this.Width - _topRight.Width;
            _topRight.Y = 0;

            //　组顶端　坐标，大小
            _topMiddle.X = _topLeft.Width;
            _topMiddle.Y = 0;
            _topMiddle.Width = this.Width - _topLeft.Width - _topRight.Width;

            //组左边栏　
            _centerLeft.X = 0;
            _centerLeft.Y = _topLeft.Height;
            // Fills the height between the top and bottom rows: 300 - 30 - 5 = 265, starting at y
            // 30.
            _centerLeft.Height = this.Height - _topLeft.Height - _bottomLeft.Height;

            //组右边栏
            _centerRight.X = this.Width - _centerRight.Width;
            _centerRight.Y = _topRight.Height;
            _centerRight.Height = this.Height - _topLeft.Height - _bottomLeft.Height;

            //　组中间部分填充　坐标，大小
            _centerMiddle.X = _centerLeft.Width;
            _centerMiddle.Y = _topMiddle.Height;
            _centerMiddle.Width = this.Width - _centerLeft.Width - _centerRight.Width;
            // At 300 by 300 this gives a 298 by 265 area at (1, 30).
            _centerMiddle.Height = this.Height - _topMiddle.Height - _bottomMiddle.Height;

            //组左下角
            _bottomLeft.X = 0;
            // Bottom tiles hug the lower edge: y = 300 - 5 = 295.
            _bottomLeft.Y = this.Height - _bottomLeft.Height;

            //组右下角
            _bottomRight.X = this.Width - _bottomRight.Width;
            _bottomRight.Y = this.Height - _bottomRight.Height;

            //　组底部  坐标，大小
            _bottomMiddle.X = _bottomLeft.Width;
            _bottomMiddle.Y = this.Height - _bottomMiddle.Height;
            // Spans between the two 1-wide bottom corners: 300 - 1 - 1 = 298.
            _bottomMiddle.Width = this.Width - _bottomLeft.Width - _bottomRight.Width;
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // MyForm
            // 
            this.BackColor = Color.FromArgb(240,240,240);
            this.ClientSize = new System.Drawing.Size(300, 300);
            this.Name = "MyForm";
            this.Padding = new System.Windows.Forms.Padding(3, 30, 3, 5);
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

        public override void Refresh()
        {
            // Loads the same resource names as InitDefaultSkin, so a changed AppStyle swaps every
            // tile. Sizes and positions are left as they are.
            _topLeft.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.TopLeft.bmp");
            _topMiddle.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.TopMiddle.bmp");
            _topRight.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.TopRight.bmp");
            _centerLeft.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.MiddleLeft.bmp");
            _centerMiddle.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.Middle.bmp");
            _centerRight.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.MiddleRight.bmp");
            _bottomLeft.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.BottomLeft.bmp");
            _bottomMiddle.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.BottomMiddle.bmp");
            _bottomRight.BackgroundBitmap = (Bitmap)AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.BottomRight.bmp");

            _borderImage = AssemblyHelper.GetImage(ControlMess.AppStyle + ".FormFrame.fringe_bkg.png");

            // The base Refresh repaints the form, and OnPaint then draws the reloaded bitmaps.
            base.Refresh();
        }
    }
}
