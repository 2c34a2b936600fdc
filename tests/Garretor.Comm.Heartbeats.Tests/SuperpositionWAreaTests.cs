/*
 * Checks that a started SuperpositionWArea raises the online event and then the offline event, and
 * that it writes to the local address.
 */
using System.Threading;
using Garretor.Comms.Stubs;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace Garretor.Comms.Heartbeats.Tests;

public class SuperpositionWAreaTests
{
    [Fact]
    public void Start_RunsBothJobs()
    {
        var device = new MemoryCommunicator<int, ushort>();
        var heartbeat = new SuperpositionWArea<int, ushort>(device,
            new HeartbeatConfig<int> { LocalAddress = 1, RemoteAddress = 2, Interval = 20, Timeout = 0.2 },
            NullLogger<SuperpositionWArea<int, ushort>>.Instance);
        ManualResetEventSlim online = new(), offline = new();
        // Copies each local signal to the remote address until online fires. After that the remote
        // value stops changing, which lets offline follow.
        heartbeat.LocalSignalChanged += signal => { if (!online.IsSet) device.SetData(2, signal, true); };
        heartbeat.RemoteOnLine += online.Set;
        heartbeat.RemoteOffLine += offline.Set;
        heartbeat.Start();
        // Each wait gives up after 1000 ms, so a missing event fails the test instead of hanging
        // it.
        Assert.True(online.Wait(1000));
        Assert.True(offline.Wait(1000));
        Assert.False(heartbeat.RemoteIsOnline);
        // Reads back the value that the heartbeat stored at address 1, which must be greater than
        // 2.
        Assert.True(device.GetData<ushort>(1, true).Result > 2);
    }
}
