// Stand-in for the report engine (FastReport): units and global settings.
namespace FastReport.Utils
{
    public static class Units
    {
        /// <summary>Pixels (96 dpi) per centimetre.</summary>
        public const float Centimeters = 37.8f;
    }
}

namespace FastReport.Utils.Config
{
    public class ReportSettings
    {
        public static bool ShowProgress { get; set; } = true;

        public static bool ShowPerformance { get; set; }
    }
}
