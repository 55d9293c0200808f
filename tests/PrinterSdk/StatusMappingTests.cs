/*
 * Pins the printer SDK helpers that turn vendor states and codes into a common ResponseKind and
 * DeviceStatus. Evolis minor and major states and return codes, Seaory response codes and Idp
 * module status bits are each fed through their mapping, and the result is compared. An unknown
 * Evolis code maps to Unknown, but an unlisted Seaory code throws.
 */
using Quanedex.PrinterSdk.Printer;
using Quanedex.PrinterSdk.PrinterAPI.Evolis;
using Quanedex.PrinterSdk.PrinterAPI.Idp;
using Xunit;
using EvolisHelpers = Quanedex.PrinterSdk.PrinterAPI.Evolis.Helpers;
using IdpHelpers = Quanedex.PrinterSdk.PrinterAPI.Idp.Helpers;
using SeaoryHelpers = Quanedex.PrinterSdk.PrinterAPI.Seaory.Helpers;

namespace solreVex.Tests.PrinterSdk;

public class StatusMappingTests
{
    /// <summary>
    /// Enum members are passed by name and resolved with Enum.Parse, so a renamed member fails the
    /// case with an ArgumentException instead of silently changing the value.
    /// </summary>
    [Theory]
    [InlineData("PrinterReady", DeviceStatus.Ready)]
    [InlineData("CfgFlip", DeviceStatus.Unknown)]
    public void EvolisMinorStateMapsToOneStatus(string minor, DeviceStatus expected) =>
        Assert.Equal(expected, EvolisHelpers.MapMinorState((MinorState)Enum.Parse(typeof(MinorState), minor)));

    [Theory]
    [InlineData("Ready", ResponseKind.Info)]
    [InlineData("Warning", ResponseKind.Warning)]
    [InlineData("Off", ResponseKind.Error)]
    public void EvolisMajorStateMapsToKind(string major, ResponseKind expected) =>
        Assert.Equal(expected, EvolisHelpers.MapMajorState((MajorState)Enum.Parse(typeof(MajorState), major)));

    /// <summary>
    /// 12345 is not a defined return code, and it still yields an Error response with Unknown
    /// status instead of an exception.
    /// </summary>
    [Theory]
    [InlineData((int)ReturnCode.Ok, ResponseKind.Info, DeviceStatus.Ready)]
    [InlineData((int)ReturnCode.PrinterEnocom, ResponseKind.Error, DeviceStatus.Offline)]
    [InlineData(12345, ResponseKind.Error, DeviceStatus.Unknown)]
    public void EvolisReturnCodeMapsToResponse(int code, ResponseKind kind, DeviceStatus status)
    {
        var response = EvolisHelpers.MapReturnCode(code);
        Assert.Equal((kind, status), (response.Kind, response.DeviceStatus));
    }

    /// <summary>
    /// The codes are passed as raw numbers. Each one must map to exactly the kind and status given.
    /// </summary>
    [Theory]
    [InlineData(0u, ResponseKind.Info, DeviceStatus.Ready)]
    [InlineData(65537u, ResponseKind.Error, DeviceStatus.HardwareProblem)]
    [InlineData(131073u, ResponseKind.Warning, DeviceStatus.RibbonLow)]
    public void SeaoryCodeMapsToResponse(uint code, ResponseKind kind, DeviceStatus status)
    {
        var response = SeaoryHelpers.MapResponseCode(code);
        Assert.Equal((kind, status), (response.Kind, response.DeviceStatus));
    }

    /// <summary>
    /// MapResponseCode is a switch expression without a fallback arm, so a code outside its arms
    /// surfaces as SwitchExpressionException.
    /// </summary>
    [Fact]
    public void SeaoryUnlistedCodeThrows() =>
        Assert.Throws<System.Runtime.CompilerServices.SwitchExpressionException>(() => SeaoryHelpers.MapResponseCode(65547u));

    /// <summary>
    /// ParseStatus reads the bit mask in the context of the module id. DeviceStatus combines as
    /// flags, so the 0x40 case with two bits set yields Ready | DoorOpen. Module 0x30 with bit 11
    /// set yields Unknown.
    /// </summary>
    [Theory]
    [InlineData(0x70, 1L << 16, DeviceStatus.Ready)]
    [InlineData(0x71, 1L << 32, DeviceStatus.MediaJam)]
    [InlineData(0x60, 1L, DeviceStatus.Busy)]
    [InlineData(0x40, (1L << 11) | (1L << 22), DeviceStatus.Ready | DeviceStatus.DoorOpen)]
    [InlineData(0x41, 1L << 54, DeviceStatus.RibbonEmpty)]
    [InlineData(0x20, 1L << 42, DeviceStatus.InputEmpty)]
    [InlineData(0x10, 1L << 25, DeviceStatus.InputLow)]
    [InlineData(0x30, 1L << 11, DeviceStatus.Unknown)]
    public void IdpStatusBitsMapToDeviceStatus(byte moduleId, long status, DeviceStatus expected) =>
        Assert.Equal(expected, IdpHelpers.MapDeviceStatus(IdpS70SdkConsts.ParseStatus(moduleId, status)));
}
