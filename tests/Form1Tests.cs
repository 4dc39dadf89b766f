/*
 * Exercises a Form1 without a message loop by calling its protected paint, mouse and wheel
 * handlers through reflection, then reading pixels from a bitmap it painted into. The constructor
 * deletes the Setup folder first, so each test starts from settings written fresh with defaults.
 * Helpers turn the painted bitmap into samples: red-channel columns across a band, runs of pure
 * black along a row or column, and centres of brightness peaks. Menu items are found by their text
 * on the form's ContextMenuStrip and clicked, so a test's steps act in order on one form's state
 * before each repaint.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace ZamlzeniSet.Tests
{
    /// <summary>
    /// Drives a real Form1 at 1000 x 700 with the default settings. Ver layout there: rectangles
    /// 100 x 528 at x = 230 + slot * 110, y = 66, nine bands of 58 rows, halves 50 wide.
    /// </summary>
    public class Form1Tests
    {
        /// <summary>
        /// Folder that holds the settings file the tests read and edit; it is removed before every
        /// test.
        /// </summary>
        static readonly string setupDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Setup");
        /// <summary>
        /// middleRow crosses all five frames; topBand and bottomBand are the first rows sampled in
        /// the top and bottom bands, and bandRows is how many rows each sample takes.
        /// </summary>
        const int middleRow = 300, topBand = 72, bottomBand = 531, bandRows = 56;

        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one and forces the
        /// form to write its defaults again.
        /// </summary>
        public Form1Tests()
        {
            if (Directory.Exists(setupDir))
                Directory.Delete(setupDir, true);
        }

        /// <summary>
        /// This size gives the layout described in the class summary; the pixel constants depend on
        /// it.
        /// </summary>
        static Form1 NewForm()
        {
            return new Form1 { Size = new Size(1000, 700) };
        }

        /// <summary>
        /// OnPaint is called straight onto a white bitmap of the form's size, so the form never has
        /// to be shown.
        /// </summary>
        static Bitmap Paint(Form1 form)
        {
            Bitmap bitmap = new Bitmap(form.Width, form.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                Invoke(form, "OnPaint", new PaintEventArgs(g, new Rectangle(0, 0, form.Width, form.Height)));
            }
            return bitmap;
        }

        static void Invoke(Control control, string method, EventArgs e)
        {
            // MethodInfo.Invoke on the virtual Control handler dispatches to Form1's override.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        static void Mouse(Form1 form, string method, MouseButtons button, int delta = 0)
        {
            // Every event lands at (500, 300) with one click; delta is in wheel units of 120 per
            // notch.
            Invoke(form, method, new MouseEventArgs(button, 1, 500, 300, delta));
        }

        static ToolStripMenuItem Item(Form1 form, string text)
        {
            // Single throws when no item, or more than one, has this text, which fails the test.
            return form.ContextMenuStrip.Items.OfType<ToolStripMenuItem>().Single(i => i.Text == text);
        }

        static int X(int slot, bool right)
        {
            // Picks a column 20 px into the left or right 50-wide half, e.g. slot 2 right: 230 +
            // 220 + 70 = 520, where that half starts at 500.
            return 230 + slot * 110 + (right ? 70 : 20);
        }

        static int[] Column(Bitmap bitmap, int x, int y, int rows)
        {
            // Only the red channel is read, one value per row from y onward.
            return Enumerable.Range(y, rows).Select(i => (int)bitmap.GetPixel(x, i).R).ToArray();
        }

        static int Range(int[] values)
        {
            return values.Max() - values.Min();
        }

        /// <summary>Lengths of the runs of black pixels in a row (horizontal) or a column.</summary>
        static int[] BlackRuns(Bitmap bitmap, int index, bool horizontal)
        {
            var runs = new List<int>();
            // The loop runs to i == count, one past the last pixel, so a run that touches the edge
            // is still recorded.
            int length = 0, count = horizontal ? bitmap.Width : bitmap.Height;
            for (int i = 0; i <= count; i++)
            {
                // ToArgb compares alpha too, so only opaque pure black counts.
                bool black = i < count && (horizontal ? bitmap.GetPixel(i, index) : bitmap.GetPixel(index, i)).ToArgb() == Color.Black.ToArgb();
                if (black)
                    length++;
                else if (length > 0)
                {
                    runs.Add(length);
                    length = 0;
                }
            }
            return runs.ToArray();
        }

        /// <summary>Centres of the runs that lie in the top fifth of the grating's swing.</summary>
        static double[] Maxima(int[] values)
        {
            // Values from 40 to 200 give a range of 160 and a threshold of 200 - 32 = 168.
            double threshold = values.Max() - Range(values) / 5.0;
            var centres = new List<double>();
            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] < threshold)
                    continue;
                int start = i;
                while (i + 1 < values.Length && values[i + 1] >= threshold)
                    i++;
                // A run touching either end of the sample is dropped, since its true centre may
                // lie outside it.
                if (start > 0 && i < values.Length - 1)
                    centres.Add((start + i) / 2.0);
            }
            return centres.ToArray();
        }

        [Fact]
        public void PaintDrawsFiveFramedGratingsAndTheTitle()
        {
            Form1 form = NewForm();
            Bitmap bitmap = Paint(form);

            // Ten black runs of 5 px: two sides for each of five frames, matching the default
            // RectBorder of 5.
            Assert.Equal(Enumerable.Repeat(5, 10), BlackRuns(bitmap, middleRow, true));
            for (int slot = 0; slot < 5; slot++)
                Assert.True(Range(Column(bitmap, X(slot, false), bottomBand, bandRows)) > 20);
            Assert.Contains("Blur = 0", form.Text);
            Assert.Contains("Mirror =None", form.Text);
        }

        [Fact]
        public void SettingsAreCreatedWithDefaultsThenReadAtTheNextStart()
        {
            string file = Path.Combine(setupDir, "CfgZamlzeniSet");
            Paint(NewForm());
            // The first start writes the settings as XML with the default RectBorder.
            Assert.Contains("<RectBorder>5</RectBorder>", File.ReadAllText(file));

            // The edited file is read by the next form, so its first frame side becomes 12 px
            // wide.
            File.WriteAllText(file, File.ReadAllText(file).Replace("<RectBorder>5</RectBorder>", "<RectBorder>12</RectBorder>"));
            Assert.Equal(12, BlackRuns(Paint(NewForm()), middleRow, true)[0]);
        }

        [Fact]
        public void SideMenuChoosesTheDrawnHalf()
        {
            Form1 form = NewForm();
            Item(form, "Left").PerformClick();
            Bitmap bitmap = Paint(form);
            // With Left only the left half is drawn, while the right half stays white.
            Assert.NotEqual(255, bitmap.GetPixel(X(0, false), middleRow).R);
            Assert.Equal(255, bitmap.GetPixel(X(0, true), middleRow).R);
            Assert.True(Item(form, "Left").Checked && !Item(form, "Right").Checked && !Item(form, "Left & Right").Checked);

            Item(form, "Right").PerformClick();
            bitmap = Paint(form);
            Assert.Equal(255, bitmap.GetPixel(X(0, false), middleRow).R);
            Assert.NotEqual(255, bitmap.GetPixel(X(0, true), middleRow).R);
            Assert.True(!Item(form, "Left").Checked && Item(form, "Right").Checked);

            Item(form, "Left & Right").PerformClick();
            bitmap = Paint(form);
            Assert.NotEqual(255, bitmap.GetPixel(X(0, false), middleRow).R);
            Assert.NotEqual(255, bitmap.GetPixel(X(0, true), middleRow).R);
            Assert.True(!Item(form, "Right").Checked && Item(form, "Left & Right").Checked);
        }

        [Fact]
        public void BlurFollowsTheWheelAndResetsOnALeftClick()
        {
            Form1 form = NewForm();
            // The wheel does nothing to blur while the Blur item is unchecked.
            Mouse(form, "OnMouseWheel", MouseButtons.None, 120);
            Paint(form);
            Assert.Contains("Blur = 0", form.Text);

            Item(form, "Blur").PerformClick();
            Assert.True(Item(form, "Blur").Checked);
            for (int i = 0; i < 6; i++)
                Mouse(form, "OnMouseWheel", MouseButtons.None, 120);
            Bitmap bitmap = Paint(form);
            Assert.Contains("Blur = 6", form.Text);
            // After six notches the blurred right half of slot 4 swings less than 90% of the plain
            // left half.
            Assert.True(Range(Column(bitmap, X(4, true), bottomBand, bandRows)) < 0.9 * Range(Column(bitmap, X(4, false), bottomBand, bandRows)));

            // A middle click keeps the blur step and shows the context menu.
            Mouse(form, "OnMouseDown", MouseButtons.Middle);
            Paint(form);
            Assert.Contains("Blur = 6", form.Text);
            Assert.True(form.ContextMenuStrip.Visible);

            // Eight notches down from 6 must end at 0, not -2.
            for (int i = 0; i < 8; i++)
                Mouse(form, "OnMouseWheel", MouseButtons.None, -120);
            Paint(form);
            Assert.Contains("Blur = 0", form.Text);

            Mouse(form, "OnMouseWheel", MouseButtons.None, 120);
            // A left click resets the step of 1 back to 0.
            Mouse(form, "OnMouseDown", MouseButtons.Left);
            Paint(form);
            Assert.Contains("Blur = 0", form.Text);
        }

        [Fact]
        public void DirectionLaysTheRectanglesSideBySideOrOneBelowTheOther()
        {
            // Column 335 lies in the gap between the first two rectangles of the Ver layout.
            Form1 form = NewForm();
            Item(form, "Direction Hor").PerformClick();
            // Column 335 now meets ten black runs, two for each frame.
            Assert.Equal(10, BlackRuns(Paint(form), 335, false).Length);
            Assert.True(Item(form, "Direction Hor").Checked && !Item(form, "Direction Ver").Checked);

            Item(form, "Direction Ver").PerformClick();
            // In the Ver layout this column lies in a gap, so it meets no black at all.
            Assert.Empty(BlackRuns(Paint(form), 335, false));
            Assert.True(!Item(form, "Direction Hor").Checked && Item(form, "Direction Ver").Checked);
        }

        [Fact]
        public void MirrorFlipsBandOrderAndSlotOrder()
        {
            Form1 form = NewForm();
            Item(form, "Mirror Ver").PerformClick();
            Bitmap bitmap = Paint(form);
            Assert.Contains("Mirror =Ver", form.Text);
            // After the vertical mirror the top band of slot 4 swings more than its bottom band.
            Assert.True(Range(Column(bitmap, X(4, false), topBand, bandRows)) > Range(Column(bitmap, X(4, false), bottomBand, bandRows)));

            // Blur step 0 leaves the blurred half equal to the plain one, flipped the same way.
            Item(form, "Blur").PerformClick();
            bitmap = Paint(form);
            Assert.Equal(Column(bitmap, X(4, false), topBand, bandRows), Column(bitmap, X(4, true), topBand, bandRows));

            Item(form, "Mirror Hor").PerformClick();
            bitmap = Paint(form);
            Assert.Contains("Mirror =VerHor", form.Text);
            // With both mirrors set, slot 0's top band shows at least two peaks.
            Assert.True(Maxima(Column(bitmap, X(0, false), topBand, bandRows)).Length >= 2);

            Item(form, "Mirror Ver").PerformClick();
            Paint(form);
            Assert.Contains("Mirror =Hor", form.Text);
            Assert.True(!Item(form, "Mirror Ver").Checked && Item(form, "Mirror Hor").Checked);
        }

        [Fact]
        public void GratingPeriodMatchesItsCpd()
        {
            // 12 cpd: one cycle spans 1/12 degree; Ver scales by the screen's height points.
            AppConfig config = new AppConfig();
            // Pixel length of one cycle: the span of 1/cpd degrees at PatientDist, scaled by
            // points per unit of screen height.
            double expected = 2 * config.PatientDist * Math.Tan(1 / Form1.cpdValues[3] / 2 * Math.PI / 180) * config.ScreenHeightPoints / config.ScreenHeightSize;
            double[] maxima = Maxima(Column(Paint(NewForm()), X(3, false), bottomBand, bandRows));

            Assert.True(maxima.Length >= 2);
            // The mean spacing of the peaks must agree with it to within one pixel.
            Assert.InRange((maxima.Last() - maxima.First()) / (maxima.Length - 1), expected - 1, expected + 1);
        }

        [Fact]
        public void TopContrastBandOfKey3IsCentredOnMidGrey()
        {
            int[] values = Column(Paint(NewForm()), X(3, false), bottomBand, bandRows);
            // The darkest and brightest values sit at equal distances from 127.5, to within 1.5
            // levels.
            Assert.InRange((127.5 - values.Min()) - (values.Max() - 127.5), -1.5, 1.5);
        }

        [Fact]
        public void ResizingTheWindowPaintsItAgain()
        {
            Form1 form = NewForm();
            form.Show();
            Application.DoEvents();
            int invalidated = 0;
            // Counts each Invalidated event raised while the size changes.
            form.Invalidated += (s, e) => invalidated++;
            form.Size = new Size(900, 600);
            Assert.True(invalidated > 0);
            // At 900 x 600 the first frame starts at x = 207, left of where it stood before.
            Assert.Equal(Color.Black.ToArgb(), Paint(form).GetPixel(207, middleRow).ToArgb());
            // The form was shown, so it is closed here to end the test.
            form.Close();
        }
    }
}
