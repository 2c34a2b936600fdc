namespace Garretor.Comms.Accessors;

/// <summary>执行结果码</summary>
public enum ExecuteCode { Success, Failed }

/// <summary>执行结果</summary>
public record ExecuteResult<T>(ExecuteCode Code, T Result);
