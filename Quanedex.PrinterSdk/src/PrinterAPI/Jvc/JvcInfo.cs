/*
 * Plain data classes filled from native buffers: JvcPrinterStatus by Cx7000Sdk.ReadPosition and
 * JvcInquiryData by Cx7000Sdk.StandardInquiry.
 */
namespace Quanedex.PrinterSdk.PrinterAPI.Jvc
{
    /// <summary>
    /// CardPresent is false only when position byte 0 is 0x04. CardPosition and LoadMode are cast
    /// straight from buffer bytes, so values outside the enums are kept as plain numbers.
    /// </summary>
    internal class JvcPrinterStatus
    {
        public bool CardPresent { get; set; }
        public JvcCardPosition CardPosition { get; set; }
        public JvcLoadMode LoadMode { get; set; }
    }

    internal abstract class JvcInfo
    {
    }

    /// <summary>
    /// Ink details, with LotNumber defaulting to an empty string so it is never null.
    /// </summary>
    internal class JvcInkInfo : JvcInfo
    {
        public JvcInkCode JvcInkCode { get; set; }
        public string LotNumber { get; set; } = "";
        public int InkQuantity { get; set; }
        public int InkCapacity { get; set; }
    }

    /// <summary>
    /// String fields default to empty and hold trimmed ASCII when set from the inquiry buffer; the
    /// bool options are true only for a byte value of 1.
    /// </summary>
    internal class JvcInquiryData
    {
        public ContactOption MgOption { get; set; }
        public ContactOption IcContactOption { get; set; }
        public bool IcContactRWOption { get; set; }
        public bool IcAntenna { get; set; }
        public bool TurnOverUnitOption { get; set; }
        public bool BendRemedyHeatRollerOption { get; set; }
        public bool SecurityLockOption { get; set; }
        public bool Laminator { get; set; }
        public string ProductId { get; set; } = "";
        public string FirmwareVersion { get; set; } = "";
        public string LaminatorVersion { get; set; } = "";
        public string ThermalHeadInfo { get; set; } = "";
        public string ConfigVersion { get; set; } = "";
        public string TableVersion { get; set; } = "";
    }
}
