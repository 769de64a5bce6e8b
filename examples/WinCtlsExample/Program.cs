/*
 * Builds a 640 by 420 MyForm and fills it with three controls. At the top is a MyComboBox listing
 * three colour names, with the first one selected. Below it, one under the other, are MyEqualizer
 * and EqualizerList. The form then runs as the application's main window.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WinCtls;

namespace WinCtlsExample
{
    /// <summary>
    /// A skinned window holding a combo box and the two equalizer graphs.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            MyForm form = new MyForm();
            form.Size = new Size(640, 420);

            MyComboBox combo = new MyComboBox();
            combo.Location = new Point(20, 45);
            combo.Items = new[] { "Red", "Green", "Blue" };
            combo.SelectedIndex = 0;

            MyEqualizer equalizer = new MyEqualizer();
            equalizer.Location = new Point(20, 80);
            equalizer.Text = "MyEqualizer";

            EqualizerList equalizerList = new EqualizerList();
            equalizerList.Location = new Point(20, 245);
            equalizerList.Text = "EqualizerList";

            form.Controls.Add(combo);
            form.Controls.Add(equalizer);
            form.Controls.Add(equalizerList);
            // Run blocks until the form is closed.
            Application.Run(form);
        }
    }
}
