/*
 * Holds the settings of an OPC UA CIM-IO interface, turns them into one argument string that its
 * processes share, and reads them back from that string. GenerateDefaultProcess builds four
 * processes with the DLGP at index 0, and UpdateExecutableArgument relies on that when it takes
 * Processes[0].Service as the DLGP service. UpdateExecutableArgument and AnalysisArgument work
 * over the same keyword set, so a keyword added to one must also be handled by the other. The
 * static GetOpcUaServers parses the server and endpoint listing that CimioApi.GetOpcUaServer
 * returns for a node, and GetOpcUaServerName searches that listing by endpoint path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BelneLia.CIMIO.API
{
    public class CimioOpcUa : CimioServer
    {
        #region Private data members
        /// <summary>
        /// Backing fields for the public properties. The constructor's defaults for samples per
        /// interval (3), history recovery interval (0) and server name ("Unknown") are the same
        /// values AnalysisArgument falls back to when those values are missing.
        /// </summary>
        private string _OpcUaEndpoint;
        private OpcUaDiscoveryType _OpcUaDiscovery;
        private string _OpcUAServerNode;
        private string _OpcUAUsername;
        private string _OpcUAPassword;
        private string _OpcUASecurityPolicy;
        private string _OpcUaServerName;
        private OpcUaSecureMode _OpcUAMode;
        private TimestampSource _OpcUaTimeOrigin;
        private int _OpcUaTimeout;
        private int _OpcUAKeepAliveInterval;
        private int _OpcUASamplesPerInterval;
        private int _OpcUaHistoryRecoveryInterval;

        #endregion


        /// <summary>
        /// Sets a timeout of 90, a keep-alive of 5, empty endpoint, node, credentials and policy,
        /// Server discovery and an unknown timestamp source. OpcUaMode is not assigned, so it holds
        /// the zero value of OpcUaSecureMode until it is set.
        /// </summary>
        public CimioOpcUa()
        {
            this.OpcUaEndpoint = "";
            this.OpcUaServerNode = "";
            this.OpcUaUsername = "";
            this.OpcUaPassword = "";
            this.OpcUaTimeout = 90;
            this.OpcUaKeepAliveInterval = 5;
            this.OpcUaServerName = "Unknown";
            this.OpcUaSamplesPerInterval = 3;
            this.OpcUaSecurityPolicy = "";
            this.OpcUaTimeOrigin = TimestampSource.unknown;
            this.OpcUaHistoryRecoveryInterval = 0;
            this.OpcUaDiscovery = OpcUaDiscoveryType.Server;
        }

        /// <summary>
        /// Rebuilds the argument from the current properties and assigns it to every process that
        /// is not a scan, store or forward process, so the DLGP and the three DIOPs all receive the
        /// same text. Processes must not be empty, and its first entry must be the DLGP, because
        /// that entry's Service becomes DLGPService before the string is built.
        /// </summary>
        public override void UpdateExecutableArgument()
        {
            string argument = null;
            int i;
            base.UpdateExecutableArgument();
            this.DLGPService = this.Processes[0].Service;
            argument = "-tcpservice" + this.DLGPService;
            argument += "-nodename" + this.OpcUaServerNode;
            argument += "-opcserver" + this.OpcUaEndpoint;
            argument += "-timeout" + Convert.ToString(this.OpcUaTimeout);
            argument += "-keepalive" + Convert.ToString(this.OpcUaKeepAliveInterval);
            argument += "-samplesperinterval" + Convert.ToString(this.OpcUaSamplesPerInterval);

            // SecureModeSign and SecureModeSignAndEncrypt are written by name. SecureModeNone and
            // any other value become None, which AnalysisArgument reads back as SecureModeNone.
            argument += "-secmode";
            switch (this.OpcUaMode)
            {
                case OpcUaSecureMode.SecureModeSign:
                    argument += "Sign";
                    break;
                case OpcUaSecureMode.SecureModeSignAndEncrypt:
                    argument += "SignAndEncrypt";
                    break;
                default:
                    argument += "None";
                    break;
            }

            argument += "-secpolicy" + this.OpcUaSecurityPolicy;
            // Only the three named sources are written by name. unknown and any other value become
            // Unknown, which AnalysisArgument maps back to TimestampSource.unknown because it
            // contains none of the three names.
            argument += "-timeorigin";
            if (this.OpcUaTimeOrigin == TimestampSource.OpcUaServer)
            {
                argument += "OpcUaServer";
            }
            else if (this.OpcUaTimeOrigin == TimestampSource.Device)
            {
                argument += "Device";
            }
            else if (this.OpcUaTimeOrigin == TimestampSource.InfoPlus21)
            {
                argument += "InfoPlus21";
            }
            else
            {
                argument += "Unknown";
            }

            // Username and password are appended as stored. AnalysisArgument trims the password
            // when it reads it back, but not the username.
            argument += "-username" + this.OpcUaUsername;
            argument += "-password" + this.OpcUaPassword;
            argument += "-servername" + this.OpcUaServerName;
            argument += "-historyrecoveryinterval" + Convert.ToString(this.OpcUaHistoryRecoveryInterval);
            // Convert.ToString on the enum writes the member name, such as Server or Endpoint.
            // AnalysisArgument compares that text with Endpoint, ignoring case.
            argument += "-opcuadiscoverytype" + Convert.ToString(this.OpcUaDiscovery);

            argument += "-end";

            for (i = 0; i < this.Processes.Count; i++)
            {
                // The process type is worked out from each executable name. Scan, store and
                // forward processes keep their own arguments, and every other process is
                // overwritten.
                if (CimioProcess.GetProcessType(this.Processes[i].Executable) != ProcessType.ProcessScan &&
                   CimioProcess.GetProcessType(this.Processes[i].Executable) != ProcessType.ProcessStore &&
                   CimioProcess.GetProcessType(this.Processes[i].Executable) != ProcessType.ProcessForward)
                {
                    this.Processes[i].Argument = argument;
                }
            }
        }


        public override string GetInterfaceDescription()
        {
            return "CIMIO for OPCUA interface";
        }


        #region Public Properties


        //OPC UA server endpoint
        public string OpcUaEndpoint
        {
            get
            {
                return _OpcUaEndpoint;
            }
            set
            {
                _OpcUaEndpoint = value;
            }
        }
        //OPC UA discovery type
        public OpcUaDiscoveryType OpcUaDiscovery
        {
            get
            {
                return _OpcUaDiscovery;
            }
            set
            {
                _OpcUaDiscovery = value;
            }
        }
        //OPC UA server node
        public string OpcUaServerNode
        {
            get
            {
                return _OpcUAServerNode;
            }
            set
            {
                _OpcUAServerNode = value;
            }
        }

        // OPC UA User/Password
        public string OpcUaUsername
        {
            get
            {
                return _OpcUAUsername;
            }
            set
            {
                _OpcUAUsername = value;
            }
        }

        public string OpcUaPassword
        {
            get
            {
                return _OpcUAPassword;

            }
            set
            {
                _OpcUAPassword = value;
            }
        }

        //OPCUA security policy and secure mode
        //OPC UA security policy
        public string OpcUaSecurityPolicy
        {
            get
            {
                return _OpcUASecurityPolicy;
            }
            set
            {
                _OpcUASecurityPolicy = value;
            }
        }

        public string OpcUaServerName
        {
            get
            {
                return _OpcUaServerName;
            }
            set
            {
                _OpcUaServerName = value;
            }
        }

        // OPC UA secure mode
        public OpcUaSecureMode OpcUaMode
        {
            get
            {
                return _OpcUAMode;

            }
            set
            {
                _OpcUAMode = value;
            }
        }

        //OPC UA server timestamp source
        public TimestampSource OpcUaTimeOrigin
        {
            get
            {
                return _OpcUaTimeOrigin;
            }
            set
            {
                _OpcUaTimeOrigin = value;
            }
        }
        // OPC UA timeout
        public int OpcUaTimeout
        {
            get
            {
                return _OpcUaTimeout;
            }
            set
            {
                _OpcUaTimeout = value;
            }
        }

        // OPC UA keep alive interval

        public int OpcUaKeepAliveInterval
        {
            get
            {
                return _OpcUAKeepAliveInterval;
            }
            set
            {
                _OpcUAKeepAliveInterval = value;
            }
        }

        // OPC UA sample per interval
        public int OpcUaSamplesPerInterval
        {
            get
            {
                return _OpcUASamplesPerInterval;
            }
            set
            {
                _OpcUASamplesPerInterval = value;
            }
        }

        public int OpcUaHistoryRecoveryInterval
        {
            get
            {
                return _OpcUaHistoryRecoveryInterval;
            }
            set
            {
                _OpcUaHistoryRecoveryInterval = value;
            }
        }
        #endregion

        /// <summary>
        /// Parses the node's listing in order with one running index: a server count first, then
        /// for each server a name line, an endpoint count and that many endpoint lines. The server
        /// count only decides whether parsing happens and does not bound the loop. An empty
        /// listing, or a count of zero or less, returns an empty list rather than null.
        /// </summary>
        public static List<OpcUaServer> GetOpcUaServers(string node)
        {
            List<OpcUaServer> servers = null;
            List<string> serverStrings = null;
            OpcUaServer server = null;
            string[] splitChar;
            EndpointConfig endpoint = null;
            string[] uriArray;
            string policyUri = null;

            servers = new List<OpcUaServer>();
            serverStrings = CimioApi.GetOpcUaServer(node);
            if (serverStrings.Count > 0)
            {
                // Convert.ToInt32 throws FormatException when the first entry is not an integer. A
                // null entry converts to 0, which yields an empty list.
                int serverCount = Convert.ToInt32(serverStrings[0]);
                //Server count should not be 0
                if (serverCount > 0)
                {
                    int index = 1;
                    while (index < serverStrings.Count - 1) //the last one is always null, so remove it.
                    {
                        //Look at each individual Opc Ua server
                        server = new OpcUaServer();
                        string nameLine = serverStrings[index++];
                        // The server name is everything before the first comma, so a name line of
                        // MyServer,urn:x gives MyServer. Each name line must contain a comma:
                        // without one, IndexOf returns -1 and Substring throws
                        // ArgumentOutOfRangeException.
                        server.Name = nameLine.Substring(0, nameLine.IndexOf(','));
                        // This count decides how many of the following entries belong to this
                        // server. When it is zero or less, the next entry is read as the next
                        // server's name line.
                        int endpointCount = Convert.ToInt32(serverStrings[index++]);
                        //if endpoints exist, add them;
                        if (endpointCount > 0)
                        {
                            for (int j = 0; j < endpointCount; j++)
                            {
                                //get endpoint path, secure mode;
                                string ep = serverStrings[index++];
                                splitChar = new string[1];
                                splitChar[0] = ",";
                                // Splits on every comma and keeps empty fields. Field 1 is the
                                // endpoint path, field 2 the security policy URI and field 3 the
                                // mode name; field 0 is not read.
                                uriArray = ep.Split(splitChar, StringSplitOptions.None);
                                //Endpoint uri contains URI, and mode.

                                if (uriArray.Length != 4)
                                {
                                    // A line that does not split into exactly four fields is
                                    // skipped. index has already moved past it, so the following
                                    // lines stay aligned with the endpoint count.
                                    continue;
                                }
                                endpoint = new EndpointConfig();
                                endpoint.EndpointPath = uriArray[1];
                                policyUri = uriArray[2];
                                // The policy is the text after the first '#', so a URI ending in
                                // #Basic256Sha256 gives Basic256Sha256. Without a '#', IndexOf
                                // returns -1, which makes the start 0 and the length the full
                                // length, so the whole URI is kept.
                                endpoint.SecurityPolicy = policyUri.Substring(policyUri.IndexOf("#") + 1, policyUri.Length - policyUri.IndexOf("#") - 1);
                                // The endpoint is added before its mode is set. The list holds the
                                // same object, so the mode assigned below still shows up in it.
                                server.Endpoints.Add(endpoint);

                                // Mode names are compared ignoring case. Anything other than None
                                // or Sign becomes SecureModeSignAndEncrypt.
                                if (String.Compare("None", uriArray[3], true) == 0)
                                {
                                    endpoint.SecureMode = OpcUaSecureMode.SecureModeNone;
                                }
                                else if (String.Compare("Sign", uriArray[3], true) == 0)
                                {
                                    endpoint.SecureMode = OpcUaSecureMode.SecureModeSign;
                                }
                                else
                                {
                                    endpoint.SecureMode = OpcUaSecureMode.SecureModeSignAndEncrypt;
                                }
                            }

                        }
                        // A server is added even when none of its endpoint lines parsed.
                        servers.Add(server);
                    }
                }
            }

            return servers;

        }
        /// <summary>
        /// Fetches a fresh listing for the node and scans the servers in order, comparing endpoint
        /// paths ignoring case. The first server with a matching endpoint wins, and the matched
        /// flag ends both loops. With no match, including when the node lists no servers, the
        /// result is Unknown.
        /// </summary>
        public static string GetOpcUaServerName(string node, string EndPointPath)
        {
            int i;
            List<OpcUaServer> oServers = null;
            List<EndpointConfig> endpoints;
            string serverName = null;
            serverName = "Unknown";
            oServers = GetOpcUaServers(node);
            i = 0;
            while (i < oServers.Count)
            {
                bool matched = false;
                endpoints = oServers[i].Endpoints;
                int j = 0;
                while (j < endpoints.Count)
                {
                    if (String.Compare(EndPointPath, endpoints[j].EndpointPath, true) == 0)
                    {
                        serverName = oServers[i].Name;
                        matched = true;
                        break;
                    }
                    j++;
                }
                if (matched)
                {
                    break;
                }
                i++;
            }
            return serverName;
        }
        /// <summary>
        /// Restores the properties from the argument of each process whose lowercased executable
        /// name contains cimio_opcua_dlgp; if several processes match, the last one's values
        /// remain. Each value is fetched with GetArgument, which is given the full list of keywords
        /// that UpdateExecutableArgument writes.
        /// </summary>
        protected override void AnalysisArgument()
        {
            List<string> keywords = null;
            int i;
            string secMode = null;
            string timeOrigin = null;
            string discovery = null;

            for (i = 0; i < this.Processes.Count; i++)
            {
                if (this.Processes[i].Executable.ToLower().Contains("cimio_opcua_dlgp"))
                {
                    keywords = new List<string>();
                    keywords.Add("-tcpservice");
                    keywords.Add("-nodename");
                    keywords.Add("-opcserver");
                    keywords.Add("-timeout");
                    keywords.Add("-keepalive");
                    keywords.Add("-samplesperinterval");
                    keywords.Add("-secmode");
                    keywords.Add("-secpolicy");
                    keywords.Add("-username");
                    keywords.Add("-password");
                    keywords.Add("-servername");
                    keywords.Add("-timeorigin");
                    keywords.Add("-historyrecoveryinterval");
                    keywords.Add("-opcuadiscoverytype");
                    keywords.Add("-end");

                    this.OpcUaEndpoint = GetArgument("-opcserver", this.Processes[i].Argument, keywords);
                    this.OpcUaServerNode = GetArgument("-nodename", this.Processes[i].Argument, keywords);
                    this.OpcUaUsername = GetArgument("-username", this.Processes[i].Argument, keywords);
                    this.OpcUaPassword = GetArgument("-password", this.Processes[i].Argument, keywords).Trim();
                    // Timeout and keep-alive are read without a presence check, so Convert.ToInt32
                    // throws FormatException on non-numeric text. The optional numeric keywords
                    // below are first tested for presence in the lowercased argument and otherwise
                    // fall back to 3 and 0.
                    this.OpcUaTimeout = Convert.ToInt32(GetArgument("-timeout", this.Processes[i].Argument, keywords));
                    this.OpcUaKeepAliveInterval = Convert.ToInt32(GetArgument("-keepalive", this.Processes[i].Argument, keywords));
                    if (this.Processes[i].Argument.ToLower().Contains("-samplesperinterval"))
                    {
                        this.OpcUaSamplesPerInterval = Convert.ToInt32(GetArgument("-samplesperinterval", this.Processes[i].Argument, keywords));

                    }
                    else
                    {
                        this.OpcUaSamplesPerInterval = 3;
                    }
                    this.OpcUaServerName = GetArgument("-servername", this.Processes[i].Argument, keywords);

                    secMode = GetArgument("-secmode", this.Processes[i].Argument, keywords);

                    // CompareTo is case-sensitive, so Sign or SignAndEncrypt in other casing falls
                    // to SecureModeNone. GetOpcUaServers, by contrast, compares mode names
                    // ignoring case.
                    if (secMode.CompareTo("SignAndEncrypt") == 0)
                    {
                        this.OpcUaMode = OpcUaSecureMode.SecureModeSignAndEncrypt;

                    }
                    else if (secMode.CompareTo("Sign") == 0)
                    {
                        this.OpcUaMode = OpcUaSecureMode.SecureModeSign;

                    }
                    else
                    {
                        this.OpcUaMode = OpcUaSecureMode.SecureModeNone;

                    }
                    this.OpcUaSecurityPolicy = GetArgument("-secpolicy", this.Processes[i].Argument, keywords);
                    if (this.OpcUaServerName.Length == 0)
                    {
                        this.OpcUaServerName = "Unknown";
                    }

                    timeOrigin = GetArgument("-timeorigin", this.Processes[i].Argument, keywords);
                    // The time origin is matched by containment and in this order, so a value that
                    // contains OpcUaServer is taken first. Only text that contains none of the
                    // three names becomes unknown.
                    if (timeOrigin.IndexOf("OpcUaServer") >= 0)
                    {
                        this.OpcUaTimeOrigin = TimestampSource.OpcUaServer;
                    }
                    else if (timeOrigin.IndexOf("Device") >= 0)
                    {
                        this.OpcUaTimeOrigin = TimestampSource.Device;
                    }
                    else if (timeOrigin.IndexOf("InfoPlus21") >= 0)
                    {
                        this.OpcUaTimeOrigin = TimestampSource.InfoPlus21;
                    }
                    else
                    {
                        this.OpcUaTimeOrigin = TimestampSource.unknown;
                    }

                    if (this.Processes[i].Argument.ToLower().Contains("-historyrecoveryinterval"))
                    {
                        this.OpcUaHistoryRecoveryInterval = Convert.ToInt32(GetArgument("-historyrecoveryinterval", this.Processes[i].Argument, keywords));
                    }
                    else
                    {
                        this.OpcUaHistoryRecoveryInterval = 0;
                    }

                    // When -opcuadiscoverytype is absent, OpcUaDiscovery keeps its current value
                    // instead of being reset, unlike the optional numbers above. Any value other
                    // than Endpoint, compared ignoring case, becomes Server.
                    if (this.Processes[i].Argument.ToLower().Contains("-opcuadiscoverytype"))
                    {
                        discovery = GetArgument("-opcuadiscoverytype", this.Processes[i].Argument, keywords);
                        if (String.Compare(discovery, "Endpoint", true) == 0)
                        {
                            this.OpcUaDiscovery = OpcUaDiscoveryType.Endpoint;
                        }
                        else
                        {
                            this.OpcUaDiscovery = OpcUaDiscoveryType.Server;
                        }
                    }
                }
            }
        }

        protected override void GenerateDefaultProcess()
        {

            CimioProcess dlgp = null;
            CimioProcess diopRead = null;
            CimioProcess diopWrite = null;
            CimioProcess diopUnsol = null;
            string readService, writeService, unsolService;

            this.Processes.Clear();
            dlgp = new CimioProcess();
            diopRead = new CimioProcess();
            diopWrite = new CimioProcess();
            diopUnsol = new CimioProcess();

            CimioApi.GetOpcUaService(this.DLGPService, out readService, out writeService, out unsolService);
            //Prepare the dlgp process
            dlgp.AutoGenerated = false;
            dlgp.Editable = true;
            dlgp.Executable = "cimio_opcua_dlgp.exe";
            dlgp.Name = "OPCUA DLGP";
            dlgp.Service = this.DLGPService;

            //Prepare the diop process
            diopRead.AutoGenerated = true;
            diopRead.Editable = false;
            diopRead.Executable = "cimio_opcua_read.exe";
            diopRead.Name = "OPCUA DIOP Read";
            diopRead.Service = readService;

            //Prepare the diop process
            diopWrite.AutoGenerated = true;
            diopWrite.Editable = false;
            diopWrite.Executable = "cimio_opcua_write.exe";
            diopWrite.Name = "OPCUA DIOP Write";
            diopWrite.Service = writeService;

            //Prepare the diop process
            diopUnsol.AutoGenerated = true;
            diopUnsol.Editable = false;
            diopUnsol.Executable = "cimio_opcua_unsol.exe";
            diopUnsol.Name = "OPCUA DIOP Unsol";
            diopUnsol.Service = unsolService;

            this.Processes.Add(dlgp);
            this.Processes.Add(diopRead);
            this.Processes.Add(diopWrite);
            this.Processes.Add(diopUnsol);
        }

    }
}
