/*
 * A context menu drawn in the application's colours: hovered items on ItemHover, pressed items on
 * ItemPressed, separators in ItemSplitter, the border in ItemBorder and the image column in
 * TitleColor. RadiusStyle rounds the menu's corners and ItemRadiusStyle those of the item
 * highlight; RoundStyle.None keeps them square.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace WinCtls
{
    public class MyContextMenuStrip : ContextMenuStrip
    {
        private const int CornerRadius = 4;

        public MyContextMenuStrip()
        {
            Renderer = new MenuRenderer(this);
        }

        public RoundStyle RadiusStyle { get; set; } = RoundStyle.All;
        public RoundStyle ItemRadiusStyle { get; set; } = RoundStyle.All;
        public bool ItemAnamorphosis { get; set; } = true;
        public Color ItemHover { get; set; } = SystemColors.Highlight;
        public Color ItemPressed { get; set; } = SystemColors.Highlight;
        public Color TitleColor { get; set; } = SystemColors.Control;
        public Color ItemSplitter { get; set; } = SystemColors.ControlDark;
        public Color ItemBorder { get; set; } = SystemColors.ControlDark;

        private static int Radius(RoundStyle style)
        {
            return style == RoundStyle.All ? CornerRadius : 0;
        }

        private class MenuRenderer : ToolStripProfessionalRenderer
        {
            private readonly MyContextMenuStrip _menu;

            public MenuRenderer(MyContextMenuStrip menu)
            {
                _menu = menu;
            }

            protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
            {
                if (!e.Item.Enabled || !(e.Item.Pressed || e.Item.Selected))
                    return;
                Color color = e.Item.Pressed ? _menu.ItemPressed : _menu.ItemHover;
                Rectangle rect = new Rectangle(2, 0, e.Item.Width - 4, e.Item.Height - 1);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath path = DrawHelper.RoundPath(rect, Radius(_menu.ItemRadiusStyle)))
                using (SolidBrush brush = new SolidBrush(color))
                {
                    e.Graphics.FillPath(brush, path);
                }
            }

            protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
            {
                int y = e.Item.Height / 2;
                using (Pen pen = new Pen(_menu.ItemSplitter))
                {
                    e.Graphics.DrawLine(pen, 2, y, e.Item.Width - 3, y);
                }
            }

            protected override void OnRenderImageMargin(ToolStripRenderEventArgs e)
            {
                using (SolidBrush brush = new SolidBrush(_menu.TitleColor))
                {
                    e.Graphics.FillRectangle(brush, e.AffectedBounds);
                }
            }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                Rectangle rect = new Rectangle(0, 0, e.ToolStrip.Width - 1, e.ToolStrip.Height - 1);
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                using (GraphicsPath path = DrawHelper.RoundPath(rect, Radius(_menu.RadiusStyle)))
                using (Pen pen = new Pen(_menu.ItemBorder))
                {
                    e.Graphics.DrawPath(pen, path);
                }
            }
        }
    }
}
