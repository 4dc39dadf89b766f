// Stand-in for OpenCvSharp.Extensions.BitmapConverter (package OpenCvSharp4.Extensions, which no
// registry here serves). Only the two calls Form1 makes: 32 bpp ARGB Bitmap <-> CV_8UC4 Mat of the
// same size, copied row by row because the strides differ.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static void ToMat(Bitmap src, Mat dst)
        {
            Copy(src, dst, true);
        }

        public static void ToBitmap(Mat src, Bitmap dst)
        {
            Copy(dst, src, false);
        }

        static void Copy(Bitmap bitmap, Mat mat, bool toMat)
        {
            BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), toMat ? ImageLockMode.ReadOnly : ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            try
            {
                byte[] row = new byte[bitmap.Width * 4];
                for (int y = 0; y < bitmap.Height; y++)
                {
                    IntPtr bitmapRow = data.Scan0 + y * data.Stride;
                    IntPtr matRow = mat.Data + (int)(y * mat.Step());
                    Marshal.Copy(toMat ? bitmapRow : matRow, row, 0, row.Length);
                    Marshal.Copy(row, 0, toMat ? matRow : bitmapRow, row.Length);
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }
    }
}
