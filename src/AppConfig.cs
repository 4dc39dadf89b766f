/*
 * Settings for the grating display, loaded by Form1 through SetupWrapper: viewing distance,
 * physical screen size and resolution, which set the stripe period, plus rectangle sizes and gaps
 * in percent of the form.
 */
namespace ZamlzeniSet
{
    public sealed class AppConfig
    {
        public double PatientDist { get; set; } = 300;

        /// <summary>
        /// Must use the same length unit as PatientDist, because VytvorPruhy divides a length
        /// derived from it by these sizes.
        /// </summary>
        public double ScreenWidthSize { get; set; } = 52.5;

        public double ScreenHeightSize { get; set; } = 29.5;

        public int ScreenWidthPoints { get; set; } = 1920;

        public int ScreenHeightPoints { get; set; } = 1080;
        public int RectVerWidth { get; set; } = 10;   // vertikalni varianta - 5 obdelniku

        public int RectVerHeight { get; set; } = 80;

        public int RectVerDist { get; set; } = 1;

        public int RectHorWidth { get; set; } = 142;  // horizontalni varianta - 5 obdelniku

        public int RectHorHeight { get; set; } = 13;

        public int RectHorDist { get; set; } = 0;

        public int CorrectionBlur { get; set; } = 0;

        public int RectInSepar { get; set; } = 5;

        public int RectBorder { get; set; } = 5;
    }
}
