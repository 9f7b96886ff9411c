/*
 * Sets up a CIM-IO server for an RNI link as four child processes: a DLGP, a read DIOP, a write
 * DIOP and an unsolicited DIOP. It converts between typed settings and each process's command-line
 * argument string. GenerateDefaultProcess builds the process list in index order 0 to 3, and
 * UpdateExecutableArgument writes the arguments by those same indexes. AnalysisArgument parses
 * existing arguments back into the properties, finding each process by its executable name
 * instead. The read, write and unsol processes share the node, user, password, timeout and four
 * update values, while the -r, -t1 and -t2 options are added only to some of them.
 */
using System;
using System.Collections.Generic;

namespace BelneLia.CIMIO.API
{
    public class CimioRNI : CimioServer
    {
        /// <summary>
        /// Written after -d in all four arguments as its integer value, and read back from the DLGP
        /// argument only.
        /// </summary>
        private RNIDebugLevel debugLevel;

        public RNIDebugLevel DebugLevel
        {
            get
            {
                return debugLevel;
            }
            set
            {
                debugLevel = value;
            }
        }

        /// <summary>
        /// Defaults to the local host name. It is written as a single space-separated token, so a
        /// node containing a space breaks the ten-token parse in AnalysisArgument.
        /// </summary>
        private string rniNode;

        public string RNINode
        {
            get
            {
                return rniNode;
            }
            set
            {
                rniNode = value;
            }
        }

        private string rniUser;

        public string RNIUser
        {
            get
            {
                return rniUser;
            }
            set
            {
                rniUser = value;
            }
        }

        private string rniPassword;

        public string RNIPassword
        {
            get
            {
                return rniPassword;
            }
            set
            {
                rniPassword = value;
            }
        }

        private int rniTimeout;

        public int RNITimeout
        {
            get
            {
                return rniTimeout;
            }
            set
            {
                rniTimeout = value;
            }
        }

        /// <summary>
        /// The four update values are written in order as the last four of the ten tokens after -a.
        /// </summary>
        private int rniUpdate1;

        public int RNIUpdate1
        {
            get
            {
                return rniUpdate1;
            }
            set
            {
                rniUpdate1 = value;
            }
        }

        private int rniUpdate2;

        public int RNIUpdate2
        {
            get
            {
                return rniUpdate2;
            }
            set
            {
                rniUpdate2 = value;
            }
        }

        private int rniUpdate3;

        public int RNIUpdate3
        {
            get
            {
                return rniUpdate3;
            }
            set
            {
                rniUpdate3 = value;
            }
        }

        private int rniUpdate4;

        public int RNIUpdate4
        {
            get
            {
                return rniUpdate4;
            }
            set
            {
                rniUpdate4 = value;
            }
        }

        /// <summary>
        /// Zero leaves -r out of the read and unsol arguments. When parsing, the unsol value
        /// replaces the read value if both are present, because unsol comes later in the default
        /// process order.
        /// </summary>
        private int useDDSRate;

        public int UseDDSRate
        {
            get
            {
                return useDDSRate;
            }
            set
            {
                useDDSRate = value;
            }
        }

        /// <summary>
        /// Only a value other than 50, the constructor default, adds -t1 to the unsol argument. An
        /// absent -t1 therefore keeps whatever value is already set when parsing.
        /// </summary>
        private int maxDDSTime;

        public int MaxDDSTime
        {
            get
            {
                return maxDDSTime;
            }
            set
            {
                maxDDSTime = value;
            }
        }

        /// <summary>
        /// Follows the same rule as MaxDDSTime: -t2 is emitted only when the value is not 50.
        /// </summary>
        private int maxCIMIOTime;

        public int MaxCIMIOTime
        {
            get
            {
                return maxCIMIOTime;
            }
            set
            {
                maxCIMIOTime = value;
            }
        }

        public CimioRNI() : base()
        {
            DebugLevel = RNIDebugLevel.DEBUG_DEFAULT;
            this.RNINode = CimioApi.GetHostName();
            this.RNIUser = "";
            this.RNIPassword = "";
            this.RNITimeout = 60;
            this.UseDDSRate = 0;
            this.MaxDDSTime = 50;
            this.MaxCIMIOTime = 50;
            this.RNIUpdate1 = 1;
            this.RNIUpdate2 = 1;
            this.RNIUpdate3 = 1;
            this.RNIUpdate4 = 1;
        }

        public override string GetInterfaceDescription()
        {
            return "CIM-IO for Fisher Rosemount RNI";
        }

        /// <summary>
        /// Needs Processes to hold at least four entries in the order set by
        /// GenerateDefaultProcess, otherwise the index access throws. As an example, with node PC1,
        /// empty credentials and defaults, the read argument becomes "-d &lt;level&gt; -a PC1
        /// &lt;readService&gt; PC1 "" "" 60 1 1 1 1", which is ten tokens after -a.
        /// </summary>
        public override void UpdateExecutableArgument()
        {
            string sUnsolArg, sReadArg, sWriteArg;
            string sDlgpArg = null;
            // An empty user or password is written as "", so the positional fields that follow
            // keep their places.
            string sUser = String.IsNullOrEmpty(this.RNIUser) ? "\"\"" : this.RNIUser;
            string sPassword = String.IsNullOrEmpty(this.RNIPassword) ? "\"\"" : this.RNIPassword;

            // The assignments below come after this call, so they replace any argument it sets on
            // these four processes.
            base.UpdateExecutableArgument();

            // The DLGP gets only the debug level and its own service name.
            sDlgpArg = "-d " + Convert.ToString((int)(this.DebugLevel));
            sDlgpArg = sDlgpArg + " -a " + this.DLGPService;
            this.Processes[0].Argument = sDlgpArg;

            sReadArg = "-d " + Convert.ToString((int)(this.DebugLevel));
            // The first token after -a is the local host name, not RNINode, and the second is this
            // process's own service name.
            sReadArg = sReadArg + " -a " + CimioApi.GetHostName() + " " + this.Processes[1].Service + " ";
            sReadArg = sReadArg + this.RNINode + " " + sUser + " " + sPassword + " " + Convert.ToString(this.RNITimeout);
            sReadArg = sReadArg + " " + Convert.ToString(this.RNIUpdate1) + " " + Convert.ToString(this.RNIUpdate2) + " ";
            sReadArg = sReadArg + Convert.ToString(this.RNIUpdate3) + " " + Convert.ToString(this.RNIUpdate4);

            if (this.UseDDSRate != 0)
                sReadArg = sReadArg + " -r " + Convert.ToString(this.UseDDSRate);

            // The write argument has the same layout as the read one but never gets -r.
            this.Processes[1].Argument = sReadArg;

            sWriteArg = "-d " + Convert.ToString((int)(this.DebugLevel));
            sWriteArg = sWriteArg + " -a " + CimioApi.GetHostName() + " " + this.Processes[2].Service + " ";
            sWriteArg = sWriteArg + this.RNINode + " " + sUser + " " + sPassword + " " + Convert.ToString(this.RNITimeout);
            sWriteArg = sWriteArg + " " + Convert.ToString(this.RNIUpdate1) + " " + Convert.ToString(this.RNIUpdate2) + " ";
            sWriteArg = sWriteArg + Convert.ToString(this.RNIUpdate3) + " " + Convert.ToString(this.RNIUpdate4);

            this.Processes[2].Argument = sWriteArg;

            sUnsolArg = "-d " + Convert.ToString((int)(this.DebugLevel));
            sUnsolArg = sUnsolArg + " -a " + CimioApi.GetHostName() + " " + this.Processes[3].Service + " ";
            sUnsolArg = sUnsolArg + this.RNINode + " " + sUser + " " + sPassword + " " + Convert.ToString(this.RNITimeout);
            sUnsolArg = sUnsolArg + " " + Convert.ToString(this.RNIUpdate1) + " " + Convert.ToString(this.RNIUpdate2) + " ";
            sUnsolArg = sUnsolArg + Convert.ToString(this.RNIUpdate3) + " " + Convert.ToString(this.RNIUpdate4);

            if (this.UseDDSRate != 0)
                sUnsolArg = sUnsolArg + " -r " + Convert.ToString(this.UseDDSRate);

            // -t1 and -t2 are appended only to the unsol argument.
            if (this.MaxDDSTime != 50)
                sUnsolArg = sUnsolArg + " -t1 " + Convert.ToString(this.MaxDDSTime);

            if (this.MaxCIMIOTime != 50)
                sUnsolArg = sUnsolArg + " -t2 " + Convert.ToString(this.MaxCIMIOTime);

            this.Processes[3].Argument = sUnsolArg;
        }

        /// <summary>
        /// Clears the list and adds DLGP, read, write and unsol in that order, which is the order
        /// UpdateExecutableArgument indexes. The DIOP service names come from DLGPService, so it
        /// must be set first; a null value throws at .Length in the helpers.
        /// </summary>
        protected override void GenerateDefaultProcess()
        {
            CimioProcess oUnsol, oWrite, oRead;
            CimioProcess oDlgp = null;

            this.Processes.Clear();

            oDlgp = new CimioProcess();
            oDlgp.Name = "CIMIO RNI DLGP";
            oDlgp.Service = this.DLGPService;
            oDlgp.Executable = "cimio_rni_dlgp.exe";
            this.Processes.Add(oDlgp);

            oRead = new CimioProcess();
            oRead.Name = "CIMIO RNI READ DIOP";
            oRead.Service = this.GetDIOPReadService();
            oRead.Executable = "cimio_rni_diop_read.exe";
            this.Processes.Add(oRead);

            oWrite = new CimioProcess();
            oWrite.Name = "CIMIO RNI WRITE DIOP";
            oWrite.Service = this.GetDIOPWriteService();
            oWrite.Executable = "cimio_rni_diop_write.exe";
            this.Processes.Add(oWrite);

            oUnsol = new CimioProcess();
            oUnsol.Name = "CIMIO RNI UNSOL DIOP";
            oUnsol.Service = this.GetDIOPUnsolService();
            oUnsol.Executable = "cimio_rni_diop_unsol.exe";
            this.Processes.Add(oUnsol);
        }

        /// <summary>
        /// Each process is matched by its lowercased executable name. A write DIOP matches none of
        /// the branches, so the shared connection fields come only from the read process.
        /// </summary>
        protected override void AnalysisArgument()
        {
            int i;
            List<string> oList = null;
            string[] saSeparator;
            string sReadArg, sReadRate, sUnsolRate, sMaxDDSTime, sMaxCIMIOTime;
            string sDebugLevel = null;
            string[] saFields = null;

            // The full set of option names is passed to every GetArgument call.
            oList = new List<string>();
            oList.Add("-d");
            oList.Add("-a");
            oList.Add("-r");
            oList.Add("-t1");
            oList.Add("-t2");

            for (i = 0; i < (this.Processes.Count); i++)
            {
                // This check omits ".exe", unlike the read and unsol checks.
                if (this.Processes[i].Executable.ToLower().Contains("cimio_rni_dlgp"))
                {
                    sDebugLevel = base.GetArgument("-d", this.Processes[i].Argument, oList).Trim();

                    // An empty value leaves the current level unchanged. A non-numeric value makes
                    // Convert.ToInt32 throw FormatException.
                    if (sDebugLevel.Length > 0)
                        this.DebugLevel = (RNIDebugLevel)(Convert.ToInt32(sDebugLevel));
                }
                else if (this.Processes[i].Executable.ToLower().Contains("cimio_rni_diop_read.exe"))
                {
                    sReadArg = base.GetArgument("-a", this.Processes[i].Argument, oList);

                    if (sReadArg.Length > 0)
                    {
                        saSeparator = new string[1];
                        saSeparator[0] = " ";

                        // The count limit equals the string length, so it never truncates.
                        // RemoveEmptyEntries collapses repeated spaces.
                        saFields = sReadArg.Split(saSeparator, sReadArg.Length, StringSplitOptions.RemoveEmptyEntries);

                        // Any other token count leaves node, user, password, timeout and rates at
                        // their current values. This happens with a node containing a space.
                        if (saFields.Length == 10)
                        {
                            // Fields 0 and 1, the host and service, are skipped because
                            // UpdateExecutableArgument rebuilds them.
                            this.RNINode = saFields[2];
                            // Turns the "" placeholder written for an empty user or password back
                            // into an empty string.
                            this.RNIUser = saFields[3] == "\"\"" ? "" : saFields[3];
                            this.RNIPassword = saFields[4] == "\"\"" ? "" : saFields[4];
                            this.RNITimeout = Convert.ToInt32(saFields[5]);
                            this.RNIUpdate1 = Convert.ToInt32(saFields[6]);
                            this.RNIUpdate2 = Convert.ToInt32(saFields[7]);
                            this.RNIUpdate3 = Convert.ToInt32(saFields[8]);
                            this.RNIUpdate4 = Convert.ToInt32(saFields[9]);
                        }

                        // The unsol branch may overwrite this later in the loop.
                        sReadRate = base.GetArgument("-r", this.Processes[i].Argument, oList).Trim();

                        if (sReadRate.Length > 0)
                            this.UseDDSRate = Convert.ToInt32(sReadRate);
                    }
                }
                else if (this.Processes[i].Executable.ToLower().Contains("cimio_rni_diop_unsol.exe"))
                {
                    sUnsolRate = base.GetArgument("-r", this.Processes[i].Argument, oList).Trim();

                    if (sUnsolRate.Length > 0)
                        this.UseDDSRate = Convert.ToInt32(sUnsolRate);

                    sMaxDDSTime = base.GetArgument("-t1", this.Processes[i].Argument, oList).Trim();

                    if (sMaxDDSTime.Length > 0)
                        this.MaxDDSTime = Convert.ToInt32(sMaxDDSTime);

                    sMaxCIMIOTime = base.GetArgument("-t2", this.Processes[i].Argument, oList).Trim();

                    if (sMaxCIMIOTime.Length > 0)
                        this.MaxCIMIOTime = Convert.ToInt32(sMaxCIMIOTime);
                }
            }
        }

        /// <summary>
        /// Keeps at most the last 11 characters so the result is at most 15 characters. For
        /// example, "CIMIO_RNI_SERVICE" (17 characters) becomes "RNI_SERVICE" and then
        /// "RNI_SERVICEREAD".
        /// </summary>
        private string GetDIOPReadService()
        {
            string sDLGPService = null;
            sDLGPService = this.DLGPService;

            if (sDLGPService.Length > 11)
                sDLGPService = sDLGPService.Substring(sDLGPService.Length - 11);

            sDLGPService = sDLGPService + "READ";
            return sDLGPService;
        }

        /// <summary>
        /// Keeps the last 10 characters before the five-letter suffix, for a result of at most 15
        /// characters. "CIMIO_RNI_SERVICE" gives "NI_SERVICEWRITE".
        /// </summary>
        private string GetDIOPWriteService()
        {
            string sDLGPService = null;
            sDLGPService = this.DLGPService;

            if (sDLGPService.Length > 10)
                sDLGPService = sDLGPService.Substring(sDLGPService.Length - 10);

            sDLGPService = sDLGPService + "WRITE";
            return sDLGPService;
        }

        /// <summary>
        /// Truncates the same way as the write name, so the write and unsol services share a prefix
        /// and differ only in the suffix.
        /// </summary>
        private string GetDIOPUnsolService()
        {
            string sDLGPService = null;
            sDLGPService = this.DLGPService;

            if (sDLGPService.Length > 10)
                sDLGPService = sDLGPService.Substring(sDLGPService.Length - 10);

            sDLGPService = sDLGPService + "UNSOL";
            return sDLGPService;
        }
    }
}
