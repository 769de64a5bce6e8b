/*
 * Hosts MyEqualizer or EqualizerList on a 700 by 250 form and drives it by calling its protected
 * mouse handlers through reflection, while recording the order in which its six notification
 * events fire. Most tests run against both controls through Graphs and use dynamic to reach the
 * members the two share by name. Helpers turn marker centres back into frequency and gain using
 * the graph's own axis fields. Other helpers read the private response arrays after forcing a
 * paint into a bitmap. The checks cover dragging band and filter markers, limits and locks, the
 * right-button menu, label text round trips, and the drawn magnitude and phase curves compared
 * with known filter responses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WinCtls;
using Xunit;

namespace AppClient.Tests
{
    /// <summary>
    /// Both graphs, each shown on a form with its defaults and driven by the mouse events that the
    /// window system would send.
    /// </summary>
    public class EqualizerTests : IDisposable
    {
        /// <summary>
        /// One form per test instance; disposing it also disposes the graph added to it.
        /// </summary>
        private readonly Form _form = new Form();
        private readonly List<string> _events = new List<string>();

        public EqualizerTests()
        {
            _form.Size = new Size(700, 250);
        }

        public void Dispose()
        {
            _form.Dispose();
        }

        /// <summary>
        /// Each row gives one control type to the Theory tests.
        /// </summary>
        public static IEnumerable<object[]> Graphs()
        {
            yield return new object[] { typeof(MyEqualizer) };
            yield return new object[] { typeof(EqualizerList) };
        }

        private dynamic Show(Type type)
        {
            // Built with its defaults and shown before any test reads marker rectangles.
            dynamic graph = Activator.CreateInstance(type);
            _form.Controls.Add((Control)graph);
            _form.Show();
            foreach (string name in new[] { "PeqMoved", "HlpMoved", "EqPressed", "HLpPressed", "EqMouseUp", "HlpMouseUp" })
            {
                string seen = name;
                // Attached by name through reflection, because the two types declare the events
                // separately. Each handler adds its own name to _events, which records the order
                // of notifications.
                type.GetEvent(name).AddEventHandler(graph, new EventHandler(delegate { _events.Add(seen); }));
            }
            return graph;
        }

        private static void Mouse(object graph, string method, MouseButtons button, PointF p)
        {
            // The handlers are protected, hence the NonPublic lookup; positions are rounded to
            // whole pixels before the call.
            graph.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(graph, new object[] { new MouseEventArgs(button, 1, (int)Math.Round(p.X), (int)Math.Round(p.Y), 0) });
        }

        private static void Drag(object graph, PointF from, float dx, float dy, MouseButtons button = MouseButtons.Left)
        {
            PointF to = new PointF(from.X + dx, from.Y + dy);
            // A drag is one down, one move and one up, all with the same button, and the move and
            // up share the end point.
            Mouse(graph, "OnMouseDown", button, from);
            Mouse(graph, "OnMouseMove", button, to);
            Mouse(graph, "OnMouseUp", button, to);
        }

        private static PointF Centre(IItem item)
        {
            return new PointF(item.Rectangle.X + item.Rectangle.Width / 2, item.Rectangle.Y + item.Rectangle.Height / 2);
        }

        /// <summary>
        /// Band i of the curve that the markers edit: PeqList[0] in MyEqualizer, MainPeqList in EqualizerList.
        /// </summary>
        private static dynamic Band(dynamic graph, int i)
        {
            MyEqualizer eq = graph as MyEqualizer;
            // as gives null for an EqualizerList, which selects the MainPeqList branch.
            return eq != null ? (dynamic)eq.PeqList[0][i] : ((EqualizerList)graph).MainPeqList[i];
        }

        /// <summary>
        /// The frequency and gain that a marker centre stands for on the graph's axes.
        /// </summary>
        private static float HzAt(dynamic graph, float x)
        {
            // Inverts the x axis, with OffsetX pixels per decade and TableLeft at 10 Hz. So x =
            // TableLeft gives 10^1 = 10 Hz, and x = TableLeft + OffsetX gives 100 Hz.
            return (float)Math.Pow(10, (x - graph.TableLeft) / graph.OffsetX + 1);
        }

        private static float GainAt(dynamic graph, float y)
        {
            // Linear in y: TableTop maps to MaxTickGain and TableTop + TableHeight maps to
            // MinTickGain, so halfway down is their midpoint.
            return graph.MaxTickGain - (y - graph.TableTop) / graph.TableHeight * (graph.MaxTickGain - graph.MinTickGain);
        }

        private static float[] Curve(Control graph, string field = "_yOutList")
        {
            using (Bitmap bitmap = new Bitmap(graph.Width, graph.Height))
            {
                // Drawing into the bitmap runs the control's paint; the private array is read only
                // after it, and the bitmap itself is discarded.
                graph.DrawToBitmap(bitmap, new Rectangle(0, 0, graph.Width, graph.Height));
            }
            return (float[])graph.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);
        }

        /// <summary>
        /// The curve value at the column nearest hz; columns are spaced evenly in log frequency.
        /// </summary>
        private static float At(float[] curve, double minHz, double maxHz, double hz)
        {
            // For example, with minHz 10, maxHz 22000 and hz 1000, ln(100) / ln(2200) ≈ 0.6, so
            // the index is about 0.6 × (Length - 1).
            int i = (int)Math.Round((curve.Length - 1) * Math.Log(hz / minHz) / Math.Log(maxHz / minHz));
            return curve[i];
        }

        private static double MaxHz(Control graph)
        {
            // The top of each control's frequency axis, used with the 10 Hz bottom to map curve
            // columns to frequencies.
            return graph is MyEqualizer ? 22000 : 24700;
        }

        [Theory]
        [MemberData(nameof(Graphs))]
        public void DraggingABandMarkerWritesItsFrequencyAndGain(Type type)
        {
            dynamic graph = Show(type);
            EqItem band = graph.EqItems[10];
            PointF from = Centre(band);
            Drag(graph, from, 30, -20);

            // The pressed marker becomes the current band.
            Assert.Equal(10, graph.CurrEqIndex);
            PointF to = Centre(band);
            // The marker moves by exactly the drag. Its stored Fc matches the axis within 1 %, and
            // its gain matches within one decimal.
            Assert.Equal(from.X + 30, to.X, 1);
            Assert.Equal(from.Y - 20, to.Y, 1);
            Assert.Equal(HzAt(graph, to.X), (float)Band(graph, 10).Fc, HzAt(graph, to.X) * 0.01);
            Assert.Equal(GainAt(graph, to.Y), (float)Band(graph, 10).Gain, 1);
            // A band drag raises EqPressed on down, PeqMoved on move and EqMouseUp on up, each
            // once and in that order.
            Assert.Equal(new[] { "EqPressed", "PeqMoved", "EqMouseUp" }, _events);

            // Dragging past the gain limit stops at MaxGain.
            Drag(graph, to, 0, -200);
            // The gain limit here is 15.
            Assert.Equal(15f, (float)Band(graph, 10).Gain, 1);
        }

        [Theory]
        [MemberData(nameof(Graphs))]
        public void DraggingAFilterMarkerWritesItsFrequency(Type type)
        {
            dynamic graph = Show(type);
            HlpItem high = graph.HlpItems[0];
            Drag(graph, Centre(high), 40, 0);

            float hz = HzAt(graph, Centre(high).X);
            // The marker starts at 20 Hz (see the MyEqualizer filter test); 40 pixels to the right
            // puts it between 30 and 40 Hz, with Fc within 3 %.
            Assert.InRange(hz, 30f, 40f);
            Assert.Equal(hz, (float)graph.HLpList[0][0].Fc, hz * 0.03);
            // A filter drag raises its own three events, not the band ones.
            Assert.Equal(new[] { "HLpPressed", "HlpMoved", "HlpMouseUp" }, _events);

            // The high-pass end cannot pass its low-pass partner.
            HlpItem low = graph.HlpItems[1];
            Drag(graph, Centre(high), 2000, 0);
            // A 2000-pixel drag stops at the low-pass marker, leaving the two markers at the same
            // x.
            Assert.Equal(low.Rectangle.X, high.Rectangle.X);
        }

        [Theory]
        [MemberData(nameof(Graphs))]
        public void TheCurrentBandStillDragsAfterALayout(Type type)
        {
            dynamic graph = Show(type);
            // A zero-length drag makes band 10 current before the resize.
            Drag(graph, Centre(graph.EqItems[10]), 0, 0);
            // Changing the width lays the markers out again, and the current band must still
            // follow the next drag.
            graph.Width += 40;
            EqItem band = graph.EqItems[10];
            PointF from = Centre(band);
            Drag(graph, from, 0, -20);
            Assert.Equal(from.Y - 20, Centre(band).Y, 1);
            Assert.Equal(GainAt(graph, Centre(band).Y), (float)Band(graph, 10).Gain, 1);

            // With fewer bands than the current index, the first band becomes current.
            graph.PeqCount = 5;
            // The paint comes before the check, and it is after the paint that the index is read.
            Curve(graph);
            Assert.Equal(0, graph.CurrEqIndex);
        }

        [Fact]
        public void MyEqualizerDragsTheFilterMarkerPressed()
        {
            MyEqualizer graph = Show(typeof(MyEqualizer));
            graph.HLpCount = 2;
            graph.SetHlpFc(1, "H", 100f);
            // With two filter pairs there are two markers per pair, so index 2 is the second
            // pair's high-pass, which SetHlpFc placed at 100 Hz.
            HlpItem first = graph.HlpItems[0], second = graph.HlpItems[2];
            Drag(graph, Centre(first), 0, 0);
            PointF from = Centre(second);
            Drag(graph, from, 40, 0);
            Assert.Equal(from.X + 40, Centre(second).X, 1);
            // Pressing the first marker earlier does not make the next drag move it: the first
            // pair stays at 20 Hz, while the second rises past 150 Hz.
            Assert.Equal(20, graph.HLpList[0][0].Fc);
            Assert.True(graph.HLpList[1][0].Fc > 150);
        }

        [Fact]
        public void MyEqualizerKeepsItsCurveAcrossCurveCountAndShowNum()
        {
            MyEqualizer graph = Show(typeof(MyEqualizer));
            graph.SetEq(0, (byte)0, 1000f, 6f, 1f, (byte)0);
            graph.CurveCount = 3;
            // Raising CurveCount keeps the bands of the first curve, and the paint that follows
            // must not fail.
            Assert.Equal(6f, graph.PeqList[0][0].Gain);
            Curve(graph);

            // A band count above 31 is kept for the next layout; ShowNum stays within the bands there are.
            graph.PeqCount = 40;
            graph.ShowNum = 35;
            Assert.Equal(31, graph.ShowNum);
            Curve(graph);
        }

        [Fact]
        public void EqualizerListDrawsExtraCurvesBeyondItsFilterPairs()
        {
            EqualizerList graph = Show(typeof(EqualizerList));
            graph.CurveCount = 3;
            for (int i = 1; i < 3; i++)
            {
                // Curves 1 and 2 start as copies of the main bands, and then curve 2 gets a 6 dB
                // band at 1000 Hz.
                graph.PeqList[i] = (EqualizerList.Peq[])graph.MainPeqList.Clone();
                graph.ColorList[i] = Color.Blue;
            }
            graph.SetOtherEq(2, 0, 0, 1000f, 6f, 1f, 0);
            float[] curve = Curve(graph);
            // The paint computes a curve beyond the filter pairs, and _yOutList reads +6 dB at
            // 1000 Hz.
            Assert.Equal(6f, At(curve, 10, MaxHz(graph), 1000), 1);
        }

        [Fact]
        public void EqualizerListDrawsItsCurvesWhenAPairHasNoColour()
        {
            EqualizerList graph = Show(typeof(EqualizerList));
            graph.HLpCount = 2;
            graph.ColorList[0] = Color.Blue;
            graph.ColorList[1] = Color.Blue;
            Func<Color> shade = delegate
            {
                using (Bitmap bitmap = new Bitmap(graph.Width, graph.Height))
                {
                    graph.DrawToBitmap(bitmap, new Rectangle(0, 0, graph.Width, graph.Height));
                    // Samples one fixed pixel inside the table area.
                    return bitmap.GetPixel((int)(graph.TableLeft + graph.TableWidth / 2) + 3, (int)(graph.TableTop + graph.TableHeight * 0.8f));
                }
            };
            Color drawn = shade();
            graph.ColorList.Remove(0);
            // Removing pair 0's colour leaves that pixel the same, so the curves are still drawn.
            Assert.Equal(drawn, shade());
        }

        [Theory]
        [MemberData(nameof(Graphs))]
        public void TheLockMenuLocksGainOrFrequency(Type type)
        {
            dynamic graph = Show(type);
            EqItem band = graph.EqItems[0];
            // CtextMenu is a private field, read through reflection.
            ContextMenuStrip menu = (ContextMenuStrip)type.GetField("CtextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);

            Drag(graph, Centre(band), 0, 0, MouseButtons.Right);
            // A right click on a marker opens the lock menu.
            Assert.True(menu.Visible);
            menu.Items["LockGain"].PerformClick();
            Assert.Equal(LockType.Gain, band.LockParameter);
            uint fc = Band(graph, 0).Fc;
            // Left, where no other marker lies: markers on one row overlap every 15 pixels.
            Drag(graph, Centre(band), -6, -30);
            // With the gain locked, the drag leaves the gain at 0 but moves the frequency.
            Assert.Equal(0f, (float)Band(graph, 0).Gain);
            Assert.NotEqual(fc, (uint)Band(graph, 0).Fc);

            // Locking the frequency replaces the gain lock, and the menu shows which one holds.
            Drag(graph, Centre(band), 0, 0, MouseButtons.Right);
            // The menu opens with the active lock checked.
            Assert.True(((ToolStripMenuItem)menu.Items["LockGain"]).Checked);
            menu.Items["LockFreq"].PerformClick();
            Assert.Equal(LockType.Fc, band.LockParameter);
            fc = Band(graph, 0).Fc;
            Drag(graph, Centre(band), 40, -30);
            // With the frequency locked, the drag changes only the gain.
            Assert.Equal(fc, (uint)Band(graph, 0).Fc);
            Assert.NotEqual(0f, (float)Band(graph, 0).Gain);

            // Clicking the checked item again unlocks.
            Drag(graph, Centre(band), 0, 0, MouseButtons.Right);
            menu.Items["LockFreq"].PerformClick();
            // Clicking the checked item a second time clears the lock.
            Assert.Equal(LockType.None, band.LockParameter);
            menu.Close();
        }

        [Theory]
        [MemberData(nameof(Graphs))]
        public void SetMethodsPlaceMarkersAndLabelsRoundTrip(Type type)
        {
            dynamic graph = Show(type);
            graph.SetEq(3, (byte)0, 1000f, 9f, 2f, (byte)0);
            EqItem band = graph.EqItems[3];
            // SetEq stores Fc, gain and Q and moves the marker to match: 1000 Hz within 10 Hz, and
            // 9 dB.
            Assert.Equal(1000u, (uint)Band(graph, 3).Fc);
            Assert.Equal(9f, (float)Band(graph, 3).Gain);
            Assert.Equal(2f, (float)Band(graph, 3).Q);
            Assert.Equal(1000f, HzAt(graph, Centre(band).X), 10f);
            Assert.Equal(9f, GainAt(graph, Centre(band).Y), 0);

            graph.SetEqGain(3, -6f);
            // SetEqGain and SetEqFc each move only their own axis of the marker.
            Assert.Equal(-6f, GainAt(graph, Centre(band).Y), 0);
            graph.SetEqFc(3, 100f);
            Assert.Equal(100f, HzAt(graph, Centre(band).X), 2f);
            Assert.Equal(100u, (uint)Band(graph, 3).Fc);

            HlpItem high = graph.HlpItems[0];
            // MyEqualizer's SetHlpFc takes a pair index, and EqualizerList's does not.
            if (graph is MyEqualizer)
                graph.SetHlpFc(0, "H", 100f);
            else
                graph.SetHlpFc("H", 100f);
            Assert.Equal(100f, HzAt(graph, Centre(high).X), 1f);
            Assert.Equal(100, (int)graph.HLpList[0][0].Fc);

            string labels = graph.GetLableText();
            // GetLableText joins key|text entries with semicolons.
            Assert.StartsWith("Gain|Gain： ;Num|Num： ;Freq|Freq： ;Q|Q： ;Bp|", labels);
            Assert.EndsWith(";LockGain|Lock Gain;LockFreq|Lock Freq", labels);
            graph.SetLableText("Gain|Level: ;no bar;LockGain|Hold gain");
            // SetLableText replaces only the keys it names and skips an entry that has no bar.
            Assert.Equal(labels.Replace("Gain|Gain： ", "Gain|Level: ").Replace("Lock Gain", "Hold gain"), (string)graph.GetLableText());
            ContextMenuStrip menu = (ContextMenuStrip)type.GetField("CtextMenu", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(graph);
            // The menu item's text follows the new label.
            Assert.Equal("Hold gain", menu.Items["LockGain"].Text);
        }

        [Fact]
        public void EqualizerListRightDragChangesQWithinItsLimits()
        {
            EqualizerList graph = Show(typeof(EqualizerList));
            PointF centre = Centre(graph.EqItems[0]);
            Mouse(graph, "OnMouseDown", MouseButtons.Right, centre);
            Mouse(graph, "OnMouseMove", MouseButtons.Right, new PointF(centre.X + 10, centre.Y));
            // A 10-pixel right drag sets Q to 1.5, and larger drags stop Q at 50 and at 0.3.
            Assert.Equal(1.5f, graph.MainPeqList[0].Q, 3);
            Assert.Contains("PeqMoved", _events);
            Mouse(graph, "OnMouseMove", MouseButtons.Right, new PointF(centre.X + 2000, centre.Y));
            Assert.Equal(50f, graph.MainPeqList[0].Q);
            Mouse(graph, "OnMouseMove", MouseButtons.Right, new PointF(centre.X - 3000, centre.Y));
            Assert.Equal(0.3f, graph.MainPeqList[0].Q);
            // Released with the left button, unlike the right-button press.
            Mouse(graph, "OnMouseUp", MouseButtons.Left, centre);
        }

        [Fact]
        public void EqualizerListInGeqModeChangesGainOnly()
        {
            EqualizerList graph = Show(typeof(EqualizerList));
            graph.EqType = EqualizerList.OprateType.Geq;
            EqItem band = graph.EqItems[5];
            uint fc = graph.MainPeqList[5].Fc;
            Drag(graph, Centre(band), 40, -30);
            // In Geq mode a drag keeps Fc and changes only the gain.
            Assert.Equal(fc, graph.MainPeqList[5].Fc);
            Assert.True(graph.MainPeqList[5].Gain > 5);

            Drag(graph, Centre(band), 40, 0, MouseButtons.Right);
            // A right drag in Geq mode leaves Q at 1.
            Assert.Equal(1f, graph.MainPeqList[5].Q);
        }

        [Theory]
        [MemberData(nameof(Graphs))]
        public void TheDrawnCurveHoldsTheBandAtItsFrequency(Type type)
        {
            dynamic graph = Show(type);
            graph.SetEq(0, (byte)0, 1000f, 6f, 1f, (byte)0);
            // MyEqualizer's filter pair is bypassed, so only the band shapes the curve.
            if (graph is MyEqualizer)
            {
                graph.SetHlpBypass(0, "H", (byte)1);
                graph.SetHlpBypass(0, "L", (byte)1);
            }
            float[] curve = Curve(graph);
            double maxHz = MaxHz(graph);
            Assert.Equal(6f, At(curve, 10, maxHz, 1000), 1);
            int peak = Array.IndexOf(curve, curve.Max());
            // The peak column maps back to within 985 to 1015 Hz, and both ends of the curve stay
            // within 0.1 dB of zero.
            Assert.InRange(10 * Math.Pow(maxHz / 10, (double)peak / (curve.Length - 1)), 985, 1015);
            Assert.InRange(curve[0], -0.1f, 0.1f);
            Assert.InRange(curve[curve.Length - 1], -0.1f, 0.1f);

            // A bypassed band adds nothing.
            graph.SetEqBypass(0, (byte)1);
            // After SetEqBypass every column is 0 to three decimals.
            foreach (float value in Curve(graph))
                Assert.Equal(0f, value, 3);
        }

        [Fact]
        public void FilterAndShelfResponses()
        {
            MyEqualizer graph = Show(typeof(MyEqualizer));
            graph.SetHlp(0, "H", 1000f, 1, 0);
            graph.SetHlpBypass(0, "L", 1);
            float[] curve = Curve(graph);
            // A second-order high-pass: -3 dB at its frequency, 12 dB per octave below.
            Assert.Equal(-3f, At(curve, 10, 22000, 1000), 0);
            // 250 Hz is two octaves below, so 2 × 12 = 24 dB down; 16000 Hz is nearly flat.
            Assert.Equal(-24f, At(curve, 10, 22000, 250), 0);
            Assert.InRange(At(curve, 10, 22000, 16000), -0.1f, 0f);

            // A first-order low-pass: -3 dB at its frequency, 6 dB per octave above.
            graph.SetHlpBypass(0, "H", 1);
            graph.SetHlp(0, "L", 1000f, 0, 0);
            curve = Curve(graph);
            Assert.Equal(-3f, At(curve, 10, 22000, 1000), 0);
            // 4000 Hz is two octaves above, so 2 × 6 = 12 dB down.
            Assert.Equal(-12f, At(curve, 10, 22000, 4000), 0);

            // Shelves: the gain on their side of the frequency, none on the other.
            graph.SetHlpBypass(0, "L", 1);
            // Type 1 is a shelf with its 6 dB below 1000 Hz, and SetEqType 2 moves the gain above
            // it.
            graph.SetEq(0, 1, 1000f, 6f, 0.7f, 0);
            curve = Curve(graph);
            Assert.Equal(6f, curve[0], 1);
            Assert.Equal(0f, curve[curve.Length - 1], 1);
            graph.SetEqType(0, 2);
            curve = Curve(graph);
            Assert.Equal(0f, curve[0], 1);
            Assert.Equal(6f, curve[curve.Length - 1], 1);
        }

        [Fact]
        public void ThePhaseCurveFollowsTheFilters()
        {
            MyEqualizer graph = Show(typeof(MyEqualizer));
            // Turns on the phase curve that is read from _yPhaseOutList.
            graph.ShowPhase = true;
            graph.SetHlp(0, "H", 1000f, 0, 0);
            graph.SetHlpBypass(0, "L", 1);
            float[] phase = Curve(graph, "_yPhaseOutList");
            // A first-order high-pass leads by 45 degrees at its frequency, atan(100) at a hundredth of it.
            Assert.Equal(45f, At(phase, 10, 22000, 1000), 0);
            // The first column is 10 Hz, where the phase is 89.4 degrees.
            Assert.Equal(89.4f, phase[0], 1);
        }
    }
}
