/*
 * Base class for a heartbeat. A timer runs the derived class's local refresh and then its remote
 * check on every tick, and subclasses report signal changes and online changes through the
 * protected raisers.
 */
using System;
using System.Threading;
using Garretor.Comms.Communicators;
using Microsoft.Extensions.Logging;

namespace Garretor.Comms.Heartbeats;

/// <summary>心跳基类</summary>
public abstract class HeartBase<TAddress, TEle, TSignal>(
    INoInteractionCommunicator<TAddress, TEle> communicator, HeartbeatConfig<TAddress> config, ILogger logger)
{
    /// <summary>
    /// The field keeps a reference to the timer, because a System.Threading.Timer that nothing
    /// references can be garbage-collected and stop ticking.
    /// </summary>
    private Timer _timer;

    protected INoInteractionCommunicator<TAddress, TEle> NoInteractionCommunicator { get; } = communicator;
    protected HeartbeatConfig<TAddress> Config { get; } = config;
    protected ILogger Logger { get; } = logger;
    public bool RemoteIsOnline { get; protected set; }

    public event Action<TSignal> LocalSignalChanged, RemoteSignalChanged;
    public event Action RemoteOnLine, RemoteOffLine;

    /// <summary>
    /// With a due time of 0, the first tick runs at once, and then one runs every Config.Interval
    /// milliseconds. Interval is read only once here, so changing it later does not change the
    /// running timer. Ticks run on thread-pool threads, so the event handlers also run on those
    /// threads.
    /// </summary>
    public void Start() =>
        _timer = new Timer(_ => { OnRefreshLocalHeartbeat(); OnCheckRemoteHeartbeat(); }, null, 0, Config.Interval);

    protected abstract void OnRefreshLocalHeartbeat();
    protected abstract void OnCheckRemoteHeartbeat();

    protected void OnLocalSignalChanged(TSignal signal) => LocalSignalChanged?.Invoke(signal);
    protected void OnRemoteSignalChanged(TSignal signal) => RemoteSignalChanged?.Invoke(signal);
    protected void OnRemoteOnLine() => RemoteOnLine?.Invoke();
    protected void OnRemoteOffLine() => RemoteOffLine?.Invoke();
}
