/*
 * Serves one encoder client at a time over TCP. Each wait starts a new listener on the parsed
 * address and port, and ClearConnection closes both the client and the listener. The port is
 * therefore not listening while the base loop sits between clients.
 */
using System.Net.Sockets;
using Microsoft.Extensions.Logging;
using System.Net;

namespace Quanedex.UniC10.Direct;

public class EncoderTcpStreamServer(ILogger logger, string address, int port) : EncoderServer(logger)
{
	private readonly string _address = address;
	private readonly int _port = port;
	private TcpClient? _client;
	private TcpListener? _listener;

	protected override async Task<Stream> WaitForConnectionAsync(CancellationToken ct)
	{
		IPAddress localIp = IPAddress.Parse(_address);
		Logger.LogInformation("Waiting for clients on TCP Port {port} ...", _port);
		// A listener is created for every connection, so the previous one must have been stopped
		// in ClearConnection or the bind to the same port fails.
		_listener = new TcpListener(localIp, _port);
		_listener.Start();

		// Block until we get a client who wants to connect
		var client = await _listener.AcceptTcpClientAsync(ct);
		_client = client;

		// The actual connection
		return _client.GetStream();
	}

	protected override void ClearConnection()
	{
		if (_client is not null)
		{
			_client.Close();
			_client.Dispose();
			_client = null;
		}
		if (_listener is not null)
		{
			_listener.Stop();
			_listener.Dispose();
			_listener = null;
		}
	}
}
