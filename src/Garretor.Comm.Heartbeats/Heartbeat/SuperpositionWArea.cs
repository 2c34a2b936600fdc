/*
 * Runs a counter-style heartbeat. The local side writes a rising ushort to the local address, and
 * the remote side counts as alive only while the value at the remote address keeps changing. The
 * two overrides share the last remote value and the time it last changed. The remote side is
 * marked offline when no change is seen for more than Config.Timeout seconds.
 */
using System;
using Garretor.Comms.Accessors;
using Garretor.Comms.Communicators;
using Microsoft.Extensions.Logging;

namespace Garretor.Comms.Heartbeats;

/// <summary>
/// 叠加式带标识区域的心跳
/// </summary>
public class SuperpositionWArea<TAddress, TEle> : HeartBase<TAddress, TEle, ushort>
{
    public SuperpositionWArea(INoInteractionCommunicator<TAddress, TEle> noInteractionCommunicator,
        HeartbeatConfig<TAddress> config, ILogger<SuperpositionWArea<TAddress, TEle>> logger)
        : base(noInteractionCommunicator, config, logger)
    {
        // The first refresh writes 2, not 1.
        _lastLocalIndex = 1;
    }    

    /// <summary>
    /// Null until the first successful read. That read only sets a baseline and raises no event.
    /// </summary>
    private ushort? _lastRemoteIndex;

    private DateTime _lastTimeRemoteHeartbeat;

    private ushort _lastLocalIndex;

    protected override void OnRefreshLocalHeartbeat()
    {
        // Wraps from 65535 back to 1 and skips 0.
        if (_lastLocalIndex < ushort.MaxValue)
        {
            _lastLocalIndex++;
        }
        else
        {
            _lastLocalIndex = 1;
        }
        
        base.NoInteractionCommunicator.SetData(base.Config.LocalAddress, _lastLocalIndex, true);
        
        base.OnLocalSignalChanged(_lastLocalIndex);
    }

    protected override void OnCheckRemoteHeartbeat()
    {
        ExecuteResult<ushort> remoteLatestValue = base.NoInteractionCommunicator.GetData<ushort>(
            base.Config.RemoteAddress, true);

        if (remoteLatestValue.Code == ExecuteCode.Success)
        {
            //首次
            if (_lastRemoteIndex == null)
            {
                _lastRemoteIndex = remoteLatestValue.Result;
                // Until this is set, the field holds DateTime.MinValue, so failed early reads pass
                // the timeout right away.
                _lastTimeRemoteHeartbeat = DateTime.Now;
            }
            else
            {
                if (_lastRemoteIndex != remoteLatestValue.Result)
                {
                    _lastRemoteIndex = remoteLatestValue.Result;
                    base.OnRemoteSignalChanged(_lastRemoteIndex.Value);
                    _lastTimeRemoteHeartbeat = DateTime.Now;
                    // The online event fires only on the change from offline to online.
                    if (base.RemoteIsOnline == false)
                    {
                        base.RemoteIsOnline = true;
                        base.OnRemoteOnLine();
                    }
                    else
                    {
                        base.RemoteIsOnline = true;
                    }
                }
            }
        }

        // This runs even when the read failed. While timed out, the warning and the offline event
        // repeat on every check.
        if ((DateTime.Now - _lastTimeRemoteHeartbeat).TotalSeconds > base.Config.Timeout)
        {
            base.RemoteIsOnline = false;
            
            base.Logger.LogWarning("远端心跳超时.");
            base.OnRemoteOffLine();
        }
    }
}
