namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// Interface types that CimioServerFactory creates and recognises
    /// </summary>
    public enum CimioServerType
    {
        IUnknown,
        IOpc,
        IOpcUA,
        ISemAPI,
        IFch,
        IRni,
        IFoxApi,
        IOdx,
        IPI,
        IRSLinx,
        ISETCIM,
        IWestinghouse,
        IAcg10,
        ISimul,
        IODMCP,
        IOpcUASimul,
        IPD
    }

    /// <summary>
    /// Run state of a server, as its node's manager reports it
    /// </summary>
    public enum CimioServerStatus
    {
        Unknown,
        Stopped,
        PartiallyRunning,
        Running
    }

    /// <summary>
    /// Run state of one process of a server
    /// </summary>
    public enum CimioProcessStatus
    {
        ProcessUnknown,
        ProcessStopped,
        ProcessRunning
    }

    /// <summary>
    /// Role of a process, told by CimioProcess.GetProcessType from its executable
    /// </summary>
    public enum ProcessType
    {
        ProcessUnknown,
        ProcessDLGP,
        ProcessHistDLGP,
        ProcessDIOPRead,
        ProcessDIOPWrite,
        ProcessDIOPUnsol,
        ProcessScan,
        ProcessStore,
        ProcessForward
    }

    public enum OpcUaDiscoveryType
    {
        Server,
        Endpoint
    }

    public enum OpcUaSecureMode
    {
        SecureModeNone,
        SecureModeSign,
        SecureModeSignAndEncrypt
    }

    public enum TimestampSource
    {
        unknown,
        OpcUaServer,
        Device,
        InfoPlus21
    }

    public enum CimioOpcUaConnectionStatus
    {
    }

    public enum RNIDebugLevel
    {
        DEBUG_DEFAULT
    }

    public enum SemAPIDebugLevel
    {
        WARNING
    }

    public enum SFQueueMode
    {
        SFQueueModeNormal
    }
}
