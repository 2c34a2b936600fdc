// Stands in for the device.
using System.Collections.Concurrent;
using Garretor.Comms.Accessors;
using Garretor.Comms.Communicators;

namespace Garretor.Comms.Stubs;

public class MemoryCommunicator<TAddress, TEle> : INoInteractionCommunicator<TAddress, TEle>
{
    private readonly ConcurrentDictionary<TAddress, object> _data = new();

    public void SetData<T>(TAddress address, T value, bool immediately) => _data[address] = value;

    public ExecuteResult<T> GetData<T>(TAddress address, bool immediately) =>
        _data.TryGetValue(address, out var value)
            ? new(ExecuteCode.Success, (T)value)
            : new(ExecuteCode.Failed, default);
}
