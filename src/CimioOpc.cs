/*
 * Configures a single asyncdlgp process for an OPC interface. Its settings cover the OPC server
 * and node, an optional redundant node, a watchdog tag and time, store-and-forward, and OPC HDA
 * history recovery. UpdateExecutableArgument joins each switch directly to its value with no
 * spaces, for example "-tcpserviceSVC-opcserverSRV-end", and writes the result to the first
 * process. AnalysisArgument reads those values back through GetArgument from every asyncdlgp
 * process, so the values from the last such process are the ones kept.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace BelneLia.CIMIO.API;

public class CimioOpc : CimioServer
{
    private string _OpcServer;
    private bool _ReadOnly;
    private string _WatchDogTag;
    private string _WatchDogMaxTime;
    private string _OpcServerNode;
    private string _RedundantOpcServerNode;
    private string _OpcHDANode;
    private string _OpcHDAServer;
    /// <summary>
    /// History recovery interval is held as text. It defaults to "1440" and is reset to "1440"
    /// whenever parsing yields an empty value.
    /// </summary>
    private string _HistoryRecoveryInterval;
    public CimioOpc()
    {
        OpcServer = "";
        OpcServerNode = "";
        RedundantOpcServerNode = "";
        OpcHDANode = "";
        OpcHDAServer = "";
        HistoryRecoveryInterval = Convert.ToString(1440);
    }

    public string OpcServer
    {
        get => _OpcServer;
        set => _OpcServer = value;
    }

    public bool ReadOnly
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => _ReadOnly;
        [param: MarshalAs(UnmanagedType.U1)]
        set => _ReadOnly = value;
    }

    public string WatchDogTag
    {
        get => _WatchDogTag;
        set => _WatchDogTag = value;
    }

    public string WatchDogMaxTime
    {
        get => _WatchDogMaxTime;
        set => _WatchDogMaxTime = value;
    }

    /// <summary>
    /// Only the empty string counts as not redundant, so a null RedundantOpcServerNode also returns
    /// true.
    /// </summary>
    public bool Redundant
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => RedundantOpcServerNode != "";
    }

    public string OpcServerNode
    {
        get => _OpcServerNode;
        set => _OpcServerNode = value;
    }

    public string RedundantOpcServerNode
    {
        get => _RedundantOpcServerNode;
        set => _RedundantOpcServerNode = value;
    }

    public string OpcHDANode
    {
        get => _OpcHDANode;
        set => _OpcHDANode = value;
    }

    public string OpcHDAServer
    {
        get => _OpcHDAServer;
        set => _OpcHDAServer = value;
    }

    public string HistoryRecoveryInterval
    {
        get => _HistoryRecoveryInterval;
        set => _HistoryRecoveryInterval = value;
    }

    /// <summary>
    /// Only Processes[0] receives the built string, so the list needs at least one entry.
    /// </summary>
    public override void UpdateExecutableArgument()
    {
        string Argument = null;
        base.UpdateExecutableArgument();
        Argument = "";
        Argument = Argument + "-tcpservice";
        Argument = Argument + DLGPService;
        // The node switch is left out when the node is null, empty or equal to the local host
        // name. The comparison with the host name is case-sensitive.
        if (OpcServerNode != null && OpcServerNode.Length != 0 && OpcServerNode != CimioApi.GetHostName())
        {
            Argument = Argument + "-nodename";
            Argument = Argument + OpcServerNode;
        }

        Argument = Argument + "-opcserver";
        Argument = Argument + OpcServer;
        if (Redundant)
        {
            Argument = Argument + "-alternatenodename";
            Argument = Argument + RedundantOpcServerNode;
        }

        if (ReadOnly)
            Argument = Argument + "-nowrite";
        // The watchdog tag is written only when it is not blank and is shorter than 256
        // characters.
        if (!(string.IsNullOrEmpty(WatchDogTag) || string.IsNullOrWhiteSpace(WatchDogTag)
                                                || WatchDogTag.Length == 0 || WatchDogTag.Length >= 256))
        {
            Argument = Argument + "-wdtag";
            Argument = Argument + WatchDogTag;
        }

        // The watchdog time is written whenever it is not blank, with no length limit.
        if (!(string.IsNullOrEmpty(WatchDogMaxTime) || string.IsNullOrWhiteSpace(WatchDogMaxTime) || WatchDogMaxTime.Length == 0))
        {
            Argument = Argument + "-wdmaxtime";
            Argument = Argument + WatchDogMaxTime;
        }

        // The case-insensitive search covers every value already appended. If a tag or server name
        // contains "-snfenabled", the switch is not added again.
        if (EnableStoreForward && Argument.ToLower().IndexOf("-snfenabled") < 0)
        {
            Argument = Argument + "-snfenabled";
        }

        // "-opchdanode" is always written, even when the node is empty. The "-opchdaserver" switch
        // is written only for a non-empty server, and the server value itself is appended either
        // way.
        Argument = Argument + "-opchdanode";
        Argument = Argument + OpcHDANode;
        if (!string.IsNullOrEmpty(OpcHDAServer))
        {
            Argument = Argument + "-opchdaserver";
        }

        Argument = Argument + OpcHDAServer;
        Argument = Argument + "-historyrecoveryinterval";
        Argument = Argument + HistoryRecoveryInterval;
        // "-end" is added unless the text already contains "-end" in any letter case, for example
        // inside a node name such as "HOST-END".
        if (Argument.ToLower().IndexOf("-end") < 0)
        {
            Argument = Argument + "-end";
        }

        Processes[0].Argument = Argument;
    }

    public override string GetInterfaceDescription()
    {
        return "CIMIO for OPC interface";
    }

    /// <summary>
    /// Replaces the list with one editable DLGP process whose status is unknown and whose argument
    /// is empty.
    /// </summary>
    protected override void GenerateDefaultProcess()
    {
        CimioProcess DLGP = null;
        Processes.Clear();
        DLGP = new CimioProcess();
        DLGP.Argument = "";
        DLGP.AutoGenerated = false;
        DLGP.Editable = true;
        DLGP.Executable = "asyncdlgp.exe";
        DLGP.Name = "DLGP Process";
        DLGP.Service = DLGPService;
        DLGP.Status = CimioProcessStatus.ProcessUnknown;
        Processes.Add(DLGP);
    }

    /// <summary>
    /// The loop does not break, so every asyncdlgp process is parsed and each one overwrites the
    /// properties set by the one before.
    /// </summary>
    protected override void AnalysisArgument()
    {
        List<string> Arguments = null;
        int i = 0;
        while (i < Processes.Count)
        {
            if (Processes[i].Executable.ToLower().Contains("asyncdlgp"))
            {
                Arguments = new List<string>();
                Arguments.Add("-tcpservice");
                Arguments.Add("-nodename");
                Arguments.Add("-opcserver");
                Arguments.Add("-alternatenodename");
                Arguments.Add("-nowrite");
                Arguments.Add("-wdtag");
                Arguments.Add("-wdmaxtime");
                Arguments.Add("-snfenabled");
                Arguments.Add("-opchdanode");
                Arguments.Add("-opchdaserver");
                Arguments.Add("-historyrecoveryinterval");
                Arguments.Add("-end");
                OpcServerNode = GetArgument("-nodename", Processes[i].Argument, Arguments);
                OpcServer = GetArgument("-opcserver", Processes[i].Argument, Arguments);
                RedundantOpcServerNode = GetArgument("-alternatenodename", Processes[i].Argument, Arguments);
                // ReadOnly is only ever set to true here and is never reset to false when
                // "-nowrite" is absent.
                if (Processes[i].Argument.ToLower().Contains("-nowrite"))
                    ReadOnly = true;
                // "-wdmaxtime" is read only when "-wdtag" is also present. Without the tag, both
                // watchdog values keep what they held before.
                if (Processes[i].Argument.ToLower().Contains("-wdtag"))
                {
                    WatchDogTag = GetArgument("-wdtag", Processes[i].Argument, Arguments);
                    if (Processes[i].Argument.ToLower().Contains("-wdmaxtime"))
                        WatchDogMaxTime = GetArgument("-wdmaxtime", Processes[i].Argument, Arguments);
                }

                // WdMaxTime and WdTag are copied on every pass, even when the watchdog values were
                // not updated in this pass.
                WdMaxTime = WatchDogMaxTime;
                WdTag = WatchDogTag;
                OpcHDANode = GetArgument("-opchdanode", Processes[i].Argument, Arguments);
                OpcHDAServer = GetArgument("-opchdaserver", Processes[i].Argument, Arguments);
                HistoryRecoveryInterval = GetArgument("-historyrecoveryinterval", Processes[i].Argument, Arguments);
                if (string.IsNullOrEmpty(HistoryRecoveryInterval))
                {
                    HistoryRecoveryInterval = Convert.ToString(1440);
                }
            }

            i = i + 1;
        }
    }
}
