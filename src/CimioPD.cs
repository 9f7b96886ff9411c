/*
 * Holds the settings of a CIM-IO interface for process data, builds the argument string its
 * processes share and reads the server name back from it. The static GetADSAServers parses the
 * listing that CimioApi.GetADSAServer returns for a node into ADSAServer objects, with one
 * DataSourceConfig per property line. The two lookup methods search that result by data source
 * name. GenerateDefaultProcess puts the DLGP at index 0, which is where AnalysisArgument reads its
 * argument from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// One data source entry, holding the name shared by its server and the property key from one
    /// listing line. Both fields start empty rather than null.
    /// </summary>
    public class DataSourceConfig
    {
        public string DSName;
        public string PropertyKey;
        public DataSourceConfig()
        {
            this.DSName = "";
            this.PropertyKey = "";
        }
    }
    /// <summary>
    /// Name and the list start empty, so a server that has no property lines keeps an empty name.
    /// </summary>
    public class ADSAServer
    {
        public string Name;
        public List<DataSourceConfig> DataSources;

        public ADSAServer()
        {
            this.Name = "";
            this.DataSources = new List<DataSourceConfig>();
        }
    }
   
    public class CimioPD : CimioServer
    {
        private string _PDServer;
        private string _PDServerNode;
        private string _PDType;
        private string _PDProperty;

	    /// <summary>
	    /// PDServer starts as Unknown and PDServerNode as empty; PDType and PDProperty are left
	    /// null.
	    /// </summary>
	    public CimioPD()
	    {
		    this.PDServerNode = "";
		    this.PDServer = "Unknown";
	    }
	    /// <summary>
	    /// Builds -service &lt;DLGPService&gt; -server &lt;PDServer&gt; -end, with spaces between
	    /// keywords and values, and assigns it to every process that is not a scan, store or
	    /// forward process. DLGPService is used as it stands rather than being taken from
	    /// Processes[0].
	    /// </summary>
	    public override void UpdateExecutableArgument()
	    {
		    int i;
		    string argument = null;

		    base.UpdateExecutableArgument();
		    argument = "";
		    argument += "-service " + this.DLGPService;
		    argument += " -server " + this.PDServer;
		    argument += " -end";

		    for (i = 0;i < this.Processes.Count;i++)
		    {
			    if (CimioProcess.GetProcessType(this.Processes[i].Executable) != ProcessType.ProcessScan && CimioProcess.GetProcessType(this.Processes[i].Executable) != ProcessType.ProcessStore && CimioProcess.GetProcessType(this.Processes[i].Executable) != ProcessType.ProcessForward)
		    	{
			    	//DIOP also can set argument.
			    	this.Processes[i].Argument = argument;
			    }
		    }

	    }

	    public override string GetInterfaceDescription()
	    {
		    return "CIM-IO for ProcessData";
	    }

        #region Public Properties

        // process data server
        public string PDServer
        {
            get
            {
                return _PDServer;
            }
            set
            {
                _PDServer = value;
            }
        }
        // server node
        public string PDServerNode
        {
            get
            {
                return _PDServerNode;
            }
            set
            {
                _PDServerNode = value;
            }

        }
        // PD type
        public string PDType
        {
            get
            {
                return _PDType;
            }
            set
            {
                _PDType = value;
            }

        }

        // Property key
        public string PDProperty
        {
            get
            {
                return _PDProperty;
            }
            set
            {
                _PDProperty = value;
            }

        }


        #endregion

        /// <summary>
        /// MarshalAs U1 marshals the bool result as a single byte for interop callers. The method
        /// always reports false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public override bool SupportHistoryDLGP()
        {
            return false;

        }

        /// <summary>
        /// Parses the listing with one running index: a server count, then for each server a name
        /// line, a data source count and that many property lines, and the final entry is not read.
        /// Each name line must contain a comma and an opening parenthesis, otherwise Substring
        /// throws.
        /// </summary>
        public static List<ADSAServer> GetADSAServers(string node)
        {
            List<ADSAServer> servers = null;
            List<string> serverStrings = null;
            string dsName = null;
            DataSourceConfig dataSource = null;
            string PropertyTag = null;
            ADSAServer server = null;
            servers = new List<ADSAServer>();
            serverStrings = CimioApi.GetADSAServer(node);
            if (serverStrings.Count > 0)
            {
                int serverCount = Convert.ToInt32(serverStrings[0]);
                //Server count should not be 0
                if (serverCount > 0)
                {
                    int index = 1;
                    while (index < serverStrings.Count - 1)
                    {
                        server = new ADSAServer();
                        string nameLine = serverStrings[index++];
                        dsName = nameLine.Substring(0, nameLine.IndexOf(','));
                        // Keeps the text from one character before '(' onward. A name part of abc
                        // (x) therefore gives " (x)" with its leading space, and every data source
                        // of this server shares that name.
                        dsName = dsName.Substring(dsName.IndexOf('(') - 1);//Remove computer
                        int dsCount = Convert.ToInt32(serverStrings[index++]);

                        for(int j = 0; j < dsCount; j++)
                        {
                            PropertyTag = serverStrings[index++];
                            dataSource = new DataSourceConfig();
                            dataSource.DSName = dsName;
                            // Each property line is split at its first comma. The text after the
                            // comma is the property key, and the text before it becomes
                            // server.Name, which each line overwrites, so the last line's prefix
                            // is kept.
                            dataSource.PropertyKey = PropertyTag.Substring(PropertyTag.IndexOf(',') + 1);
                            server.Name = PropertyTag.Substring(0, PropertyTag.IndexOf(','));
                            server.DataSources.Add(dataSource);
                        }
                        servers.Add(server);
                    }
                }
            }

            return servers;

        }
        /// <summary>
        /// Fetches a fresh listing and returns the name of the first server that has a data source
        /// whose name equals DSName, ignoring case. When no data source matches, it returns
        /// Unknown.
        /// </summary>
        public static string GetADSAServerName(string node, string DSName)
        {
            int i;
            List<ADSAServer> oServers = null;
            List<DataSourceConfig> dataSources;
            string serverName = null;
            serverName = "Unknown";
            oServers = GetADSAServers(node);
            i = 0;
            while (i < oServers.Count)
            {
                bool matched = false;
                dataSources = oServers[i].DataSources;
                int j = 0;
                while (j < dataSources.Count)
                {
                    if ( String.Compare(DSName, dataSources[j].DSName, true) == 0)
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
        /// Get the access method and PropertyKey from DSName (Data Source Name)
        /// </summary>
        /// <param name="node"></param>
        /// <param name="DSName"></param>
        /// <returns>return null if can not find server.</returns>
        public static DataSourceConfig GetADSAServerTypeandKeyProperty(string node, string DSName)
        {
            int i;
            List<ADSAServer> oServers = null;
            DataSourceConfig dataSourceFound = null;
            oServers = GetADSAServers(node);
            // The outer loop's condition stops it as soon as a match is found, so later servers
            // are never examined. The result stays null when nothing matches.
            for (i = 0; i < oServers.Count && dataSourceFound == null; i++)
            {
                // This matches DSName against the data source names, ignoring case, and returns
                // the first data source that matches.
                foreach (DataSourceConfig dataSource in oServers[i].DataSources)
                {
                    if ( String.Compare(DSName, dataSource.DSName, true) == 0)
                    {
                        dataSourceFound = dataSource;
                        break;
                    }
                }
            }
            return dataSourceFound;

        }


        protected override void GenerateDefaultProcess()
        {

            CimioProcess dlgp, diopread, diopwrite, diopunsol;
            string readService, writeService, unsolService;
            this.Processes.Clear();
            this.PDServerNode = CimioApi.GetHostName();

            CimioApi.GetOpcUaService(this.DLGPService, out readService, out writeService, out unsolService);
            dlgp = new CimioProcess();
            dlgp.Name = "CIMIO for Process Data DLGP";
            dlgp.Service = this.DLGPService;
            dlgp.Executable = "cimio_cimpdi_dlgp.exe";
            dlgp.Editable = true;
            dlgp.AutoGenerated = false;
            this.Processes.Add(dlgp);

            diopread = new CimioProcess();
            diopread.Name = "CIMIO for Process Data read DIOP";
            diopread.Service = readService;
            diopread.Executable = "cimio_cimpdi_read.exe";
            diopread.Editable = true;
            diopread.AutoGenerated = false;
            this.Processes.Add(diopread);

            diopwrite = new CimioProcess();
            diopwrite.Name = "CIMIO for Process Data write DIOP";
            diopwrite.Service = writeService;
            diopwrite.Executable = "cimio_cimpdi_write.exe";
            diopwrite.Editable = true;
            diopwrite.AutoGenerated = false;
            this.Processes.Add(diopwrite);

            diopunsol = new CimioProcess();
            diopunsol.Name = "CIMIO for Process Data unsolicited DIOP";
            diopunsol.Service = unsolService;
            diopunsol.Executable = "cimio_cimpdi_unsol.exe";
            diopunsol.Editable = true;
            diopunsol.AutoGenerated = false;
            this.Processes.Add(diopunsol);

        }



        /// <summary>
        /// Restores only PDServer, from the argument of Processes[0]; the other properties are left
        /// as they are. A null result becomes an empty string, and any other value is trimmed of
        /// surrounding whitespace.
        /// </summary>
        protected override void  AnalysisArgument()
        {
            List<string> keywords = null;
            string dlgpArgument = null;
            dlgpArgument = this.Processes[0].Argument;

            keywords = new List<string>();
            keywords.Add("-server");
            keywords.Add("-service");
            keywords.Add("-end");
            this.PDServer = GetArgument("-server", dlgpArgument, keywords);

            if (this.PDServer == null)
                this.PDServer = "";
            else
                this.PDServer = this.PDServer.Trim();
        }
    }
}
