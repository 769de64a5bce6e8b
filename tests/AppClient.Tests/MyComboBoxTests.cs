/*
 * Tests drive a MyComboBox subclass shown on a real form, reaching its protected arrow rectangle
 * and mouse handlers directly and its private drop-down by reflection, then check selection, text,
 * event counts and the order of key events. Each test builds its control through Shown and
 * disposes the form with using, so every control lives on a visible form with a handle. The key
 * test uses Keyboard to feed raw window messages to the inner text box, as the focused control
 * would get them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using WinCtls;
using Xunit;

namespace AppClient.Tests
{
    public class MyComboBoxTests
    {
        /// <summary>
        /// Subclass that lifts protected members of MyComboBox into public ones the tests can call.
        /// </summary>
        private class Combo : MyComboBox
        {
            public Rectangle Arrow { get { return DownButtonRect; } }

            public void Press(MouseButtons button = MouseButtons.Left)
            {
                // The press lands 5 pixels inside the arrow's top-left corner, so it always falls
                // within DownButtonRect.
                OnMouseDown(new MouseEventArgs(button, 1, Arrow.X + 5, Arrow.Y + 5, 0));
            }

            public void Release(Point p)
            {
                // Takes any point, so a test can release inside or outside the arrow.
                OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            }

            public ToolStripDropDown List
            {
                // The field is looked up on typeof(MyComboBox), not on this subclass, because
                // reflection does not return a base type's private fields from a derived type.
                get { return (ToolStripDropDown)typeof(MyComboBox).GetField("dropDown", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this); }
            }

            /// <summary>
            /// Relies on the text box being the first child control.
            /// </summary>
            public MyBaseTextBox Box { get { return (MyBaseTextBox)Controls[0]; } }
        }

        private static Combo Shown(Form form, string[] items)
        {
            Combo combo = new Combo();
            // Items are set before the control is added and shown, so it is created with them.
            combo.Items = items;
            form.Controls.Add(combo);
            form.Show();
            return combo;
        }

        [Fact]
        public void PickingFromTheListSelectsAndRaisesSelectIdChangedOnce()
        {
            using (Form form = new Form())
            {
                Combo combo = Shown(form, new[] { "Red", "Green", "Blue" });
                // The index is set before the handler is attached, so this setup change is not
                // counted.
                combo.SelectedIndex = 1;
                int changes = 0;
                combo.SelectIdChanged += delegate { changes++; };

                Assert.True(combo.Box.Right <= combo.Arrow.Left);
                combo.Press();
                Assert.True(combo.List.Visible);
                Assert.Equal(new[] { "Red", "Green", "Blue" }, Texts(combo.List));
                Assert.True(combo.List.Items[1].Selected);
                // Expected list position: one pixel right of the combo's left edge and just below
                // its bottom, in screen coordinates.
                Point under = combo.PointToScreen(new Point(1, combo.Height));
                Assert.Equal(under, combo.List.Location);

                combo.List.Items[2].PerformClick();
                Assert.Equal("Blue", combo.Text);
                Assert.Equal(2, combo.SelectedIndex);
                Assert.Equal(1, changes);

                // Picking the item that is already selected must not raise SelectIdChanged again,
                // so the count stays at 1.
                combo.Press();
                combo.List.Items[2].PerformClick();
                Assert.Equal(1, changes);
                combo.List.Close();
            }
        }

        [Fact]
        public void TextAndSelectedIndexAcceptOnlyItems()
        {
            using (Form form = new Form())
            {
                Combo combo = Shown(form, new[] { "Red", "Green", "Blue" });
                combo.Text = "Blue";
                Assert.Equal(2, combo.SelectedIndex);
                // Matching is case-sensitive: "blue" is not an item, so the index becomes -1 and
                // the text is cleared.
                combo.Text = "blue";
                Assert.Equal(-1, combo.SelectedIndex);
                Assert.Equal("", combo.Text);
                combo.SelectedIndex = 0;
                Assert.Equal("Red", combo.Text);
                combo.SelectedIndex = -1;
                Assert.Equal("", combo.Text);

                combo.DropDownStyle = ComboBoxStyle.DropDownList;
                Assert.True(combo.Box.ReadOnly);
                combo.DropDownStyle = ComboBoxStyle.DropDown;
                Assert.False(combo.Box.ReadOnly);

                // With no items, neither setter finds a match: "Red" gives index -1 and index 0
                // gives empty text.
                combo.Items = null;
                combo.Text = "Red";
                Assert.Equal(-1, combo.SelectedIndex);
                combo.SelectedIndex = 0;
                Assert.Equal("", combo.Text);
            }
        }

        [Fact]
        public void ArrowReleaseRaisesIconClickAndWithoutItemsNothingOpens()
        {
            using (Form form = new Form())
            {
                Combo combo = Shown(form, null);
                int clicks = 0;
                combo.IconClick += delegate { clicks++; };
                combo.Press();
                // With no items, a press on the arrow leaves the list closed.
                Assert.False(combo.List.Visible);
                // Only a release inside the arrow counts as an IconClick; the release at (2,2)
                // lies outside it and adds none.
                combo.Release(new Point(combo.Arrow.X + 5, combo.Arrow.Y + 5));
                Assert.Equal(1, clicks);
                combo.Release(new Point(2, 2));
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void KeysTypedInTheBoxReachTheComboBox()
        {
            using (Form form = new Form())
            {
                Combo combo = Shown(form, new[] { "Red" });
                List<string> seen = new List<string>();
                combo.KeyDown += delegate { seen.Add("down"); };
                combo.KeyPress += delegate { seen.Add("press"); };
                combo.KeyUp += delegate { seen.Add("up"); };
                combo.TextChanged += delegate { seen.Add("text"); };
                combo.MyTextChanged += delegate { seen.Add("mytext"); };

                // The key messages that the window system sends to the focused box for an "a".
                combo.Box.Focus();
                // Down, char, then up, as the window system sends them; the text events are
                // expected between press and up.
                Keyboard.Send(combo.Box, Keyboard.WM_KEYDOWN, (int)Keys.A);
                Keyboard.Send(combo.Box, Keyboard.WM_CHAR, 'a');
                Keyboard.Send(combo.Box, Keyboard.WM_KEYUP, (int)Keys.A);
                Assert.Equal("a", combo.Text);
                Assert.Equal(new[] { "down", "press", "text", "mytext", "up" }, seen);
            }
        }

        /// <summary>
        /// Collects the item captions in order, so they can be compared with an array.
        /// </summary>
        private static string[] Texts(ToolStripDropDown list)
        {
            string[] texts = new string[list.Items.Count];
            for (int i = 0; i < texts.Length; i++)
                texts[i] = list.Items[i].Text;
            return texts;
        }
    }
}
