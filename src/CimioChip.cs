/*
 * Holds the settings for a CIM-IO interface that runs four processes: one DLGP process and three
 * DIOP processes for read, write and unsolicited traffic. The class converts those settings to and
 * from command-line switches. GenerateDefaultProcess fills Processes in a fixed order and derives
 * each DIOP service name from DLGPService. UpdateExecutableArgument depends on that order, indexes
 * 0 to 3, to give every process the same switch string plus its own "-s" service. AnalysisArgument
 * reads the settings back from the first process whose executable name contains "cimio_chip_dlgp".
 */
namespace BelneLia.CIMIO.API;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class CimioChip : CimioServer
{
    private int _DebugLevel;
    private int _UnitNumber;
    private int _UserID;
    private int _NumberOfLists;
    /// <summary>
    /// Only a one-character delimiter is written or read as "-m". A value of any other length is
    /// left out of the argument string, and one read back is ignored.
    /// </summary>
    private string _IOTagDelimiter;
    private int _Timeout;
    private bool _ModifyException;
    private bool _DataGapFlag;
    private bool _LoadBalancingFlag;
    private bool _OutputToConsole;
    private bool _ForkDIOPs;

    /// <summary>
    /// These defaults stay in place until a setter or AnalysisArgument replaces them. With these
    /// defaults the "-c" and "-f" flags are on and the "-x", "-g" and "-l" flags are off.
    /// </summary>
    public CimioChip()
    {
        _DebugLevel = 0;
        _UnitNumber = 1;
        _UserID = 33;
        _NumberOfLists = 50;
        _IOTagDelimiter = ":";
        _Timeout = 50;
        _ModifyException = false;
        _DataGapFlag = false;
        _LoadBalancingFlag = false;
        _OutputToConsole = true;
        _ForkDIOPs = true;
    }

    public int DebugLevel
    {
        get => _DebugLevel;
        set => _DebugLevel = value;
    }

    public int UnitNumber
    {
        get => _UnitNumber;
        set => _UnitNumber = value;
    }

    public int UserID
    {
        get => _UserID;
        set => _UserID = value;
    }

    public int NumberOfLists
    {
        get => _NumberOfLists;
        set => _NumberOfLists = value;
    }

    public string IOTagDelimiter
    {
        get => _IOTagDelimiter;
        set => _IOTagDelimiter = value;
    }

    public int Timeout
    {
        get => _Timeout;
        set => _Timeout = value;
    }

    public bool ModifyException
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => _ModifyException;
        [param: MarshalAs(UnmanagedType.U1)]
        set => _ModifyException = value;
    }

    public bool DataGapFlag
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => _DataGapFlag;
        [param: MarshalAs(UnmanagedType.U1)]
        set => _DataGapFlag = value;
    }

    public bool LoadBalancingFlag
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => _LoadBalancingFlag;
        [param: MarshalAs(UnmanagedType.U1)]
        set => _LoadBalancingFlag = value;
    }

    public bool OutputToConsole
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => _OutputToConsole;
        [param: MarshalAs(UnmanagedType.U1)]
        set => _OutputToConsole = value;
    }

    public bool ForkDIOPs
    {
        [return: MarshalAs(UnmanagedType.U1)]
        get => _ForkDIOPs;
        [param: MarshalAs(UnmanagedType.U1)]
        set => _ForkDIOPs = value;
    }

    /// <summary>
    /// With the constructor defaults, the shared part of the string is "-d 0 -u 1 -i 33 -n 50 -t 50
    /// -m : -c -f". Each process then gets that part plus " -s " and its own service, for example
    /// "-d 0 ... -f -s READSVC".
    /// </summary>
    public override void UpdateExecutableArgument()
    {
        string Argument = null, ReadDIOPArgument, WriteDIOPArgument, UnsolDIOPArgument;

        base.UpdateExecutableArgument();
        Argument = "";
        Argument = Argument + "-d " + Convert.ToString(_DebugLevel);
        Argument = Argument + " -u " + Convert.ToString(_UnitNumber);
        Argument = Argument + " -i " + Convert.ToString(_UserID);
        Argument = Argument + " -n " + Convert.ToString(_NumberOfLists);
        Argument = Argument + " -t " + Convert.ToString(_Timeout);
        if (_IOTagDelimiter.Length == 1)
            Argument = Argument + " -m " + _IOTagDelimiter;
        if (_ModifyException)
            Argument = Argument + " -x";
        if (_DataGapFlag)
            Argument = Argument + " -g";
        if (_LoadBalancingFlag)
            Argument = Argument + " -l";
        if (_OutputToConsole)
            Argument = Argument + " -c";
        if (_ForkDIOPs)
            Argument = Argument + " -f";
        // The four argument strings share every setting and differ only in the "-s" service added
        // next.
        ReadDIOPArgument = Argument;
        WriteDIOPArgument = Argument;
        UnsolDIOPArgument = Argument;
        // Processes must hold at least four entries, in the order GenerateDefaultProcess creates
        // them. Fewer entries make the index access throw.
        Argument = Argument + " -s " + Processes[0].Service;
        ReadDIOPArgument = ReadDIOPArgument + " -s " + Processes[1].Service;
        WriteDIOPArgument = WriteDIOPArgument + " -s " + Processes[2].Service;
        UnsolDIOPArgument = UnsolDIOPArgument + " -s " + Processes[3].Service;
        Processes[0].Argument = Argument;
        Processes[1].Argument = ReadDIOPArgument;
        Processes[2].Argument = WriteDIOPArgument;
        Processes[3].Argument = UnsolDIOPArgument;
        // DLGPService is taken from the first process, so a service name edited on that process
        // becomes DLGPService.
        DLGPService = Processes[0].Service;
    }

    public override string GetInterfaceDescription()
    {
        return "CIM-IO for FCH";
    }

    /// <summary>
    /// Reverses UpdateExecutableArgument by filling the properties from the argument string of the
    /// first DLGP process it finds. Every known switch is passed to GetArgument together with the
    /// switch wanted.
    /// </summary>
    protected override void AnalysisArgument()
    {
        List<string> Arguments = null;
        int iProcess;
        string DebugLevelArgument, UnitNumberArgument, UserIDArgument, NumberOfListsArgument, IOTagDelimiterArgument, TimeoutArgument;
        iProcess = 0;
        while (iProcess < Processes.Count)
        {
            if (Processes[iProcess].Executable.ToLower().Contains("cimio_chip_dlgp"))
            {
                Arguments = new List<string>();
                Arguments.Add("-d");
                Arguments.Add("-u");
                Arguments.Add("-i");
                Arguments.Add("-n");
                Arguments.Add("-m");
                Arguments.Add("-g");
                Arguments.Add("-l");
                Arguments.Add("-c");
                Arguments.Add("-f");
                Arguments.Add("-s");
                Arguments.Add("-t");
                Arguments.Add("-x");
                // Each value is trimmed before it is parsed. For example, " 50 " becomes "50".
                TimeoutArgument = GetArgument("-t", Processes[iProcess].Argument, Arguments).Trim();
                DebugLevelArgument = GetArgument("-d", Processes[iProcess].Argument, Arguments).Trim();
                UnitNumberArgument = GetArgument("-u", Processes[iProcess].Argument, Arguments).Trim();
                UserIDArgument = GetArgument("-i", Processes[iProcess].Argument, Arguments).Trim();
                NumberOfListsArgument = GetArgument("-n", Processes[iProcess].Argument, Arguments).Trim();
                IOTagDelimiterArgument = GetArgument("-m", Processes[iProcess].Argument, Arguments).Trim();
                // A value that does not parse as an integer, including an empty one, is ignored,
                // and the property keeps its previous value. For example, "-t abc" leaves Timeout
                // unchanged.
                try
                {
                    Timeout = Convert.ToInt32(TimeoutArgument);
                }
                catch (Exception)
                {
                }

                try
                {
                    DebugLevel = Convert.ToInt32(DebugLevelArgument);
                }
                catch (Exception)
                {
                }

                try
                {
                    UnitNumber = Convert.ToInt32(UnitNumberArgument);
                }
                catch (Exception)
                {
                }

                try
                {
                    UserID = Convert.ToInt32(UserIDArgument);
                }
                catch (Exception)
                {
                }

                try
                {
                    NumberOfLists = Convert.ToInt32(NumberOfListsArgument);
                }
                catch (Exception)
                {
                }

                // Applies the same one-character rule as UpdateExecutableArgument, so "-m ::"
                // leaves the current delimiter in place.
                if (IOTagDelimiterArgument.Trim().Length == 1)
                    IOTagDelimiter = IOTagDelimiterArgument.Trim();
                // Each switch must stand as a word of its own, so a service name containing "-c"
                // does not set the flag.
                string paddedArgument = " " + Processes[iProcess].Argument + " ";
                // The numeric settings keep their old value when their switch is missing, but each
                // flag is always reassigned: an absent switch sets the flag to false.
                ModifyException = paddedArgument.Contains(" -x ");
                DataGapFlag = paddedArgument.Contains(" -g ");
                LoadBalancingFlag = paddedArgument.Contains(" -l ");
                OutputToConsole = paddedArgument.Contains(" -c ");
                ForkDIOPs = paddedArgument.Contains(" -f ");
                // Stops at the first matching process, so any later DLGP entries are never read.
                break;
            }

            iProcess = iProcess + 1;
        }
    }

    /// <summary>
    /// Clears the list and adds four processes in a fixed order: DLGP, read, write, unsolicited.
    /// UpdateExecutableArgument relies on that order through indexes 0 to 3.
    /// </summary>
    protected override void GenerateDefaultProcess()
    {
        CimioProcess readdiops, writediops, unsoldiops;
        CimioProcess dlgp_process = null;
        Processes.Clear();
        dlgp_process = new CimioProcess();
        dlgp_process.Name = "CIMIO CHIP DLGP";
        dlgp_process.Service = DLGPService;
        dlgp_process.Executable = "cimio_chip_dlgp.exe";
        Processes.Add(dlgp_process);
        readdiops = new CimioProcess();
        readdiops.Name = "CIMIO CHIP READ DIOP";
        // The DIOP service names are derived from DLGPService, so DLGPService must be set before
        // this runs.
        readdiops.Service = GetDIOPReadService();
        readdiops.Executable = "cimio_chip_diop_read.exe";
        Processes.Add(readdiops);
        writediops = new CimioProcess();
        writediops.Name = "CIMIO CHIP WRITE DIOP";
        writediops.Service = GetDIOPWriteService();
        writediops.Executable = "cimio_chip_diop_write.exe";
        Processes.Add(writediops);
        unsoldiops = new CimioProcess();
        unsoldiops.Name = "CIMIO CHIP UNSOL DIOP";
        unsoldiops.Service = GetDIOPUnsolService();
        unsoldiops.Executable = "cimio_chip_diop_unsol.exe";
        Processes.Add(unsoldiops);
    }

    /// <summary>
    /// Keeps at most the last 11 characters of DLGPService before adding "READ", capping the result
    /// at 15 characters. For example, "CIMIOCHIPSERVICE1" (17) becomes "HIPSERVICE1READ". A null
    /// DLGPService throws.
    /// </summary>
    private string GetDIOPReadService()
    {
        string rt = null;
        rt = DLGPService;
        if (rt.Length > 11)
            rt = rt.Substring(rt.Length - 11);
        rt = rt + "READ";
        return rt;
    }

    /// <summary>
    /// Keeps at most the last 10 characters and adds "WRITE", for a result of 15 characters at
    /// most. For example, "DLGPSERVICE" (11 characters) becomes "LGPSERVICEWRITE". A null
    /// DLGPService throws.
    /// </summary>
    private string GetDIOPWriteService()
    {
        string rt = null;
        rt = DLGPService;
        if (rt.Length > 10)
            rt = rt.Substring(rt.Length - 10);
        rt = rt + "WRITE";
        return rt;
    }

    /// <summary>
    /// Uses the same 10-character trim as the write name but adds "UNSOL". A short name is kept
    /// whole, so "CHIP1" becomes "CHIP1UNSOL".
    /// </summary>
    private string GetDIOPUnsolService()
    {
        string rt = null;
        rt = DLGPService;
        if (rt.Length > 10)
            rt = rt.Substring(rt.Length - 10);
        rt = rt + "UNSOL";
        return rt;
    }
}
