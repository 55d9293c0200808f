using System.Text.Json;
using Quanedex.UniC10.Direct.Helpers;
using Quanedex.UniC10.Shared.Helpers;
using Quanedex.UniC10.Shared.Results;
using Microsoft.Extensions.Logging;

namespace Quanedex.UniC10.Direct;

public abstract class EncoderServer(ILogger logger) : IDisposable
{
	protected readonly ILogger Logger = logger;
	private readonly Encoder _encoder = new();

	public async Task RunAsync(CancellationToken ct)
	{
		while (!ct.IsCancellationRequested)
		{
			try
			{
				Stream stream = await WaitForConnectionAsync(ct);

				// The actual work begins
				await HandleClientAsync(stream, ct);

				// Loop to wait for next client to connect after handling has finished
			}
			catch (OperationCanceledException ex)
			{
				// The server is shutting down
				Logger.LogInformation("{msg}", ex.Message);
			}
			catch (IOException)
			{
				// Broken Pipe: The client has just disconnected.
				Logger.LogInformation("Connection to client dropped.");
			}
			catch (Exception ex)
			{
				Logger.LogInformation("Exception in server: {0}", ex.Message);
				continue;
			}
			finally
			{
				// Cleanup the current pipe and wait for the next client to connect
				ClearConnection();
			}
		}
	}

	private async Task HandleClientAsync(Stream sourceStream, CancellationToken ct)
	{
		Logger.LogInformation("Client connected.");

		while (!ct.IsCancellationRequested && sourceStream.CanRead)
		{
			UnicCommand command = await SerializationHelper.ReadAsync<UnicCommand>(sourceStream, ct);
			Logger.LogInformation("Command: {cmd}", command.FunctionName);
			object result = _encoder.ExecCommand(command) ?? throw new InvalidOperationException("Got null from invoked function.");
			Logger.LogInformation("Result: {res}", result);

			await SerializationHelper.WriteAsync(sourceStream, result, ct);
		}
	}

	public void Dispose()
	{
		// Teardown: disconnect reader
		_encoder.DisconnectReader();
	}

	protected abstract Task<Stream> WaitForConnectionAsync(CancellationToken ct);
	protected abstract void ClearConnection();
}
