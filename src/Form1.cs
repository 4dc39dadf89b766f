/*
 * Draws five rectangles of sine-wave stripes, one per value in cpdValues, each cut into nine bands
 * whose contrast comes from the matching kontrasty table. FormOnPaint lays the rectangles out from
 * the AppConfig percentages and asks VytvorPruhy to fill one half-size bitmap per rectangle
 * through SetParams. It then passes that bitmap through an OpenCV Mat for optional Gaussian blur
 * and flipping, and draws it into one or both halves. Menu, wheel and mouse handlers only change
 * the direction, side, blur, blurValue and mirror fields and call Invalidate, so every paint
 * rebuilds the whole picture from them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Drawing.Drawing2D;
using XUtils.Setup;
using XUtils.DirsAndFiles;

namespace ZamlzeniSet
{
    public class Form1 : Form
    {
        /// <summary>
        /// Bit flags: VerHor is Ver | Hor, and the menu handlers set and clear each bit separately.
        /// </summary>
        [Flags]
        enum EnMirror
        {
            None = 0,
            Ver = 1,
            Hor = 2,
            VerHor = 3,
        }
        /// <summary>
        /// Values run 0 to 3 implicitly, so Both equals LeftOrTop | RightOrBottom; the HasFlag
        /// tests in FormOnPaint depend on that order.
        /// </summary>
        enum EnumSide
        {
            None = 0,
            LeftOrTop,
            RightOrBottom,
            Both,
        }
        /// <summary>
        /// Ver places the rectangles side by side with stripes varying down the rows; Hor stacks
        /// them with stripes varying along the columns.
        /// </summary>
        enum EnDirection
        {
            Ver=1,
            Hor=2,
        }

        EnDirection direction = EnDirection.Ver;
        EnumSide side = EnumSide.Both;
        bool blur = false;       // true = zobraz rozmazané pruhy
        EnMirror mirror = EnMirror.None;
        /// <summary>
        /// Gaussian kernel radius. The kernel is 2 * blurValue + 1 pixels, so it stays odd, and
        /// OnMouseWheel keeps the radius at zero or above.
        /// </summary>
        int blurValue = 0;

        /// <summary>
        /// Pixels subtracted from the form height in every vertical layout value.
        /// </summary>
        const int okraj = 40;

        /// <summary>
        /// Indexed by rectangle number p, in step with the keys of kontrasty; VytvorPruhy takes 1 /
        /// value as the angle of one stripe cycle in degrees.
        /// </summary>
        public static double[] cpdValues = { 1.5, 3, 6, 12, 18 };
        /// <summary>
        /// Key is the rectangle index into cpdValues; each row is a min and max brightness in
        /// percent, symmetric about 50. VytvorPruhy gives band i row 8 - i, so band 0 gets the
        /// weakest contrast and band 8 the strongest; for key 1 that runs from 49.585/50.415 up to
        /// 40/60.
        /// </summary>
        public static Dictionary<int, double[,]> kontrasty = new Dictionary<int, double[,]>
        {
            { 0, new double[,] {     { 28.84000015258789, 71.16000366210938},
                                    { 39.39500045776367, 60.60499954223633 },
                                    { 42.83000183105469, 57.16999816894531 },
                                    { 44.92499923706055, 55.07500076293945 },
                                    { 46.404998779296875, 53.595001220703125 },
                                    { 47.45500183105469, 52.54499816894531 },
                                    { 48.20000076293945, 51.79999923706055 },
                                    { 48.724998474121094, 51.275001525878906 },
                                    { 49.099998474121094, 50.900001525878906 },
                                    { 50, 50 } }
            },
            { 1, new double[,] {     { 40, 60 },
                                    { 45, 55 },
                                    { 46.67, 53.33 },
                                    { 47.73, 52.27 },
                                    { 48.385, 51.615 },
                                    { 48.835, 51.165 },
                                    { 49.18, 50.82 },
                                    { 49.41, 50.59},
                                    { 49.585, 50.415 },
                                    { 50, 50 } }
            },
            { 2, new double[,] {     { 43.75, 56.25},
                                    { 46.875, 53.125 },
                                    { 47.92, 52.08 },
                                    { 48.615, 51.385 },
                                    { 49, 51 },
                                    { 49.285, 50.715 },
                                    { 49.495, 50.505 },
                                    { 49.64, 50.36 },
                                    { 49.74, 50.26 },
                                    { 50, 50 } }
            },
            { 3, new double[,] {     { 37.5, 62.5},
                                    { 43.75, 56.25 },
                                    { 45.835, 54.165 },
                                    { 47.225, 52.775 },
                                    { 48, 52 },
                                    { 48.57, 51.43 },
                                    { 49, 51 },
                                    { 49.285, 50.715 },
                                    { 49.495, 50.505 },
                                    { 50, 50 } }
            },
            { 4, new double[,] {     { 16.7, 83.3},
                                    { 33.35, 66.65 },
                                    { 38.89, 61.11 },
                                    { 42.855, 57.145 },
                                    { 44.735, 55.265 },
                                    { 46.155, 53.845 },
                                    { 47.225, 52.775 },
                                    { 48, 52 },
                                    { 48.615, 51.385 },
                                    { 50, 50 } }
            },
        };

        /// <summary>
        /// Border pen, built in the constructor once RectBorder is known.
        /// </summary>
        Pen pen;
        ContextMenuStrip cms = new ContextMenuStrip();
        ToolStripMenuItem cmLeft, cmRight, cmLeftRight, cmBlur, cmDirVer, cmDirHor, cmMirVer, cmMirHor;

        private System.ComponentModel.IContainer components = null;

        //-------------------------------------------------------------------------------------

        SetupWrapper<AppConfig> appSetup = new SetupWrapper<AppConfig>(true)
        {
            InPath = SpecialDirs.GetDirectory(SpecialDirs.EnumLocationType.LocationExe),
            FileName = "CfgZamlzeniSet",
            FilePath = "Setup"
        };

        //-------------------------------------------------------------------------------------

        public Form1()
        {
            InitializeComponent();

            //--------------------------------

            cmLeft = new ToolStripMenuItem("Left", null, (s, e) =>
            {
                // The three side items act as a radio group: each handler sets side and checks
                // only its own item.
                side = EnumSide.LeftOrTop;
                cmLeft.Checked = true;
                cmRight.Checked = false;
                cmLeftRight.Checked = false;
                Invalidate();
            });
            cmRight = new ToolStripMenuItem("Right", null, (s, e) =>
            {
                side = EnumSide.RightOrBottom;
                cmLeft.Checked = false;
                cmRight.Checked = true;
                cmLeftRight.Checked = false;
                Invalidate();
            });
            cmLeftRight = new ToolStripMenuItem("Left & Right", null, (s, e) =>
            {
                side = EnumSide.Both;
                cmLeft.Checked = false;
                cmRight.Checked = false;
                cmLeftRight.Checked = true;
                Invalidate();
            });

            cmBlur = new ToolStripMenuItem("Blur", null, (s, e) =>
            {
                // Only the flag toggles; blurValue is kept, so turning blur back on restores the
                // last strength.
                blur = !blur;
                cmBlur.Checked = blur;
                Invalidate();
            });

            cmDirVer = new ToolStripMenuItem("Direction Ver", null, (s, e) =>
            {
                // The two direction items act as a pair; both checks are recomputed from the
                // field.
                direction = EnDirection.Ver;
                cmDirVer.Checked = direction == EnDirection.Ver;
                cmDirHor.Checked = direction == EnDirection.Hor;
                Invalidate();
            });
            cmDirHor = new ToolStripMenuItem("Direction Hor", null, (s, e) =>
            {
                direction = EnDirection.Hor;
                cmDirVer.Checked = direction == EnDirection.Ver;
                cmDirHor.Checked = direction == EnDirection.Hor;
                Invalidate();
            });

            cmMirVer = new ToolStripMenuItem("Mirror Ver", null, (s, e) =>
            {
                // Toggles the Ver bit; subtraction clears it only because this branch runs when
                // the bit is set. Both checks are then refreshed from the field.
                if(!mirror.HasFlag(EnMirror.Ver))
                    mirror |= EnMirror.Ver;
                else
                    mirror -= EnMirror.Ver;
                cmMirVer.Checked = mirror.HasFlag(EnMirror.Ver);
                cmMirHor.Checked = mirror.HasFlag(EnMirror.Hor);
                Invalidate();
            });
            cmMirHor = new ToolStripMenuItem("Mirror Hor", null, (s, e) =>
            {
                if (!mirror.HasFlag(EnMirror.Hor))
                    mirror |= EnMirror.Hor;
                else
                    mirror -= EnMirror.Hor;
                cmMirVer.Checked = mirror.HasFlag(EnMirror.Ver);
                cmMirHor.Checked = mirror.HasFlag(EnMirror.Hor);
                Invalidate();
            });

            // Initial checks follow the field defaults, with side starting as Both.
            cmLeft.Checked = false;
            cmRight.Checked = false;
            cmLeftRight.Checked = true;
            cmBlur.Checked = blur;
            cmDirVer.Checked = direction == EnDirection.Ver;
            cmDirHor.Checked = direction == EnDirection.Hor;
            cmMirVer.Checked = mirror.HasFlag(EnMirror.Ver);
            cmMirHor.Checked = mirror.HasFlag(EnMirror.Hor);

            cms.Items.Add(cmLeft);
            cms.Items.Add(cmRight);
            cms.Items.Add(cmLeftRight);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(cmBlur);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(cmDirVer);
            cms.Items.Add(cmDirHor);
            cms.Items.Add(new ToolStripSeparator());
            cms.Items.Add(cmMirVer);
            cms.Items.Add(cmMirHor);
            // Assigning ContextMenuStrip lets the right button open the menu without going through
            // FormOnMouseDown.
            ContextMenuStrip = cms;

            //-------------------------------------------

            if (!appSetup.IsLoaded)
                appSetup.LoadOrCreate(false);

            pen = new Pen(Brushes.Black, appSetup.Items.RectBorder);
            // Inset keeps the outline inside each rectangle, so it covers the outer RectBorder
            // pixels of the gratings rather than spreading into the gaps.
            pen.Alignment = PenAlignment.Inset;
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // The wheel acts only in blur mode. A negative Delta lowers the value but not below 0;
            // any other Delta raises it, with no upper limit.
            if (blur)
            {
                if (e.Delta < 0)
                {
                    if (blurValue > 0)
                        blurValue--;
                }
                else
                    blurValue++;
                Invalidate();
            }
            base.OnMouseWheel(e);
        }

        /// <summary>
        /// The left button resets blur to 0. Any other button opens the settings menu at the
        /// cursor; the right button does so through ContextMenuStrip.
        /// </summary>
        private void FormOnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                blurValue = 0;
                Invalidate();
            }
            else
            if (e.Button != MouseButtons.Right)
                cms.Show(this, e.Location);
        }

        private void FormOnPaint(object sender, PaintEventArgs e)
        {
            // The title is rewritten on every paint to show the current blur value and mirror
            // flags.
            Text = $"ZamlzeniSet V01.03.000 (Blur = {blurValue} / Mirror ={mirror}) [LeftDown => Blur=0 / RightDown => Set / Wheel => Blur -/+]";

            Graphics g = e.Graphics;

            int xPocatek = 0, yPocatek = 0;
            int xSeparator = 0, ySeparator = 0;
            int obdWidth = 0, obdHeight = 0;


            if (direction == EnDirection.Ver)
            {
                // Sizes are percentages. With Width 800, Height 450 and the defaults, obdWidth =
                // 800 / 100 * 10 = 80 and obdHeight = 410 / 100 * 80 = 328.
                obdWidth = (int)((Width / 100F * appSetup.Items.RectVerWidth));
                obdHeight = (int)(((Height - okraj) / 100F * appSetup.Items.RectVerHeight));

                // Dist 0 spreads the free width into six equal gaps, margins included: (800 - 400)
                // / 6 = 66. Otherwise the gap is a percentage and the row is centred: xSeparator
                // 8, xPocatek = (800 - 400 - 32) / 2 = 184.
                if (appSetup.Items.RectVerDist == 0)
                    xPocatek = xSeparator = (Width - 5 * obdWidth) / 6;
                else
                {
                    xSeparator = (int)((Width / 100F * appSetup.Items.RectVerDist));
                    xPocatek = (Width - 5 * obdWidth - 4 * xSeparator) / 2;
                }
                // Rectangles are centred vertically in the height left after okraj.
                yPocatek = (Height - okraj - obdHeight) / 2;
            }
            else
            {
                obdWidth = (int)((Width / 100F * appSetup.Items.RectHorWidth));
                obdHeight = (int)(((Height - okraj) / 100F * appSetup.Items.RectHorHeight));

                // Same scheme along y. With Height 450 and RectHorHeight 13, obdHeight is 53, and
                // Dist 0 gives (410 - 265) / 6 = 24 for the margin and each gap.
                if (appSetup.Items.RectHorDist == 0)
                    yPocatek = ySeparator = (Height - okraj - 5 * obdHeight) / 6;
                else
                {
                    ySeparator = (int)(((Height - okraj) / 100F * appSetup.Items.RectHorDist));
                    yPocatek = (Height - okraj - 5 * obdHeight - 4 * ySeparator) / 2;
                }
                // The single column is centred horizontally.
                xPocatek = (Width - obdWidth) / 2;
            }

            // A form too low or narrow for a half image of at least 1 x 1 pixel paints nothing.
            if (obdWidth < 2 || obdHeight < 2)
                return;

            // One half-size image serves each rectangle: half the width in Ver, half the height in
            // Hor. The four buffers share that size and a four-channel byte layout, so the Bitmap
            // and Mat conversions can write into them, and they are reused for all five
            // rectangles.
            Bitmap bitmapZdroj = new Bitmap(direction == EnDirection.Ver ? obdWidth / 2 : obdWidth, direction == EnDirection.Ver ? obdHeight : obdHeight / 2);
            Mat matFiltr = new Mat(new OpenCvSharp.Size(direction == EnDirection.Ver ? obdWidth / 2 : obdWidth, direction == EnDirection.Ver ? obdHeight : obdHeight / 2), MatType.CV_8UC4);
            Mat matVysl = new Mat(new OpenCvSharp.Size(direction == EnDirection.Ver ? obdWidth / 2 : obdWidth, direction == EnDirection.Ver ? obdHeight : obdHeight / 2), MatType.CV_8UC4);
            Bitmap bitmapVysl = new Bitmap(direction == EnDirection.Ver ? obdWidth / 2 : obdWidth, direction == EnDirection.Ver ? obdHeight : obdHeight / 2);

            // p selects the frequency, the contrast table and the slot of the rectangle.
            for (int p = 0; p < 5; p++)
            {
                VytvorPruhy(bitmapZdroj, p);
                //  bitmap ---> mat
                BitmapConverter.ToMat(bitmapZdroj, matFiltr);
                // matVysl always ends up holding the image shown as bitmapVysl. blurValue 0 gives
                // a 1 x 1 kernel, which leaves the image as it is, and 3 gives 7 x 7; sigma 0 lets
                // OpenCV derive it from the kernel size.
                if (!blur)
                    matFiltr.CopyTo(matVysl);
                else
                    Cv2.GaussianBlur(matFiltr, matVysl, new OpenCvSharp.Size(2 * blurValue + 1, 2 * blurValue + 1), 0, 0, BorderTypes.Default);

                // Unblurred output is drawn from bitmapZdroj, also beside the blurred half, so the
                // flipped Mat is written back into it. FlipMode.X reverses rows and FlipMode.Y
                // reverses columns, turning the contrast order around. Flips work in place.
                if (direction == EnDirection.Ver && mirror.HasFlag(EnMirror.Ver))
                {
                    Cv2.Flip(matFiltr, matFiltr, FlipMode.X);
                    // mat ---> bitmap
                    BitmapConverter.ToBitmap(matFiltr, bitmapZdroj);
                }
                if (direction == EnDirection.Hor && mirror.HasFlag(EnMirror.Hor))
                {
                    Cv2.Flip(matFiltr, matFiltr, FlipMode.Y);
                    // mat ---> bitmap
                    BitmapConverter.ToBitmap(matFiltr, bitmapZdroj);
                }
                if (blur)
                {
                    // In blur mode the flip is applied to matVysl too, the source of the blurred
                    // image.
                    if (direction == EnDirection.Ver && mirror.HasFlag(EnMirror.Ver))
                        Cv2.Flip(matVysl, matVysl, FlipMode.X);
                    if (direction == EnDirection.Hor && mirror.HasFlag(EnMirror.Hor))
                        Cv2.Flip(matVysl, matVysl, FlipMode.Y);
                }

                // mat ---> bitmap
                BitmapConverter.ToBitmap(matVysl, bitmapVysl);


                //------------------------------

                int heightWidth = (direction == EnDirection.Ver ? obdHeight : obdWidth) / 9;

                if (direction == EnDirection.Ver)
                {
                    for (int j = 1; j < 9; j++)
                    {
                        for (int i = 0; i < obdWidth / 2 - appSetup.Items.RectInSepar; i++)
                        {
                            bitmapZdroj.SetPixel(i, j * heightWidth, Color.Black);
                            bitmapVysl.SetPixel(i, j * heightWidth, Color.Black);
                        }
                    }
                }
                else
                {
                    for (int i = 1; i < 9; i++)
                    {
                        for (int j = 0; j < obdHeight / 2 - appSetup.Items.RectInSepar; j++)
                        {
                            bitmapZdroj.SetPixel(i * heightWidth, j, Color.Black);
                            bitmapVysl.SetPixel(i * heightWidth, j, Color.Black);
                        }
                    }
                }

                //------------------------------

                if (side.HasFlag(EnumSide.LeftOrTop) && side.HasFlag(EnumSide.RightOrBottom))
                {
                    if (direction == EnDirection.Ver)
                        g.DrawImage(bitmapZdroj, xPocatek + (mirror.HasFlag(EnMirror.Hor) ? (4 - p) : p) * (obdWidth + xSeparator) + (mirror.HasFlag(EnMirror.Hor) ? obdWidth / 2 : 0), yPocatek);
                    else
                        g.DrawImage(bitmapZdroj, xPocatek, yPocatek + (mirror.HasFlag(EnMirror.Ver) ? (4 - p) : p) * (obdHeight + ySeparator) + (mirror.HasFlag(EnMirror.Ver) ? obdHeight / 2 : 0));

                    if (direction == EnDirection.Ver)
                        g.DrawImage(blur == false ? bitmapZdroj : bitmapVysl, xPocatek + (mirror.HasFlag(EnMirror.Hor) ? (4 - p) : p) * (obdWidth + xSeparator) + (mirror.HasFlag(EnMirror.Hor) ? 0 : obdWidth / 2), yPocatek);
                    else
                        g.DrawImage(blur == false ? bitmapZdroj : bitmapVysl, xPocatek, yPocatek + (mirror.HasFlag(EnMirror.Ver) ? (4 - p) : p) * (obdHeight + ySeparator) + (mirror.HasFlag(EnMirror.Ver) ? 0 : obdHeight / 2));
                }
                else
                if (side.HasFlag(EnumSide.LeftOrTop))
                {
                    // Reached only with LeftOrTop alone, since Both holds both flags; the chosen
                    // image goes in the half where Both puts the unblurred one.
                    if (direction == EnDirection.Ver)
                        g.DrawImage(blur == false ? bitmapZdroj : bitmapVysl, xPocatek + (mirror.HasFlag(EnMirror.Hor) ? (4 - p) : p) * (obdWidth + xSeparator) + (mirror.HasFlag(EnMirror.Hor) ? obdWidth / 2 : 0), yPocatek);
                    else
                        g.DrawImage(blur == false ? bitmapZdroj : bitmapVysl, xPocatek, yPocatek + (mirror.HasFlag(EnMirror.Ver) ? (4 - p) : p) * (obdHeight + ySeparator) + (mirror.HasFlag(EnMirror.Ver) ? obdHeight / 2 : 0));
                }
                else
                if (side.HasFlag(EnumSide.RightOrBottom))
                {
                    // Only RightOrBottom: the image takes the half where Both puts the second
                    // image. With side None, only the outlines are drawn.
                    if (direction == EnDirection.Ver)
                        g.DrawImage(blur == false ? bitmapZdroj : bitmapVysl, xPocatek + (mirror.HasFlag(EnMirror.Hor) ? (4 - p) : p) * (obdWidth + xSeparator) + (mirror.HasFlag(EnMirror.Hor) ? 0 : obdWidth / 2), yPocatek);
                    else
                        g.DrawImage(blur == false ? bitmapZdroj : bitmapVysl, xPocatek, yPocatek + (mirror.HasFlag(EnMirror.Ver) ? (4 - p) : p) * (obdHeight + ySeparator) + (mirror.HasFlag(EnMirror.Ver) ? 0 : obdHeight / 2));
                }
            }
            bitmapZdroj.Dispose();
            matFiltr.Dispose();
            matVysl.Dispose();
            bitmapVysl.Dispose();
            
            // Outlines come after all gratings so they are drawn on top, at the same slots the
            // images used.
            for (int i = 0; i < 5; i++)
            {
                if (direction == EnDirection.Ver)
                    g.DrawRectangle(pen, xPocatek + i * (obdWidth + xSeparator), yPocatek, obdWidth, obdHeight);
                else
                    g.DrawRectangle(pen, xPocatek, yPocatek + i * (obdHeight + ySeparator), obdWidth, obdHeight);
            }
        }

        /// <summary>
        /// Fills the nine contrast bands of one half image for rectangle cpdIndex. d is the stripe
        /// period in pixels. Example: cpd 1.5, PatientDist 300, Ver gives 2 * tan(0.333°) * 300 ≈
        /// 3.49 length units, times 1080 / 29.5 ≈ 128 pixels per cycle.
        /// </summary>
        private void VytvorPruhy(Bitmap bitmap, int cpdIndex)
        {
            double cycleLength = 0, d = 0;

            // One cycle spans 1 / cpd degrees, and the chord of that angle at PatientDist gives
            // cycleLength in the same length unit.
            cycleLength = 2 * (Math.Tan(1 / cpdValues[cpdIndex] / 2 * Math.PI / 180)) * appSetup.Items.PatientDist;

            // Ver stripes vary along y, so the vertical pixel density converts length to pixels;
            // Hor uses the horizontal density.
            if (direction == EnDirection.Ver)
                d = cycleLength * appSetup.Items.ScreenHeightPoints / appSetup.Items.ScreenHeightSize;    // vert
            else
                d = cycleLength * appSetup.Items.ScreenWidthPoints / appSetup.Items.ScreenWidthSize;  //horiz

            // Integer division can leave up to eight trailing rows (or columns) outside all bands,
            // and SetParams never paints them. For example, a height of 328 gives 36-pixel bands
            // covering 0 to 323.
            int heightWidth = (direction == EnDirection.Ver ? bitmap.Height : bitmap.Width) / 9;
            for (int i = 0; i < 9; i++)
                SetParams(bitmap, i * heightWidth, i * heightWidth + heightWidth, d, kontrasty[cpdIndex][8 - i, 0], kontrasty[cpdIndex][8 - i, 1]);

        }


        /// <summary>
        /// Paints one sine grating from pixel index OD (inclusive) to DO (exclusive) along the
        /// stripe axis. period is in pixels.
        /// </summary>
        void SetParams(Bitmap bitmap, int OD, int DO, double period, double valueMin, double valueMax)
        {
            int i, j;
            double s = 0;
            byte val;
            double stred, amplituda;


            // Mean and half-range of the band in percent, then scaled to 0-255. For 40/60 this
            // gives 127.5 and 25.5, so pixels run from 102 to 153.
            stred = ((valueMax + valueMin) / 2);
            amplituda = ((valueMax - valueMin) / 2);

            // 0-100 to 0-255
            stred *= (255.0 / 100.0);
            amplituda *= (255.0 / 100.0);

            for (i = OD; i < DO; i++)
            {
                // Phase uses the absolute index i, not i - OD, so the wave runs on across band
                // edges without a jump; only its depth changes.
                s = Math.Sin(i * 360 / period * Math.PI / 180);
                // The cast truncates; with min and max inside 0-100, the value stays inside 0-255.
                val = (byte)(stred + s * amplituda);

                // Ver paints a whole row per i, giving horizontal stripes, and Hor paints a
                // column. Both leave the last RectInSepar pixels across the stripes unpainted.
                if (direction == EnDirection.Ver)
                    for (j = 0; j < bitmap.Width - appSetup.Items.RectInSepar; j++)
                        bitmap.SetPixel(j, i, Color.FromArgb(val, val, val));
                else
                    for (j = 0; j < bitmap.Height - appSetup.Items.RectInSepar; j++)
                        bitmap.SetPixel(i, j, Color.FromArgb(val, val, val));
            }
        }

        /// <summary>
        /// Layout is in percent of the form size, so every size change repaints.
        /// </summary>
        private void FormOnResize(object sender, EventArgs e)
        {
            Invalidate();
        }

        private void FormOnResizeEnd(object sender, EventArgs e)
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: double buffering keeps each full repaint from flickering, and the four
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.DoubleBuffered = true;
            this.Name = "Form1";
            this.Text = "ZamlzeniSet";
            this.ResizeEnd += new System.EventHandler(this.FormOnResizeEnd);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormOnPaint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FormOnMouseDown);
            this.Resize += new System.EventHandler(this.FormOnResize);
            this.ResumeLayout(false);
        }
    }
}
