/*
 * Declares reads and writes of typed values by address, where each read returns an ExecuteResult
 * that carries a success or failure code with the value.
 */
using Garretor.Comms.Accessors;

namespace Garretor.Comms.Communicators;

/// <summary>无交互通讯器</summary>
public interface INoInteractionCommunicator<TAddress, TEle>
{
    void SetData<T>(TAddress address, T value, bool immediately);

    ExecuteResult<T> GetData<T>(TAddress address, bool immediately);
}
