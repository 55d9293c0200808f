/*
 * Accepts one encoder client at a time over a named pipe and hands the stream to the base server
 * loop. WaitForConnectionAsync creates a fresh pipe, stores it in _server and waits on it.
 * ClearConnection must run before the next wait, because it disconnects and disposes that stored
 * pipe.
 */
using System.IO.Pipes;
using Microsoft.Extensions.Logging;

namespace Quanedex.UniC10.Direct;

public sealed class EncoderNamedPipeServer(ILogger logger, string pipeName) : EncoderServer(logger)
{
	private readonly string _pipeName = pipeName;
	/// <summary>
	/// Holds the pipe of the current connection between WaitForConnectionAsync and ClearConnection,
	/// and is null otherwise.
	/// </summary>
	private NamedPipeServerStream? _server;

	protected override async Task<Stream> WaitForConnectionAsync(CancellationToken ct)
	{
		Logger.LogInformation("Waiting for clients on Pipe '{name}' ...", _pipeName);
		_server = CreatePipe();
		await _server.WaitForConnectionAsync(ct);
		return _server;
	}

	protected override void ClearConnection()
	{
		if (_server is not null)
		{
			if (_server.IsConnected)
			{
				_server.Disconnect();
			}
			_server.Dispose();
			_server = null;
		}
	}

	private NamedPipeServerStream CreatePipe()
	{
		// UserInteractive is false when running as a Windows service, so only that case takes the
		// access-list branch.
		if (Environment.UserInteractive)
		{
			// Normal application: Use the Pipe given.
			return new NamedPipeServerStream(_pipeName,
				PipeDirection.InOut, 1,
				PipeTransmissionMode.Byte,
				PipeOptions.None, 256, 256);
		}

		// Windows service: Use the Pipe given. Let any desktop user connect.
		PipeSecurity permissions = new();
		var everyone = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.WorldSid, null);
		permissions.AddAccessRule(new PipeAccessRule(everyone,
			PipeAccessRights.ReadWrite, System.Security.AccessControl.AccessControlType.Allow));

		// The -1 asks for the maximum number of server instances, and the rule lets the world SID
		// read and write so other sessions can connect.
		return NamedPipeServerStreamAcl.Create(_pipeName,
			PipeDirection.InOut, -1,
			PipeTransmissionMode.Byte,
			PipeOptions.None, 256, 256, permissions,
			HandleInheritability.None, 0);
	}
}
