/*
 * Holds the settings for an ACG10S DLGP process, turns them into a command line for the server's
 * first process, and parses them back from an existing process argument. GenerateDefaultProcess
 * supplies the single process that UpdateExecutableArgument writes into. AnalysisArgument reads
 * back the same switches that UpdateExecutableArgument emits. With the constructor defaults, the
 * command line is "-rt 50 -st 50 -dt 300 -dlgps <DLGPService> -acgService GWACCESS -acgHost
 * localhost -acgAid 3 -d 2 -l1 ACG10S_dlgp1 -l2 ACG10S_dlgp2 -ls 50".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// CIM-IO wrapper class for CIM-IO for Yokogawa ACG10S.
    /// </summary>
    public class CimioACG : CimioServer
    {
        /// <summary>
        /// The default constructor for CimioACG.
        /// </summary>
        public CimioACG()
            : base()
        {
            // These defaults stay in place until AnalysisArgument finds a non-empty value for the
            // matching switch.
            ReceiveTimeout = 50;
            SendTimeout = 50;
            ShutdownTimeout = 300;
            ACG10SServiceName = "GWACCESS";
            ACG10SHostName = "localhost";
            ACG10SAIDNumber = 3;
            DebugLevel = 2;
            Log1FileName = "ACG10S_dlgp1";
            Log2FileName = "ACG10S_dlgp2";
            LogFileSize = 50;
        }

        #region Properties

        /// <summary>
        /// Receive Timeout (sec)
        /// </summary>
        public int ReceiveTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// Send Timeout (sec)
        /// </summary>
        public int SendTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// Shutdown Timeout (sec)
        /// </summary>
        public int ShutdownTimeout
        {
            get;
            set;
        }

        /// <summary>
        /// ACG10S gateway access service name
        /// </summary>
        public string ACG10SServiceName
        {
            get;
            set;
        }

        /// <summary>
        /// ACG10S gateway access Hostname
        /// </summary>
        public string ACG10SHostName
        {
            get;
            set;
        }

        /// <summary>
        /// ACG10S AID Number
        /// </summary>
        public int ACG10SAIDNumber
        {
            get;
            set;
        }

        /// <summary>
        /// ACG10S Debug level (0:Low - 5:High)
        /// </summary>
        public int DebugLevel
        {
            // No range check is applied here; the value is written out as "-d" exactly as stored.
            get;
            set;
        }

        /// <summary>
        /// ACG10S log file base name
        /// </summary>
        public string Log1FileName
        {
            get;
            set;
        }

        /// <summary>
        /// ACG10S log file base name
        /// </summary>
        public string Log2FileName
        {
            get;
            set;
        }

        /// <summary>
        /// ACG10S log file size (KB)
        /// </summary>
        public int LogFileSize
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// Update executable argument according to server properties' value
        /// </summary>
        public override void UpdateExecutableArgument()
        {
            string argument = null;

            // The base update runs first; the assignment to Processes[0].Argument below then
            // replaces that argument as a whole string.
            base.UpdateExecutableArgument();
            // Starting from an empty string means the first switch has no leading space, while
            // every later switch adds its own leading space.
            argument = "";
            argument += "-rt " + Convert.ToString(ReceiveTimeout);
            argument += " -st " + Convert.ToString(SendTimeout);
            argument += " -dt " + Convert.ToString(ShutdownTimeout);
            argument += " -dlgps " + this.DLGPService;
            argument += " -acgService " + this.ACG10SServiceName;
            argument += " -acgHost " + this.ACG10SHostName;
            argument += " -acgAid " + Convert.ToString(this.ACG10SAIDNumber);
            // The spaces on both sides of "-d" are what AnalysisArgument searches for as " -d ",
            // so this spacing must be kept.
            argument += " -d " + Convert.ToString(this.DebugLevel);
            argument += " -l1 " + this.Log1FileName;
            argument += " -l2 " + this.Log2FileName;
            argument += " -ls " + this.LogFileSize;
            // At least one process must exist, which GenerateDefaultProcess ensures by adding
            // exactly one.
            this.Processes[0].Argument = argument;
        }


        /// <summary>
        /// Generate interface description for an interface 
        /// </summary>
        /// <returns>interface description</returns>
        public override string GetInterfaceDescription()
        {
            return "CIM-IO for Yokogawa ACG10S";
        }


        /// <summary>
        /// Analysis interface executable argument for details
        /// </summary>
        protected override void AnalysisArgument()
        {
            List<string> switches;
            const string dlgpExecutable = "ACG10S_DLGP";
            string argument = null;
            for (int i = 0; i < Processes.Count; i++)
            {
                // Upper-casing before the search makes the match case-insensitive, so
                // "acg10s_dlgp.exe" is found as well as "ACG10S_DLGP.exe".
                if (Processes[i].Executable.ToUpper().Contains(dlgpExecutable))
                {
                    argument = Processes[i].Argument;
                    switches = new List<string>();
                    switches.Add("-rt");
                    switches.Add("-st");
                    switches.Add("-dt");
                    // "-dlgps" is listed among the switches, but no property is set from it in
                    // this method.
                    switches.Add("-dlgps");
                    switches.Add("-acgService");
                    switches.Add("-acgHost");
                    switches.Add("-acgAid");
                    // "-d" on its own is a prefix of "-dt" and "-dlgps", but the padded " -d "
                    // occurs in neither, so it needs to keep its spaces.
                    switches.Add(" -d ");
                    switches.Add("-l1");
                    switches.Add("-l2");
                    switches.Add("-ls");

                    string rt = GetArgument("-rt", argument, switches).Trim();
                    // A blank value leaves the current property unchanged, so switches that are
                    // missing from the argument keep their defaults.
                    if (rt.Length > 0)
                        ReceiveTimeout = Convert.ToInt32(rt);

                    string st = GetArgument("-st", argument, switches).Trim();
                    if (st.Length > 0)
                        SendTimeout = Convert.ToInt32(st);

                    string dt = GetArgument("-dt", argument, switches).Trim();
                    if (dt.Length > 0)
                        ShutdownTimeout = Convert.ToInt32(dt);

                    string acgService = GetArgument("-acgService", argument, switches).Trim();
                    if (acgService.Length > 0)
                        ACG10SServiceName = acgService;

                    string acgHost = GetArgument("-acgHost", argument, switches).Trim();
                    if (acgHost.Length > 0)
                        ACG10SHostName = acgHost;

                    string acgAid = GetArgument("-acgAid", argument, switches).Trim();
                    if (acgAid.Length > 0)
                        ACG10SAIDNumber = Convert.ToInt32(acgAid);

                    string dl = GetArgument(" -d ", argument, switches).Trim();
                    if (dl.Length > 0)
                        DebugLevel = Convert.ToInt32(dl);

                    string l1 = GetArgument("-l1", argument, switches).Trim();
                    if (l1.Length > 0)
                        Log1FileName = l1;

                    string l2 = GetArgument("-l2", argument, switches).Trim();
                    if (l2.Length > 0)
                        Log2FileName = l2;

                    // Unlike the other switches, there is no length check here; an empty or
                    // non-numeric value makes Convert.ToInt32 throw, the catch swallows it, and
                    // LogFileSize keeps its previous value.
                    string ls = GetArgument("-ls", argument, switches).Trim();
                    try
                    {
                        LogFileSize = Convert.ToInt32(ls);
                    }
                    catch (Exception)
                    {
                    }


                    // Only the first matching process is parsed; any later ACG10S_DLGP process is
                    // ignored.
                    break;
                }
            }
        }

        /// <summary>
        /// Generate default process content for this interface
        /// </summary>
        protected override void GenerateDefaultProcess()
        {
            CimioProcess dlgpProcess = null;

            // Any existing processes are discarded. The new process takes its service from
            // DLGPService, so that value should be set before this runs.
            Processes.Clear();
            dlgpProcess = new CimioProcess();
            dlgpProcess.Service = this.DLGPService;
            dlgpProcess.Name = "ACG10S DLGP";
            dlgpProcess.Editable = true;
            // This name contains the "ACG10S_DLGP" marker that AnalysisArgument looks for, and
            // once lower-cased it also contains the "acg10s_dlgp" that
            // CimioServerFactory.GetServerType maps to IAcg10.
            dlgpProcess.Executable = "ACG10S_DLGP.exe";
            Processes.Add(dlgpProcess);
        }
    }
}
