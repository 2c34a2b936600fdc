/*
 * Holds the local and remote addresses that a heartbeat uses, its timeout, and its tick interval
 * in milliseconds.
 */
namespace Garretor.Comms.Heartbeats;

/// <summary>心跳配置</summary>
public class HeartbeatConfig<TAddress>
{
    public TAddress LocalAddress { get; set; }
    public TAddress RemoteAddress { get; set; }
    public double Timeout { get; set; } = 5;
    public int Interval { get; set; } = 1000;
}
