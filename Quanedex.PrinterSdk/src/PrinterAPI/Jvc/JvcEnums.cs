namespace Quanedex.PrinterSdk.PrinterAPI.Jvc
{
    // Stand-ins for the JVC CX command set's codes that ReadPosition and StandardInquiry return.

    /// <summary>
    /// Byte 7 of the ReadPosition buffer: the same stations as Cx7000Sdk.POS_*.
    /// </summary>
    internal enum JvcCardPosition
    {
        Retransfer = Cx7000Sdk.POS_RETRANSFER,
        ContactIc = Cx7000Sdk.POS_CONTACT_IC,
        ContactlessIc = Cx7000Sdk.POS_CONTACTLESS_IC,
        Magnet = Cx7000Sdk.POS_MAGNET,
        CardOutlet = Cx7000Sdk.POS_CARD_OUTLET,
    }

    /// <summary>
    /// Bit 0 of byte 1 of the ReadPosition buffer.
    /// </summary>
    internal enum JvcLoadMode
    {
        Hopper = 0,
        Manual = 1,
    }

    internal enum JvcInkCode
    {
        Unknown = 0,
    }

    /// <summary>
    /// An option byte of the StandardInquiry buffer.
    /// </summary>
    internal enum ContactOption
    {
        None = 0x00,
        Installed = 0x01,
    }
}
