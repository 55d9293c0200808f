/*
 * Starts EncoderTcpStreamServer on a free loopback port and talks to it with serialized
 * UnicCommand objects. A first client sends an unknown function and must find its connection
 * closed while the server keeps running. A second client connects the reader, prepares badge.xml
 * and codes the same card data twice, expecting two different UIDs. Cancelling the token ends
 * RunAsync, which the test awaits before disposing the server.
 */
using System.Net;
using System.Net.Sockets;
using Microsoft.Extensions.Logging.Abstractions;
using Quanedex.UniC10.Direct;
using Quanedex.UniC10.Shared.DataStructures;
using Quanedex.UniC10.Shared.Helpers;
using Quanedex.UniC10.Shared.Results;
using solreVex.Tests.Shared;
using Xunit;

namespace solreVex.Tests.Devices;

/// <summary>The coding engine keeps its reader and commissions process-wide, so its tests run alone.</summary>
[Collection(WorkingDirectoryCollection.Name)]
public class EncoderServerTests
{
    [Fact]
    public async Task TcpServerCodesCardsWithFreshUids()
    {
        // Port 0 asks the OS for an unused port, and the listener is stopped so the server can
        // bind that port.
        var free = new TcpListener(IPAddress.Loopback, 0);
        free.Start();
        var port = ((IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        using var cts = new CancellationTokenSource();
        var server = new EncoderTcpStreamServer(NullLogger.Instance, "127.0.0.1", port);
        var run = server.RunAsync(cts.Token);
        // Retries while the server is not listening yet, every 100 ms. Once i reaches 50 the
        // filter no longer catches, so the 51st failure is thrown.
        async Task<TcpClient> Connect()
        {
            for (var i = 0; ; i++)
                try { return new TcpClient("127.0.0.1", port); }
                catch (SocketException) when (i < 50) { await Task.Delay(100); }
        }

        // a command that throws drops only its own client; the server waits for the next one
        using (var bad = await Connect())
        {
            await SerializationHelper.WriteAsync(bad.GetStream(), new UnicCommand { FunctionName = "Nope", Parameters = [] }, cts.Token);
            // ReadAsync returning 0 bytes means the server closed this connection.
            Assert.Equal(0, await bad.GetStream().ReadAsync(new byte[1], 0, 1));
        }
        await Task.Delay(500); // the server stops that client's listener before it opens the next one
        using (var client = await Connect())
        {
            var stream = client.GetStream();
            // Each call writes one command and reads one typed reply on the same stream, so calls
            // must not overlap.
            async Task<T> Call<T>(string function, params object[] parameters)
            {
                await SerializationHelper.WriteAsync(stream, new UnicCommand { FunctionName = function, Parameters = parameters }, cts.Token);
                return (await SerializationHelper.ReadAsync<T>(stream, cts.Token))!;
            }

            Assert.True(await Call<UnicResult>("ConnectReader", "Serial RFID Reader", 3));
            // The cast to object passes the string array as a single parameter. Without it, the
            // string[] would itself become the params object[] array.
            Assert.True(await Call<UnicResult<Commission>>("PrepareCoding", (object)new[] { Path.Combine(EncodingTests.Data, "badge.xml") }));
            var card = new CodingData { CardId = "42", VarData = [new() { Name = "Company", Type = VarDataType.Dec, MaxValue = "65535", Value = "4711" }, new() { Name = "Name", Type = VarDataType.Ascii, MaxValue = "16", Value = "Alice" }] };
            var first = await Call<UnicResult<CodingData>>("SyncCode", card);
            var second = await Call<UnicResult<CodingData>>("SyncCode", card);

            Assert.True(first, first.StatusMessage);
            Assert.Matches("^[0-9A-F]{8}$", first.Data!.CardUid);
            Assert.NotEqual(first.Data.CardUid, second.Data!.CardUid);
            // Cancelling inside the using block lets RunAsync finish, so the await below
            // completes.
            cts.Cancel();
        }

        await run;
        server.Dispose();
    }
}
