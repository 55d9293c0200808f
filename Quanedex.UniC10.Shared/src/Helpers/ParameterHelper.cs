/*
 * Extension methods turn serial-port StopBits and Parity values into one-byte codes, and any value
 * not listed throws ArgumentOutOfRangeException.
 */
using System.IO.Ports;

namespace Quanedex.UniC10.Shared.Helpers;

public static class ParameterHelper
{
    /// <summary>
    /// The codes differ from the enum's own numbers: StopBits.One, whose value is 1, becomes 0x02,
    /// and Parity.None, whose value is 0, becomes 0xFF.
    /// </summary>
    public static byte ToByte( this StopBits stopBit ) => stopBit switch
    {
        StopBits.None => 0xFF,
        StopBits.One => 0x02,
        StopBits.Two => 0x0,
        StopBits.OnePointFive => 0x1,
        _ => throw new ArgumentOutOfRangeException( nameof(stopBit), stopBit, null )
    };
    public static byte ToByte( this Parity parity ) => parity switch
    {
        Parity.None => 0xFF,
        Parity.Odd => 0x1,
        Parity.Even => 0x2,
        Parity.Mark => 0x3,
        Parity.Space => 0x0,
        _ => throw new ArgumentOutOfRangeException( nameof(parity), parity, null )
    };
}
