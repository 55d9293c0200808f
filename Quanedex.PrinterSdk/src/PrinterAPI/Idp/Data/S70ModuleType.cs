namespace Quanedex.PrinterSdk.PrinterAPI.Idp.Data
{
    /// <summary>
    /// Stand-in for the SDK's module type: the high nibble of a module id (see
    /// IdpS70SdkConsts.DEV_*). Unknown is any other nibble.
    /// </summary>
    internal enum S70ModuleType
    {
        Unknown = 0x00,
        Hopper = 0x10,
        MultiHopper = 0x20,
        Printer = 0x40,
        Laminator = 0x50,
        Flipper = 0x60,
        Stacker = 0x70,
    }

    /// <summary>
    /// Stand-in for the SDK's card side of CardIn/CardOut (SMART70_LEFTSIDE / SMART70_RIGHTSIDE).
    /// </summary>
    internal enum CardInsertionSide
    {
        Left = 0x00,
        Right = 0x01,
    }
}
