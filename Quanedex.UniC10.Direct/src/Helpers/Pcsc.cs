/*
 * Lists PC/SC smart card readers through winscard. A context is established first.
 * SCardListReaders is then called twice: once to learn the buffer length in characters and once to
 * fill the buffer. The filled multi-string is split into names. Once the context exists, every
 * path releases it in finally. Each failure returns the status code with the system's text for it
 * and an empty array.
 */
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Text;
using Quanedex.UniC10.Shared.Results;

namespace Quanedex.UniC10.Direct.Helpers;

internal static class Pcsc
{
	// From WinSCard.h
	private const string LIB_NAME = "winscard.dll";
	private const int SCARD_S_SUCCESS = 0;
	private const int SCARD_SCOPE_USER = 0;
	private const int SCARD_SCOPE_TERMINAL = 1;
	private const int SCARD_SCOPE_SYSTEM = 2;

	[DllImport(LIB_NAME, CharSet = CharSet.Unicode)]
	private static extern int SCardEstablishContext(int dwContext, nint pcReserved1, nint pcReserved2, out nint phContext);

	[DllImport(LIB_NAME, CharSet = CharSet.Unicode)]
	private static extern int SCardListReaders(nint hContext, nint mszGroups, [Out] char[]? mszReaders, ref uint pcchReaders);

	[DllImport(LIB_NAME, CharSet = CharSet.Unicode)]
	private static extern int SCardReleaseContext(nint hContext);

	[DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
	private static extern uint FormatMessage(uint dwFlags, nint lpSource, uint dwMessageId, uint dwLanguageId, StringBuilder lpBuffer, int nSize, nint[]? arguments);

	private const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
	private const uint FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;

	public static UnicResult<string[]> GetPcscDevices()
	{
		// User scope is used. The out handle is only valid when the call succeeds, so the early
		// return happens before the try and no release is attempted.
		int rc = SCardEstablishContext(SCARD_SCOPE_USER, nint.Zero, nint.Zero, out var hContext);
		if (rc != SCARD_S_SUCCESS)
		{
			return new()
			{
				IsSuccess = false,
				StatusCode = rc,
				StatusMessage = GetWin32ErrorMessage(rc),
				Data = []
			};
		}

		try
		{
			uint charsReaders = 0;
			// Passing a null buffer makes the call report the required length in charsReaders,
			// trailing terminators included.
			rc = SCardListReaders(hContext, nint.Zero, null, ref charsReaders);
			if (rc != SCARD_S_SUCCESS)
			{
				return new()
				{
					IsSuccess = false,
					StatusCode = rc,
					StatusMessage = GetWin32ErrorMessage(rc),
					Data = []
				};
			}

			char[] buffer = new char[charsReaders];
			rc = SCardListReaders(hContext, nint.Zero, buffer, ref charsReaders);
			if (rc != SCARD_S_SUCCESS)
			{
				return new()
				{
					IsSuccess = false,
					StatusCode = rc,
					StatusMessage = GetWin32ErrorMessage(rc),
					Data = []
				};
			}

			// The list is a sequence of names, each ending in a null character, with an extra null
			// at the end. For example, "A\0B\0\0" splits into ["A", "B"] because the empty entries
			// are dropped.
			string[] readers = new string(buffer).Split('\0', StringSplitOptions.RemoveEmptyEntries);
			return new()
			{
				IsSuccess = true,
				StatusCode = rc,
				StatusMessage = GetWin32ErrorMessage(rc),
				Data = readers
			};
		}
		finally
		{
			rc = SCardReleaseContext(hContext);
		}
	}

	/// <summary>
	/// Looks up the system message table for the code. Unknown codes leave the buffer empty, which
	/// gives "". Trim removes the trailing line break that system messages end with.
	/// </summary>
	private static string GetWin32ErrorMessage(int errorCode)
	{
		StringBuilder errorMessage = new(1024);
		FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, nint.Zero, (uint)errorCode, 0, errorMessage, errorMessage.Capacity, null);
		return errorMessage.ToString().Trim();
	}
}
