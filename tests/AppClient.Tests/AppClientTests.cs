/*
 * Drives the program's two dialogs, FrmReText and FrmMessBox, as real shown forms and checks what
 * they save or answer. Before any form is built, each test instance points CCommon at a new
 * settings file in the temp folder, sets the language to CN, and loads the settings and the text
 * table; Dispose deletes that file. The renaming test starts the dialog three times against the
 * same file to show which buttons write to it. The message box tests check the button layout,
 * labels, translation and icon choice for each language.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevOpt;
using Xunit;

namespace AppClient.Tests
{
    /// <summary>
    /// The program's two jobs, with the settings in a file of the test's own and the shipped text table.
    /// </summary>
    public class AppClientTests : IDisposable
    {
        /// <summary>
        /// A new random name for each test instance, so runs never read a settings file left by
        /// another test.
        /// </summary>
        private readonly string _settings = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

        public AppClientTests()
        {
            // The path is set before LoadSystemSet, so the settings are read from this test's
            // file.
            CCommon.SystemSetFile = _settings;
            CSysMess.SysLang = "CN";
            CCommon.LoadSystemSet();
            // Fills CSysMess.TextDt, the table that the translation test later adds rows to.
            CCommon.LoadTextDt();
        }

        public void Dispose()
        {
            // File.Delete does not throw when the file was never written, which is the case in the
            // message box tests.
            File.Delete(_settings);
        }

        private static Control Find(Control parent, string name)
        {
            // Searches all nested controls; indexing [0] throws when no control has the name, so a
            // wrong name fails the test at this lookup.
            return parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// A start of the program up to its dialog: the settings are read, then FrmReText opens.
        /// </summary>
        private static FrmReText Start()
        {
            // Reloads the settings first, so a later Start sees what an earlier dialog saved, as a
            // fresh start of the program would.
            CCommon.LoadSystemSet();
            FrmReText form = new FrmReText();
            // Show rather than ShowDialog, so the test keeps control and can click buttons itself;
            // PerformClick only acts on a button that can be selected, which needs its form shown.
            form.Show();
            return form;
        }

        [Fact]
        public void RenamingTheProgramIsKeptAcrossStarts()
        {
            using (FrmReText form = Start())
            {
                // With a new settings file the name shown is AppClient.
                Assert.Equal("AppClient", Find(form, "txt").Text);
                Find(form, "txt").Text = "Mixer";
                Find(form, "txt_pw").Text = "wrong";
                ((Button)Find(form, "btn_Ok")).PerformClick();
                // A wrong password keeps the dialog open and saves nothing, so the settings file
                // still does not exist.
                Assert.True(form.Visible);
                Assert.False(File.Exists(_settings));

                Find(form, "txt_pw").Text = "ADMIN_PASSWORD";
                ((Button)Find(form, "btn_Ok")).PerformClick();
                // Either closing state is accepted, so the test does not depend on whether the
                // dialog disposes itself or only hides.
                Assert.True(form.IsDisposed || !form.Visible);
            }

            using (FrmReText form = Start())
            {
                // The new name survived the reload in Start, so the correct password saved it to
                // the file.
                Assert.Equal("Mixer", Find(form, "txt").Text);
                Find(form, "txt").Text = "Other";
                ((Button)Find(form, "btn_Exit")).PerformClick();
                // Exit drops the edit and answers Cancel; the third start confirms this by still
                // reading Mixer.
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
            }
            using (FrmReText form = Start())
            {
                Assert.Equal("Mixer", Find(form, "txt").Text);
            }
        }

        private static FrmMessBox Box(string text, string title, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.None)
        {
            // Built and shown without a modal loop, so the test can read its layout and click its
            // buttons; the icon defaults to None.
            FrmMessBox box = new FrmMessBox(text, title, buttons, icon);
            box.Show();
            return box;
        }

        [Fact]
        public void MessageBoxAnswersWithItsButtonsAndEscape()
        {
            using (FrmMessBox box = Box("Save?", "Tips", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
            {
                // The caption is AppClient, not the title that was passed in, because the title
                // has no row in the text table; the translation test shows the same fallback.
                Assert.Equal("AppClient", box.Text);
                Assert.Equal("Save?", Find(box, "txt_Message").Text);
                // A Question icon gives the picture box an image.
                Assert.NotNull(((PictureBox)Find(box, "pbImage")).Image);
                ((Button)Find(box, "btnYes")).PerformClick();
                Assert.Equal(DialogResult.Yes, box.DialogResult);
            }
            using (FrmMessBox box = Box("Save?", "Tips", MessageBoxButtons.YesNoCancel))
            {
                ((Button)Find(box, "btnCancel")).PerformClick();
                Assert.Equal(DialogResult.Cancel, box.DialogResult);
            }
            using (FrmMessBox box = Box("Save?", "Tips", MessageBoxButtons.YesNo))
            {
                ((Button)Find(box, "btnNo")).PerformClick();
                Assert.Equal(DialogResult.No, box.DialogResult);
            }
            using (FrmMessBox box = Box("Save?", "Tips", MessageBoxButtons.YesNoCancel))
            {
                // Escape goes to the focused button; the box previews it and answers No.
                Control focused = Find(box, "btnYes");
                focused.Focus();
                Keyboard.Send(focused, Keyboard.WM_KEYDOWN, (int)Keys.Escape);
                // Escape answers No, not Cancel, even though a Cancel button is shown.
                Assert.Equal(DialogResult.No, box.DialogResult);
            }
        }

        [Fact]
        public void MessageBoxShowsTheButtonSetInTheLanguage()
        {
            using (FrmMessBox box = Box("a", "b", MessageBoxButtons.OK))
            {
                Assert.True(Find(box, "btnYes").Visible);
                Assert.False(Find(box, "btnNo").Visible);
                Assert.False(Find(box, "btnCancel").Visible);
                // With one button, btnYes serves as OK and is centred: (394 - 75) / 2 = 159.
                Assert.Equal((394 - 75) / 2, Find(box, "btnYes").Left);
                Assert.Equal("确定", Find(box, "btnYes").Text);
            }
            using (FrmMessBox box = Box("a", "b", MessageBoxButtons.YesNoCancel))
            {
                // Three buttons are 90 pixels apart, and the middle one sits at 159, the same
                // place as a single button.
                Assert.Equal(new[] { 69, 159, 249 }, new[] { Find(box, "btnYes").Left, Find(box, "btnNo").Left, Find(box, "btnCancel").Left });
                Assert.Equal(new[] { "是", "否", "取消" }, new[] { Find(box, "btnYes").Text, Find(box, "btnNo").Text, Find(box, "btnCancel").Text });
            }
            // SysLang is static, but the constructor sets it back to CN, so this change does not
            // carry into the next test.
            CSysMess.SysLang = "EN";
            using (FrmMessBox box = Box("a", "b", MessageBoxButtons.RetryCancel))
            {
                Assert.True(Find(box, "btnNo").Visible);
                Assert.False(Find(box, "btnCancel").Visible);
                // A two-button set uses btnYes and btnNo whatever the set is; they are centred as
                // a pair at 159 - 45 and 159 + 45.
                Assert.Equal(new[] { 114, 204 }, new[] { Find(box, "btnYes").Left, Find(box, "btnNo").Left });
                Assert.Equal(new[] { "Yes", "No" }, new[] { Find(box, "btnYes").Text, Find(box, "btnNo").Text });
            }
            // A key with no row in the table comes back unchanged.
            Assert.Equal("C9999", AppCommon.GetText("C9999"));
        }

        [Fact]
        public void MessageBoxTranslatesTitleAndTextAndPicksTheIcon()
        {
            // A row is used only when it names FrmMessBox and the current language; its last two
            // values map the given text to what is shown.
            CSysMess.TextDt.Rows.Add("FrmMessBox", "MessageBox", 2, "CN", "Saved", "已保存");
            CSysMess.TextDt.Rows.Add("FrmMessBox", "MessageBox", 2, "CN", "It's done", "完成");
            CSysMess.TextDt.Rows.Add("FrmMessBox", "MessageBox", 2, "EN", "Title", "English title");
            using (FrmMessBox box = Box("It's done", "Saved", MessageBoxButtons.OK, MessageBoxIcon.Asterisk))
            {
                // Both the title and the message are replaced from the CN rows.
                Assert.Equal("已保存", box.Text);
                Assert.Equal("完成", Find(box, "txt_Message").Text);
                Assert.NotNull(((PictureBox)Find(box, "pbImage")).Image);
            }
            // Rows of another language or another form are not used.
            using (FrmMessBox box = Box("Title", "Title", MessageBoxButtons.OK, MessageBoxIcon.Error))
            {
                Assert.Equal("AppClient", box.Text);
                Assert.Equal("Title", Find(box, "txt_Message").Text);
                // An Error icon leaves the picture box empty, while Asterisk, Question and
                // Exclamation each give it an image.
                Assert.Null(((PictureBox)Find(box, "pbImage")).Image);
            }
            using (FrmMessBox box = Box("x", "y", MessageBoxButtons.OK, MessageBoxIcon.Exclamation))
            {
                Assert.NotNull(((PictureBox)Find(box, "pbImage")).Image);
            }
        }
    }
}
