using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BelneLia.CIMIO.API
{
    public class CimioServer
    {
        /// <summary>
        /// Each of these fields backs exactly one public property of the same base name, with no
        /// checks in the accessors.
        /// </summary>
        private string m_Name                   ;
        private string m_DLGPService            ;
        private int m_DLGPPort                  ;
        private bool m_EnableStoreForward       ;
        private int m_ForwardServicePort        ;
        private bool m_HealthCheck              ;
        private string m_Password               ;
        private List<CimioProcess> m_Processes  ;
        private int m_ScanServicePort           ;
        private bool m_StartAtBoot              ;
        private string m_StoreFilePath          ;
        private int m_StoreServicePort          ;
        private string m_Username               ;
        private CimioServerStatus m_ServerStatus;
        private string m_historicDlgpService    ;
        private string m_serverNode;
        private int m_historicDLGPPort;
        /// <summary>
        /// The FW_, ST_ and SC_ string fields hold either the text "Default" or an option value
        /// kept as text, such as a timeout or the flag value "1".
        /// </summary>
        private string m_FW_Timeout;
        private string m_FW_MSGS;
        private string m_ST_Timeout;
        private string m_ST_NOTAGINFO;
        /// <summary>
        /// Whole-number store limits; the helper methods below give 72 and 0 as defaults and 1–8760
        /// and 0–1000000 as ranges, but nothing in this class enforces those ranges.
        /// </summary>
        private int m_ST_MaxTimeInQueue;
        private int m_ST_MaxQueueFileSize;
        private string m_SC_Timeout;
        private string m_SC_NOTAGINFO;
        private string m_SC_DEVICE;
        private string m_WdTag;
        private string m_WdTagDataType;
        private string m_WdMaxTime;
        private string m_WdLastCheckTime;
        private string m_WdLastCheckStatus;
        private string m_WdAlamLevel;
        private string m_WdValue;
        private string m_WdValueTimestamp;
        private string m_WdValueStatus;
        /// <summary>
        /// The put-permission flags start false and are reached through the properties whose names
        /// start with m_; InitFromBaseObjectNoAnalysis copies all three.
        /// </summary>
        private bool enablePutsOperations = false;
        private bool allowPutsToAllTags = false;
        private bool allowPutsToSomeTags = false;

        // MessageBox Wrapper
        private void DoMessageBox(string message, string caption)
        {
            MessageBox.Show(message);
        }
        
        // Default CimioServer CTOR
        public CimioServer()
        {
            // The process list is created first, so Processes is never null after construction
            // unless a caller assigns null through the setter.
            Processes = new List<CimioProcess>();
            Name = "";
            DLGPService = "";
            DLGPPort = 0;
            // Store-and-forward, health check and start at boot are all on for a new server.
            EnableStoreForward = true;
            HealthCheck = true;
            Password = "";
            StartAtBoot = true;
            // "Default" here is the sentinel that UpdateStoreProcessArgument compares against to
            // leave the path out of the argument line.
            StoreFilePath = "Default";
            FW_Timeout = "Default";
            FW_MSGS = "Default";
            ST_Timeout = "Default";
            ST_NOTAGINFO = "Default";
            // The integer store limits take their values from the default helpers, giving 72 and
            // 0.
            ST_MaxTimeInQueue = ST_MaxTimeInQueue_DEFAULT();
            ST_MaxQueueFileSize = ST_MaxQueueFileSize_DEFAULT();
            SC_Timeout = "Default";
            SC_NOTAGINFO = "Default";
            SC_DEVICE = "Default";
            // Only these three watchdog fields get empty strings; the other Wd fields stay null,
            // and all ports, including HistDLGPPort, stay 0.
            WdMaxTime = "";
            WdTag = "";
            WdTagDataType = "";

            Username = "";

            ServerStatus = CimioServerStatus.Unknown;
            HistDlgpService = "";
            ServerNode = "";
        }

        // Name
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        // DLGP Node
        public string DLGPService
        {
            get { return m_DLGPService; }
            set { m_DLGPService = value; }
        }

        // DLGP Port
        public int DLGPPort
        {
            get { return m_DLGPPort; }
            set { m_DLGPPort = value; }
        }

        // Enable Store & Forward
        public bool EnableStoreForward
        {
            // MarshalAs U1 makes the bool cross an interop boundary as a single byte; managed
            // callers see no difference.
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_EnableStoreForward; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_EnableStoreForward = value; }
        }

        // Forward Service Port
        public int ForwardServicePort
        {
            get { return m_ForwardServicePort; }
            set { m_ForwardServicePort = value; }
        }

        // HealthCheck
        public bool HealthCheck
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_HealthCheck; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_HealthCheck = value; }
        }
        
        // Password
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        // Processes
        public List<CimioProcess> Processes
        {
            // The setter swaps the list reference, while InitFromBaseObjectNoAnalysis clears and
            // refills the current list, so a null assigned here makes that method throw.
            get { return m_Processes; }
            set { m_Processes = value; }
        }
        
        // Scan Service Port
        public int ScanServicePort
        {
            get { return m_ScanServicePort; }
            set { m_ScanServicePort = value; }
        }

        // Start at Boot
        public bool StartAtBoot
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return m_StartAtBoot; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { m_StartAtBoot = value; }
        }
        
        // StoreFilePath
        public string StoreFilePath
        {
            get
            {
                return m_StoreFilePath;
            }
            set
            {
                m_StoreFilePath = value;
            }
        }
        
        // StoreServicePort
        public int StoreServicePort
        {
            get { return m_StoreServicePort; }
            set { m_StoreServicePort = value; }
        }

        // Username
        public string Username
        {
            get { return m_Username; }
            set { m_Username = value; }
        }
        
        // CIMIO Server Status
        public CimioServerStatus ServerStatus
        {
            get { return m_ServerStatus; }
            set { m_ServerStatus = value; }
        }

        public string HistDlgpService
        {
            get { return m_historicDlgpService; }
            set { m_historicDlgpService = value; }
        }

        public string ServerNode
        {
            get { return m_serverNode; }
            set { m_serverNode = value; }
        }

        public int HistDLGPPort
        {
            get { return m_historicDLGPPort; }
            set { m_historicDLGPPort = value; }
        }

        // Add more argument properties to CimioServer object
        public string FW_Timeout
        {
            get { return m_FW_Timeout; }
            set { m_FW_Timeout = value; }
        }

        public string FW_MSGS
        {
            get { return m_FW_MSGS; }
            set { m_FW_MSGS = value; }
        }

        public string ST_Timeout
        {
            get { return m_ST_Timeout; }
            set { m_ST_Timeout = value; }
        }

        public string ST_NOTAGINFO
        {
            get { return m_ST_NOTAGINFO; }
            set { m_ST_NOTAGINFO = value; }
        }

        public int ST_MaxTimeInQueue
        {
            get { return m_ST_MaxTimeInQueue; }
            set { m_ST_MaxTimeInQueue = value; }
        }

        public int ST_MaxQueueFileSize
        {
            get { return m_ST_MaxQueueFileSize; }
            set { m_ST_MaxQueueFileSize = value; }
        }

        public string SC_Timeout
        {
            get { return m_SC_Timeout; }
            set { m_SC_Timeout = value; }
        }

        public string SC_NOTAGINFO
        {
            get { return m_SC_NOTAGINFO; }
            set { m_SC_NOTAGINFO = value; }
        }

        public string SC_DEVICE
        {
            get { return m_SC_DEVICE; }
            set { m_SC_DEVICE = value; }
        }

        // Watchdog
        public string WdTag
        {
            get { return m_WdTag; }
            set { m_WdTag = value; }
        }
        public string WdTagDataType
        {
            get { return m_WdTagDataType; }
            set { m_WdTagDataType = value; }
        }
        public string WdMaxTime
        {
            get { return m_WdMaxTime; }
            set { m_WdMaxTime = value; }
        }
        public string WdLastCheckTime
        {
            get { return m_WdLastCheckTime; }
            set { m_WdLastCheckTime = value; }
        }
        public string WdLastCheckStatus
        {
            get { return m_WdLastCheckStatus; }
            set { m_WdLastCheckStatus = value; }
        }
        public string WdAlamLevel
        {
            get { return m_WdAlamLevel; }
            set { m_WdAlamLevel = value; }
        }
        public string WdValue
        {
            get { return m_WdValue; }
            set { m_WdValue = value; }
        }
        public string WdValueTimestamp
        {
            get { return m_WdValueTimestamp; }
            set { m_WdValueTimestamp = value; }
        }
        public string WdValueStatus
        {
            get { return m_WdValueStatus; }
            set { m_WdValueStatus = value; }
        }

        /// <summary>
        /// Public property whose name starts with m_; it reads and writes the private
        /// enablePutsOperations field.
        /// </summary>
        public bool m_enablePutsOperations
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return enablePutsOperations; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { enablePutsOperations = value; }
        }

        public bool m_allowPutsToAllTags
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return allowPutsToAllTags; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { allowPutsToAllTags = value; }
        }

        public bool m_allowPutsToSomeTags
        {
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            get { return allowPutsToSomeTags; }
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
            set { allowPutsToSomeTags = value; }
        }
        
        // Parse argument of SNF process
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool ParseSNFArguments()
        {
            int i;
            string[] args;
            int tempInt;
            CimioProcess cimioProc = null;

            for (int k = 0; k < this.Processes.Count; k++)
            {

                cimioProc = this.Processes[k];

                // Splits on single spaces and on CRLF, dropping empty entries, into at most 30
                // pieces; beyond that the 30th piece holds the rest of the line unsplit. Example:
                // "IOSVC NOTAGINFO 10" gives ["IOSVC", "NOTAGINFO", "10"]. A lone "\n" is not a
                // separator.
                args = cimioProc.Argument.Split(new string[]{" ", "\r\n"}, 30, StringSplitOptions.RemoveEmptyEntries);

                // Separate Scanning Service command line
                if (cimioProc.AutoGenerated && cimioProc.Type == ProcessType.ProcessScan)
                {
                    // The scan loop uses a for loop because every accepted scan token consumes
                    // exactly one position.
                    for (i = 0; i < args.Length; i++)
                    {
                        if (args[i].Length == 0)
                        {
                            continue;
                        }

                        //config name
                        if (args[i].Trim().ToUpper().Equals(this.DLGPService.ToUpper()))
                        {
                            continue;
                        }

                        //NOTAGINFO
                        if (args[i].Trim().ToUpper().Equals("NOTAGINFO"))
                        {
                            // Keyword flags are stored as "1"; any value other than "Default"
                            // later counts as "on".
                            this.SC_NOTAGINFO = "1";
                            continue;
                        }

                        //DEVICE
                        if (args[i].Trim().ToUpper().Equals("DEVICE"))
                        {
                            this.SC_DEVICE = "1";
                            continue;
                        }

                        //-infinity
                        if (args[i].Trim().ToLower().Equals("-infinity"))
                        {
                            continue;
                        }

                        // Timeout Default for Allow infinity option
                        if (int.TryParse(args[i], out tempInt) && tempInt > SC_Timeout_DEFAULT())
                        {
                            this.SC_Timeout = args[i];
                            continue;
                        }
                        else
                        {
                            // The reported index is zero-based and counts positions in the split
                            // array.
                            MessageBox.Show("Please correct invalid parameter [" + Convert.ToString(i) + "] = [" + args[i] + "] in process [" + cimioProc.Executable + "] arguments line[" + cimioProc.Argument + "].");
                            return false;
                        }
                    }

                }

                //  Store command line
                else if (cimioProc.AutoGenerated && cimioProc.Type == ProcessType.ProcessStore)
                {
                    // A while loop is used because the quoted-value and flag-with-value branches
                    // below move forward by more than one token.
                    i=0;
                    while (i<args.Length)
                    {
                        if (args[i].Length == 0)
                        {
                            i++;
                            continue;
                        }

                        //if config or file path argu contains space, and starts with " delete all tokens from second token to token containing an ending ", so as to keep the file path together
                        if (args[i].Trim().IndexOf('"') == 0 && args[i].Trim().LastIndexOf('"') > 0) {
                            i++;
                            continue;
                        }
                        else if (args[i].Trim().IndexOf('"') == 0) 
                        {
                            bool found = false;
                            i++;
                            while( !found && i < args.Length) {
                                // Any quote anywhere in the token ends the skipped span; if none
                                // is found, i reaches args.Length and the outer loop ends.
                                if (args[i].Trim().IndexOf('"') >= 0 ) {
                                    i++;
                                    found = true;
                                    break;
                                }
                                else
                                    i++;
                            }
                            continue;
                        }

                        //config name
                        if (args[i].Trim().ToUpper().Equals(this.DLGPService.ToUpper()))
                        {
                            i = i + 1;
                            continue;
                        }

                        // "Default"
                        if (args[i].Trim(new char[] { '"', ' ' }).ToUpper().Equals("DEFAULT"))
                        {
                            i = i + 1;
                            continue;
                        }

                        //NOTAGINFO
                        if (args[i].Trim().ToUpper().Equals("NOTAGINFO"))
                        {
                            this.ST_NOTAGINFO = "1";
                            i = i + 1;
                            continue;
                        }

                        //-infinity
                        if (args[i].Trim().ToLower().Equals("-infinity"))
                        {
                            i = i + 1;
                            continue;
                        }

                        //MaxTimeInQueue
                        // A flag with no numeric token after it is left to the invalid-parameter
                        // message below.
                        if (args[i].Trim().ToLower().Equals("-maxtimeinqueue") && i + 1 < args.Length && int.TryParse(args[i + 1].Trim(), out tempInt))
                        {
                            // The two increments step over the flag and its number. Example:
                            // "-MaxTimeInQueue 48" sets 48 and moves i forward by 2. The value is
                            // not checked against the MINIMUM and MAXIMUM helpers.
                            i = i + 1;
                            this.ST_MaxTimeInQueue = tempInt;
                            i = i + 1;
                            continue;
                        }

                        //MaxQueueFileSize
                        if (args[i].Trim().ToLower().Equals("-maxqueuefilesize") && i + 1 < args.Length && int.TryParse(args[i + 1].Trim(), out tempInt))
                        {
                            // Same two-token pattern as above, for the queue file size.
                            i = i + 1;
                            this.ST_MaxQueueFileSize = tempInt;
                            i = i + 1;
                            continue;
                        }

                        //file path
                        if (!this.StoreFilePath.Trim().ToUpper().Equals("DEFAULT"))
                        {
                            if (args[i].Trim(new char[] { '"', ' ' }).ToUpper().Equals(this.StoreFilePath.Trim(new char[] { '"', ' ' }).ToUpper()))
                            {
                                i = i + 1;
                                continue;
                            }
                        }

                        // Timeout Default for Allow infinity option
                        if (int.TryParse(args[i], out tempInt) && tempInt > ST_Timeout_DEFAULT())
                        {
                            this.ST_Timeout = args[i];
                            i = i + 1;
                            continue;
                        }
                        else
                        {
                            MessageBox.Show("Please correct invalid parameter [" + Convert.ToString(i) + "] = [" + args[i] + "] in process [" + cimioProc.Executable + "] arguments line[" + cimioProc.Argument + "].");
                            return false;
                        }
                    }
                }
                else if (cimioProc.AutoGenerated && cimioProc.Type == ProcessType.ProcessForward)
                {
                    // The forward loop mirrors the store loop, but it has no NOTAGINFO,
                    // -MaxTimeInQueue or -MaxQueueFileSize branches, so those tokens produce the
                    // error message here.
                    i = 0;
                    while (i < args.Length)
                    {
                        if (args[i].Length == 0)
                        {
                            i++;
                            continue;
                        }

                        //if config or file path argu contains space, and starts with " delete all tokens from second token to token containing an ending ", so as to keep the file path together
                        if (args[i].Trim().IndexOf('"') == 0 && args[i].Trim().LastIndexOf('"') > 0) {
                            i++;
                            continue;
                        }
                        else if (args[i].Trim().IndexOf('"') == 0) 
                        {
                            bool found = false;
                            i++;
                            while( !found && i < args.Length) {
                                if (args[i].Trim().IndexOf('"') >= 0 ) {
                                    i++;
                                    found = true;
                                    break;
                                }
                                else
                                    i++;
                            }
                            continue;
                        }

                        //config name
                        if (args[i].Trim().ToUpper().Equals(this.DLGPService.ToUpper()))
                        {
                            i = i + 1;
                            continue;
                        }

                        // Default
                        if (args[i].Trim(new char[] { '"', ' ' }).ToUpper().Equals("DEFAULT"))
                        {
                            i = i + 1;
                            continue;
                        }

                        // MSGS
                        if (args[i].Trim().ToUpper().Equals("MSGS") && i + 1 < args.Length)
                        {
                            // The MSGS value comes from the next token and is stored as text
                            // without validation; a trailing MSGS is left to the invalid-parameter
                            // message below.
                            i = i + 1;
                            this.FW_MSGS = args[i];
                            i = i + 1;
                            continue;
                        }

                        //-infinity
                        if (args[i].Trim().ToLower().Equals("-infinity"))
                        {
                            i = i + 1;
                            continue;
                        }

                        //file path
                        if (!this.StoreFilePath.Trim().ToUpper().Equals("DEFAULT"))
                        {
                            if (args[i].Trim(new char[] { '"', ' ' }).ToUpper().Equals(this.StoreFilePath.Trim(new char[] { '"', ' ' }).ToUpper()))
                            {
                                i = i + 1;
                                continue;
                            }
                        }

                        // Timeout Default for Allow infinity option
                        if (int.TryParse(args[i], out tempInt) && tempInt > 3)
                        {
                            this.FW_Timeout = args[i];
                            i = i + 1;
                            continue;
                        }
                        else
                        {
                            MessageBox.Show("Please correct invalid parameter [" + Convert.ToString(i) + "] = [" + args[i] + "] in process [" + cimioProc.Executable + "] arguments line[" + cimioProc.Argument + "].");
                            return false;
                        }
                        
                    }
                }
            }

            // This point is reached only when no process had a rejected token.
            return true;
        }
        
        // FW_MSGS Default and min/max values
        public int FW_MSGS_DEFAULT()
        {
            // The default and limit helpers return fixed numbers; ParseSNFArguments uses the SC
            // and ST timeout defaults as the lowest values it rejects.
            return 1;
        }

        // FW_Timeout Default and min/max values
        public int FW_Timeout_DEFAULT()
        {
            return 5;
        }

        // SC_Timeout Default and min/max values
        public int SC_Timeout_DEFAULT()
        {
            // Scan timeouts must exceed this value in ParseSNFArguments.
            return 3;
        }

        // ST_Timeout Default and min/max values
        public int ST_Timeout_DEFAULT()
        {
            return 3;
        }

        // ST_MaxTimeInQueue Default and min/max values
        public int ST_MaxTimeInQueue_DEFAULT()
        {
            // Default store queue time, assigned in the constructor.
            return 72;
        }

        public int ST_MaxTimeInQueue_MINIMUM()
        {
            return 1;
        }

        public int ST_MaxTimeInQueue_MAXIMUM()
        {
            return 8760;
        }

        // ST_MaxQueueFileSize Default and min/max values
        public int ST_MaxQueueFileSize_DEFAULT()
        {
            // The queue file size default equals its minimum, 0.
            return 0;
        }

        public int ST_MaxQueueFileSize_MINIMUM()
        {
            return 0;
        }

        public int ST_MaxQueueFileSize_MAXIMUM()
        {
            return 1000000;
        }

        public int ST_PrimaryQueueSize_DEFAULT()
        {
            return 20;
        }

        public int ST_NumOverflowFiles_DEFAULT()
        {
            return 5;
        }
        
        // Get basic information of this CIMIO server.
        public virtual string GetInterfaceDescription()
        {
            // The base class has no interface type to describe.
            return "Unknown type";
        }

        public virtual void UpdateExecutableArgument( )
        {
            // Default processes are generated only when the list is empty; the base
            // GenerateDefaultProcess does nothing, so on this class the call changes nothing.
            if (Processes.Count == 0)
            {
                this.GenerateDefaultProcess( );
            }
        }

        public virtual void UpdateStoreProcessArgument()
        {
            string argstr = null;

            // Every Store-type process gets its argument line rebuilt from the current ST_
            // settings; other processes are left unchanged.
            for (int i = 0; i < Processes.Count; ++i)
            {
                if (Processes[i].Type == ProcessType.ProcessStore)
                {
                    // Take care of the default
                    if (StoreFilePath.Length == 0)
                    {
                        this.StoreFilePath = "Default";
                    }

                    // This check, unlike the parser, is case-sensitive: only the exact text
                    // "Default" is left out.
                    string pathStr = this.StoreFilePath == "Default" ? "" : " " + this.StoreFilePath;

                    argstr = this.DLGPService + pathStr;

                    // Writes the NOTAGINFO keyword whenever ST_NOTAGINFO is anything but
                    // "Default", including the "1" that the parser sets.
                    string NOTAGINFOStr = this.ST_NOTAGINFO == "Default" ? "" : " " + "NOTAGINFO";

                    argstr = argstr + NOTAGINFOStr;

                    string STTimeoutStr = this.ST_Timeout == "Default" ? "" : " " + this.ST_Timeout;

                    argstr = argstr + STTimeoutStr;

                    // Both queue flags are always appended. Example: DLGPService "IOSVC", path
                    // "Default", NOTAGINFO "1", timeout "10", 72 and 0 give "IOSVC NOTAGINFO 10
                    // -MaxTimeInQueue 72 -MaxQueueFileSize 0", which ParseSNFArguments reads back
                    // to the same values.
                    argstr = argstr + " -MaxTimeInQueue " + ST_MaxTimeInQueue.ToString() + " -MaxQueueFileSize " + ST_MaxQueueFileSize.ToString();

                    Processes[i].Argument = argstr;
                }
                else
                    continue;
            }
        }

        public virtual void InitFromBaseObject(CimioServer s)
        {
            // The copy comes first so that AnalysisArgument in a derived class works on the copied
            // processes and settings.
            InitFromBaseObjectNoAnalysis(s);

            AnalysisArgument( );
        }

        /// <summary>
        /// This is a virtual function will be overrode by derived class.
        /// base function only do partial initialize result. This function
        /// is for the case when AnalysisArgument cannot be called when 
        /// the data of the source CimioServer s is not validate.
        /// 
        /// @param[in] s Initialize data of CimioServer.
        /// 
        /// </summary>
        public virtual void InitFromBaseObjectNoAnalysis( CimioServer s )
        {
            DLGPPort = s.DLGPPort;
            DLGPService = s.DLGPService;
            HistDlgpService = s.HistDlgpService;
            EnableStoreForward = s.EnableStoreForward;
            ForwardServicePort = s.ForwardServicePort;
            HealthCheck = s.HealthCheck;
            Name = s.Name;
            Password = s.Password;
            ScanServicePort = s.ScanServicePort;
            ServerStatus = s.ServerStatus;
            StartAtBoot = s.StartAtBoot;
            StoreFilePath = s.StoreFilePath;
            FW_Timeout = s.FW_Timeout;
            FW_MSGS = s.FW_MSGS;
            ST_Timeout = s.ST_Timeout;
            ST_NOTAGINFO = s.ST_NOTAGINFO;
            ST_MaxTimeInQueue = s.ST_MaxTimeInQueue;
            ST_MaxQueueFileSize = s.ST_MaxQueueFileSize;
            SC_Timeout = s.SC_Timeout;
            SC_NOTAGINFO = s.SC_NOTAGINFO;
            SC_DEVICE = s.SC_DEVICE;
            StoreServicePort = s.StoreServicePort;
            Username = s.Username;

            // This object keeps its own list instance and refills it with s's entries. If s is
            // this same object, Clear empties the shared list first, and the process list ends up
            // empty.
            Processes.Clear();
            Processes.AddRange(s.Processes);

            this.ServerNode = s.ServerNode;
            this.ServerStatus = s.ServerStatus;
            this.HistDLGPPort = s.HistDLGPPort;
            this.WdTag = s.WdTag;
            this.WdMaxTime = s.WdMaxTime;
            this.WdTagDataType = s.WdTagDataType;
            this.WdLastCheckTime = s.WdLastCheckTime;
            this.WdLastCheckStatus = s.WdLastCheckStatus;
            this.WdAlamLevel = s.WdAlamLevel;
            this.WdValue = s.WdValue;
            this.WdValueTimestamp = s.WdValueTimestamp;
            this.WdValueStatus = s.WdValueStatus;
            // The put-permission flags are copied through their m_ named properties.
            this.m_enablePutsOperations = s.m_enablePutsOperations;
            this.m_allowPutsToAllTags = s.m_allowPutsToAllTags;
            this.m_allowPutsToSomeTags = s.m_allowPutsToSomeTags;
        }

        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.U1)]
        public virtual bool SupportHistoryDLGP()
        {
            // The base server reports no historical DLGP support.
            return false;
        }

        /// <summary>
        /// Empty hook called by UpdateExecutableArgument when there are no processes.
        /// </summary>
        protected virtual void GenerateDefaultProcess()
        {
        }

        /// <summary>
        /// Empty hook that InitFromBaseObject calls after copying.
        /// </summary>
        protected virtual void AnalysisArgument()
        {
        }

        /// <summary>
        /// Returns the raw text between the first match of argu and the nearest later keyword
        /// position, or the end of the line. Matching ignores case, but the text comes back in the
        /// original case and is not trimmed. Example: "IOSVC TIMEOUT 10 MSGS 5" with argu "TIMEOUT"
        /// and params ["TIMEOUT", "MSGS"] gives sorted positions [6, 17, 23]. The search starts at
        /// 6, stops at 17, and returns " 10 ". Matches also count inside longer words.
        /// </summary>
        protected string GetArgument(string argu, string commandline, List<string> @params)
        {
            string pureCMD = null;
            List<int> indexes=null;

            string args = "";

            pureCMD = commandline.ToLower();

            indexes = new List<int>();

            // A keyword that does not appear adds -1, which sorts first and is never greater than
            // a found srcIndex; argu's own entry equals srcIndex and is passed over too.
            for ( int i = 0; i < @params.Count; i++)
            {
                // Keywords and argu below are both found case-insensitively.
                indexes.Add(pureCMD.IndexOf(@params[i].ToLower()));
            }

            // The line length is added as the last position, so the value after the final keyword
            // runs to the end of the line.
            indexes.Add(pureCMD.Length);

            indexes.Sort();

            int dstIndex    = commandline.Length;
            int srcIndex    = pureCMD.IndexOf(argu.ToLower());
            
            for( int i = 0; i < indexes.Count; i++)
            {
                if( indexes[i] > srcIndex)
                {
                    dstIndex = indexes[i];
                    break;
                }
            }

            // When argu does not appear, srcIndex is -1 and the empty string is returned.
            if (dstIndex > srcIndex && srcIndex > -1)
                args    = commandline.Substring(srcIndex + argu.Length, dstIndex - srcIndex - argu.Length);
            return args;
        }
    }
}
