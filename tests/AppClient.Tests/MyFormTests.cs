/*
 * Tests drive a MyForm subclass that exposes its protected caption-button rectangles and calls its
 * mouse handlers directly, aiming at the centre of a rectangle. They check the frame padding and
 * button layout, minimise, maximise, restore and close through clicks, and the per-button hover
 * and pressed states, including how SysButton hides buttons. The style test checks that a changed
 * ControlMess.AppStyle reaches the frame only after Refresh. Because AppStyle is global, that test
 * restores it in finally so other tests keep the old style.
 */
using System.Drawing;
using System.Windows.Forms;
using WinCtls;
using Xunit;

namespace AppClient.Tests
{
    public class MyFormTests
    {
        /// <summary>
        /// A MyForm whose mouse events the test sends, as the window system would.
        /// </summary>
        private class SkinnedForm : MyForm
        {
            public Rectangle Mini { get { return MiniRect; } }
            public Rectangle Max { get { return MaxRect; } }
            public Rectangle CloseButton { get { return CloseRect; } }

            public void Mouse(string what, Rectangle rect, MouseButtons button = MouseButtons.Left)
            {
                // Aims at the centre, for example Elsewhere (100,150,2,2) gives (101,151).
                Point p = new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                MouseEventArgs e = new MouseEventArgs(button, 1, p.X, p.Y, 0);
                // A move carries MouseButtons.None and zero clicks, like a plain pointer move;
                // down and up share e, so they use the chosen button.
                if (what == "move") OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, p.X, p.Y, 0));
                if (what == "down") OnMouseDown(e);
                if (what == "up") OnMouseUp(e);
            }

            /// <summary>
            /// Sends move, down and up in the order a real left click produces.
            /// </summary>
            public void ClickOn(Rectangle rect)
            {
                Mouse("move", rect);
                Mouse("down", rect);
                Mouse("up", rect);
            }
        }

        /// <summary>
        /// A 2x2 spot whose centre (101,151) lies well below the caption buttons, which start at y
        /// -1 and are 20 high.
        /// </summary>
        private static readonly Rectangle Elsewhere = new Rectangle(100, 150, 2, 2);

        [Fact]
        public void CaptionButtonsMinimiseMaximiseRestoreAndClose()
        {
            // Not shown: Mono then reports the window state that the form asked for, not the one
            // that the window manager (none under Xvfb) gave it.
            using (SkinnedForm form = new SkinnedForm())
            {
                form.Size = new Size(420, 320);
                Assert.Equal(new Padding(3, 30, 3, 5), form.Padding);
                // At width 420 the close button spans x 381 to 420 and y -1 to 18.
                Assert.Equal(new Rectangle(420 - 39, -1, 39, 20), form.CloseButton);

                form.ClickOn(form.Mini);
                Assert.Equal(FormWindowState.Minimized, form.WindowState);
                // Restores the state directly, so the maximise check starts from Normal.
                form.WindowState = FormWindowState.Normal;

                form.ClickOn(form.Max);
                Assert.Equal(FormWindowState.Maximized, form.WindowState);
                // A second click on the same button restores the form.
                form.ClickOn(form.Max);
                Assert.Equal(FormWindowState.Normal, form.WindowState);

                bool closed = false;
                form.FormClosed += delegate { closed = true; };
                form.ClickOn(form.CloseButton);
                Assert.True(closed);
            }
        }

        [Fact]
        public void ButtonStatesFollowThePointerAndThePress()
        {
            using (SkinnedForm form = new SkinnedForm())
            {
                form.Show();
                form.Mouse("move", form.CloseButton);
                Assert.Equal(EMouseState.Move, form.CloseState);
                Assert.Equal(EMouseState.Normal, form.MinState);

                form.Mouse("down", form.CloseButton);
                Assert.Equal(EMouseState.Down, form.CloseState);
                form.Mouse("move", Elsewhere);
                // Leaving the button while pressed drops it back to Normal, not Down.
                Assert.Equal(EMouseState.Normal, form.CloseState);
                // Released away from the button it was pressed on: nothing happens.
                form.Mouse("up", Elsewhere);
                // The form is still visible, so the release away from the button did not close it.
                Assert.True(form.Visible);

                // Pressed elsewhere and carried onto a button: hover only, and no action.
                form.Mouse("down", Elsewhere);
                form.Mouse("move", form.Max);
                Assert.Equal(EMouseState.Move, form.MaxState);
                form.Mouse("up", form.Max);
                // Moving a press from elsewhere onto Max gives hover only, so the state stays
                // Normal.
                Assert.Equal(FormWindowState.Normal, form.WindowState);

                // A right press is no click.
                form.Mouse("down", form.Mini, MouseButtons.Right);
                form.Mouse("up", form.Mini, MouseButtons.Right);
                Assert.Equal(FormWindowState.Normal, form.WindowState);

                // With the close button alone, the other two do not exist.
                form.SysButton = ESysButton.Close;
                form.Mouse("move", form.Mini);
                Assert.Equal(EMouseState.Normal, form.MinState);
                form.ClickOn(form.Max);
                Assert.Equal(FormWindowState.Normal, form.WindowState);

                // Close_Mini brings minimise back, but Max still shows no hover.
                form.SysButton = ESysButton.Close_Mini;
                form.Mouse("move", form.Mini);
                Assert.Equal(EMouseState.Move, form.MinState);
                form.Mouse("move", form.Max);
                Assert.Equal(EMouseState.Normal, form.MaxState);
            }
        }

        [Fact]
        public void RefreshDrawsTheFrameOfTheCurrentStyle()
        {
            // Saves the global style, so finally can put it back.
            string style = ControlMess.AppStyle;
            try
            {
                using (SkinnedForm form = new SkinnedForm())
                {
                    form.Show();
                    Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), FramePixel(form));

                    ControlMess.AppStyle = "AppClient.Tests.RedSkin";
                    // Changing the style alone does not repaint, so the old frame colour stays
                    // until Refresh.
                    Assert.Equal(Color.FromArgb(64, 64, 64).ToArgb(), FramePixel(form));
                    form.Refresh();
                    // After Refresh the frame uses the frame colour of the style named above.
                    Assert.Equal(Color.FromArgb(192, 0, 0).ToArgb(), FramePixel(form));
                }
            }
            finally
            {
                ControlMess.AppStyle = style;
            }
        }

        /// <summary>
        /// The colour of the top frame tile, left of the caption buttons, as the form paints it.
        /// </summary>
        private static int FramePixel(Form form)
        {
            using (Bitmap bitmap = new Bitmap(form.Width, form.Height))
            {
                form.DrawToBitmap(bitmap, new Rectangle(0, 0, form.Width, form.Height));
                // Point (20,10) lies in the top frame, left of the caption buttons.
                return bitmap.GetPixel(20, 10).ToArgb();
            }
        }
    }
}
