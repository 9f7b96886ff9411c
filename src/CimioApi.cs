using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using Microsoft.Win32;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// CIM-IO API wrapper class
    /// </summary>
    public static partial class CimioApi
    {
        /// <summary>
        /// This constant is not read anywhere in this part of the class.
        /// </summary>
        static int CIM_VERSION_V11 = 16;
        static int operationTimeout = 300;
        static string appId = "";

        /// <summary>
        /// Field positions inside a CSD file
        /// </summary>
        private enum CsdLayout
        {
            /// <summary>
            /// The index is the position after splitting on commas and line breaks; position 2 is
            /// skipped and not read.
            /// </summary>
            csd_name = 0,
            csd_servicename = 1,
            csd_runflag = 3,
            csd_username = 4,
            csd_password = 5,
            csd_healthcheck = 6,
            csd_storeforwardflag = 7,
            csd_storefilepath = 8,
            csd_sctimeout = 9,
            csd_sttimeout = 10,
            csd_fwtimeout = 11,
            csd_fwmsgsize = 12,
            csd_scnotaginfo = 13,
            csd_stnotaginfo = 14,
            csd_scdevice = 15,
            /// <summary>
            /// The process count is followed by four fields per process: name, service, executable,
            /// argument.
            /// </summary>
            csd_Processcount = 16,
            csd_ProcessFirst = 17
        }

        /// <summary>
        /// Start CIM-IO manager service
        /// </summary>
        public static void StartCIMIOManagerService(int timeout)
        {
            ServiceController sc = null;
            sc = new ServiceController();
            sc.ServiceName = "AutoStartCIMIO";
            if (sc.Status == ServiceControllerStatus.Stopped)
            {
                sc.Start();
            }

            // This polls every 500 ms, so the loop waits up to timeout seconds; with 0 or a
            // negative timeout it returns at once without waiting.
            for (int i = 0; i < timeout * 2; i++)
            {
                System.Threading.Thread.Sleep(500);
                sc.Refresh();

                // The loop ends as soon as the service leaves StartPending, which may be Running
                // or a failed Stopped state; the caller must check the status itself.
                if (sc.Status != ServiceControllerStatus.StartPending)
                {
                    break;
                }
            }
            sc.Dispose();
        }

        /// <summary>
        /// Check the running status of CIM-IO manager
        /// </summary>
        /// <returns>if the CIM-IO manager is running, return true, otherwise return false</returns>
        public static bool IsCIMIOManagerRunning()
        {
            ServiceController sc = null;

            sc = new ServiceController();
            sc.ServiceName = "AutoStartCIMIO";
            sc.Refresh();
            bool running = (sc.Status == ServiceControllerStatus.Running);
            sc.Dispose();
            return running;
        }

        #region Server Management API
        /// <summary>
        /// List all CIMIO servers in the deployment directory
        /// </summary>
        /// <param name="node">hostname of computer</param>
        /// <returns>list of servers</returns>
        public static List<CimioServer> ListAllServer(string node)
        {
            return ListAllServer(node, 0);
        }

        /// <summary>
        /// List all CIMIO servers in the deployment directory
        /// </summary>
        /// <returns>list of servers</returns>
        public static List<CimioServer> ListAllServer()
        {
            return ListAllServer(GetHostName());
        }

        /// <summary>
        /// Add a little bit more extra logic that prevents using the wrong addServer flow.
        /// </summary>
        public static void AddServer(CimioServer s)
        {
            // The exact type is compared, so any subclass passes; only the plain base class, which
            // has no protocol-specific arguments, is refused.
            if (s.GetType() == typeof(CimioServer))
            {
                throw new Exception("CimioServer object can't be used to add a new CIMIO interface");
            }
            else
            {
                SetConfiguration(s, true);
                return;
            }
        }

        /// <summary>
        /// Set server's configuration
        /// </summary>
        /// <param name="s">CimioServer object</param>
        public static void SetServerConfiguration(CimioServer s)
        {
            SetConfiguration(s, false);
        }

        /// <summary>
        /// Set server' Puts configuration
        /// </summary>
        /// <param name="s">CimioServer object</param>
        public static void SetServerPutsConfiguration(CimioServer s)
        {
            SetPutsConfiguration(s);
        }

        /// <summary>
        /// Get server's configuration
        /// </summary>
        /// <param name="s">CimioServer object</param>
        public static void GetServerConfiguration(CimioServer s)
        {
            // Work on a copy so a failing read leaves the caller's object consistent; on failure
            // the copy is still written back with its status set to Unknown.
            CimioServer temp = null;

            temp = new CimioServer();
            temp.InitFromBaseObject(s);
            try
            {
                GetConfiguration(temp);
                GetPutsConfiguration(temp);
            }
            catch (Exception)
            {
                temp.ServerStatus = CimioServerStatus.Unknown;
            }

            // The copy is written back even after a failure, so fields read before the exception
            // are kept.
            s.InitFromBaseObject(temp);
        }

        /// <summary>
        /// Get server's Put configuration
        /// </summary>
        /// <param name="s">CimioServer object</param>
        public static void GetServerPutConfiguration(CimioServer s)
        {
            GetPutsConfiguration(s);
        }

        /// <summary>
        /// List all OPC DA servers
        /// </summary>
        /// <param name="node">hostname of node</param>
        /// <returns>list of OPC DA servers</returns>
        public static List<string> GetOPCDAServer(string node)
        {
            return OPCDAEnumrater.GetOPCDAServers(node);
        }

        /// <summary>
        /// List all OPC HDA servers installed on computer.
        /// </summary>
        /// <param name="node">hostname of node</param>
        /// <returns>list of OPC HDA servers</returns>
        public static List<string> GetOPCHDAServer(string node)
        {
            return OPCDAEnumrater.GetOPCHDAServers(node);
        }

        /// <summary>
        /// Generate default server name with name pattern
        /// </summary>
        /// <param name="type">server type</param>
        /// <returns>generated default name</returns>
        public static string GenerateDefaultServerName(CimioServerType type)
        {
            string name = null;
            List<CimioServer> servers = null;
            string serverName = null;
            string dlgpService = null;
            int cnt;

            // An empty result means all numbers from 1 to 99 are taken for this prefix.
            name = "";
            // Every DLGP service on this host is gathered so that generated names do not clash
            // with existing ones; the comparison below is case-sensitive.
            List<string> dlgpServices = new List<string>();
            servers = ListAllServer();
            for (int i = 0; i < servers.Count; i++)
            {
                dlgpServices.Add(servers[i].DLGPService);
            }

            switch (type)
            {
                case CimioServerType.IOpc:
                    {
                        serverName = "I_OPC_";
                        break;
                    }
                case CimioServerType.IOpcUA:
                    {
                        serverName = "I_OPCUA_";
                        break;
                    }
                case CimioServerType.ISemAPI:
                    {
                        serverName = "I_SEMAPI_";
                        break;
                    }
                case CimioServerType.IFch:
                    {
                        serverName = "I_FCH_";
                        break;
                    }
                case CimioServerType.IRni:
                    {
                        serverName = "I_RNI_";
                        break;
                    }
                case CimioServerType.IFoxApi:
                    {
                        serverName = "CIMIOFOXIA";
                        break;
                    }
                case CimioServerType.IOdx:
                    {
                        serverName = "CIMIOODX";
                        break;
                    }
                case CimioServerType.IPI:
                    {
                        serverName = "IO_PI_";
                        break;
                    }
                case CimioServerType.IRSLinx:
                    {
                        serverName = "I_RSLINX_";
                        break;
                    }
                case CimioServerType.ISETCIM:
                    {
                        serverName = "CIMIOSETCIM_200";
                        break;
                    }
                case CimioServerType.IWestinghouse:
                    {
                        serverName = "I_WH_";
                        break;
                    }
                case CimioServerType.IAcg10:
                    {
                        serverName = "I_ACG10_";
                        break;
                    }
                case CimioServerType.ISimul:
                    {
                        serverName = "CIMIOSIMUL";
                        break;
                    }
                case CimioServerType.IODMCP:
                    {
                        serverName = "CIMIODMCP";
                        break;
                    }
                case CimioServerType.IOpcUASimul:
                    {
                        serverName = "CIMIOOPCUA";
                        break;
                    }
                case CimioServerType.IPD:
                    {
                        serverName = "I_PD_";
                        break;
                    }
                case CimioServerType.IUnknown:
                default:
                    {
                        serverName = "I_CIMIO_";
                        break;
                    }
            }

            //Some version has limit for full service name with 15 characters
            //and require a short name for simulation interface, i.e. SIM, POLL etc.
            if (type == CimioServerType.ISETCIM ||
                type == CimioServerType.ISimul ||
                type == CimioServerType.IFoxApi ||
                type == CimioServerType.IOdx ||
                type == CimioServerType.IOpcUASimul||
                type == CimioServerType.IODMCP)
            {
                name = serverName;
                return name;
            }

            // Names are numbered from 1, for example I_OPC_1, I_OPC_2, and the lowest free number
            // is used.
            for (cnt = 1; cnt < 100; cnt++)
            {
                dlgpService = serverName;
                dlgpService += Convert.ToString(cnt);
                if (!dlgpServices.Contains(dlgpService))
                {
                    name = dlgpService;
                    break;
                }
            }

            return name;
        }

        /// <summary>
        /// Generate history service name according to CIM-IO version
        /// </summary>
        /// <param name="dlgpService">service name</param>
        /// <param name="type">server type</param>
        /// <returns>history service name</returns>
        public static string GenerateHistoryServiceName(string dlgpService, CimioServerType type)
        {
            string historyService = null;

            historyService = dlgpService;
            // SETCIM gets a fixed history name and the simulator reuses the DLGP name; all other
            // types add "_H".
            if (type == CimioServerType.ISETCIM)
            {
                historyService = "CIMIOSETCIMH_200";
            }
            else if (type == CimioServerType.ISimul)
            {
                historyService = dlgpService;
            }
            else
            {
                // This keeps the name within 15 characters: a 20-character name keeps its last 13
                // characters (start at 20+2-15 = 7) and adds "_H", giving 15.
                if (dlgpService.Length > 13)
                {
                    historyService = dlgpService.Substring(dlgpService.Length + 2 - 15);
                }
                historyService += "_H";
            }

            return historyService;
        }

        /// <summary>
        /// Check if there is a server dlgp service name with server name exists
        /// </summary>
        /// <param name="name">server name</param>
        /// <returns>if a server name already used return true, else return false</returns>
        public static bool IsServerAlreadyExisted(string name)
        {
            int cnt;
            List<CimioServer> servers = null;
            bool exist = false;

            servers = ListAllServer();
            for (cnt = 0; cnt < servers.Count; cnt++)
            {
                // The match ignores case, unlike the name generator above.
                if (string.Compare(servers[cnt].DLGPService, name, true) == 0)
                {
                    exist = true;
                    break;
                }
            }

            return exist;
        }

        #endregion

        #region Logical Device Management API
        /// <summary>
        /// Add a device to CIM-IO, either a logical device or a real device
        /// </summary>
        /// <param name="device">logical device</param>
        public static void AddLogicalDevice(LogicalDevice device)
        {
            // The base device takes the primary side; the _PRI and _SEC entries each get their own
            // side.
            AddDevice(device.Name, device.PrimaryNode, device.PrimaryService, device.PrimaryHistoricalService);
            if (device.BeRedundant)
            {
                // Redundant devices need two more entries whose names come from the base name with
                // a _PRI or _SEC suffix; removal must build the same names.
                AddDevice(GetPrimaryDeviceName(device.Name), device.PrimaryNode, device.PrimaryService, device.PrimaryHistoricalService);
                AddDevice(GetSecondaryDeviceName(device.Name), device.SecondaryNode, device.SecondaryService, device.SecondaryHistoricalService);
            }
        }

        /// <summary>
        /// Remove a device from CIM-IO
        /// </summary>
        /// <param name="device">device will be removed</param>
        public static void RemoveLogicalDevice(LogicalDevice device)
        {
            RemoveDevice(device.Name);
            if (device.BeRedundant == true)
            {
                RemoveDevice(GetPrimaryDeviceName(device.Name));
                RemoveDevice(GetSecondaryDeviceName(device.Name));
            }
        }

        /// <summary>
        /// Get default logical device name of "CIMIO_1", "CIMIO_2" etc.
        /// </summary>
        /// <returns>generated CIM-IO device name</returns>
        public static unsafe string GetDefaultLogicalDeviceName()
        {
            string name;
            int cnt;
            bool nameExisted;
            LogicalDevice[] devices;
            bool tagExisted;
            string nameBase = "CIMIO_";

            name = "";
            devices = ListLogicalDevice();
            // Candidates are CIMIO_1 to CIMIO_99; if all are taken, the returned name is CIMIO_99
            // even though it is in use.
            for (cnt = 1; cnt < 100; cnt++)
            {
                nameExisted = false;
                tagExisted = false;
                name = nameBase + Convert.ToString(cnt);

                //check device name occupied or not
                for (int i = 0; i < devices.Length; i++)
                {
                    // Device names are compared ignoring case; the tag check runs only when the
                    // name is free, to avoid a native call.
                    if (string.Compare(name, devices[i].Name, true) == 0)
                    {
                        nameExisted = true;
                    }
                }

                if (!nameExisted)
                {
                    //check tag name occupied or not
                    MarshalAnsi ma_name = new MarshalAnsi(name);
                    tagExisted = IsTagAlreadyExist(ma_name.GetAnsi());
                }

                if (!tagExisted && !nameExisted)
                {
                    break;
                }
            }

            return name;
        }
        #endregion

        #region Port/Service Management API
        /// <summary>
        /// Add a new service port
        /// </summary>
        /// <param name="service">service name</param>
        /// <param name="port">port number</param>
        public static unsafe void AddServicePort(string service, int port)
        {
            MarshalAnsi ma_service = new MarshalAnsi(service);
            Module1.AddServiceToFile(ma_service.GetAnsi(), port);
        }

        /// <summary>
        /// Remove a service port
        /// </summary>
        /// <param name="service">service name</param>
        public static unsafe void RemoveServicePort(string service)
        {
            MarshalAnsi ma_service = new MarshalAnsi(service);
            Module1.RemoveServiceFromFile(ma_service.GetAnsi());
        }
        #endregion
        #region Common
        /// <summary>
        /// Check tag exist status
        /// </summary>
        /// <param name="tagName">tag name as a string</param>
        /// <returns>if the tag exists, return true, else return false</returns>
        public static unsafe bool DoesTagAlreadyExist(string tagName)
        {
            MarshalAnsi ma_name = new MarshalAnsi(tagName);
            return IsTagAlreadyExist(ma_name.GetAnsi());
        }
        #endregion

        #region Properties
        /// <summary>
        /// Application id used for CIM-IO operations
        /// </summary>
        public static string AppId
        {
            get
            {
                return appId;
            }
        }

        /// <summary>
        /// Timeout of CIM-IO operations
        /// </summary>
        public static int OperationTimeout
        {
            get
            {
                return operationTimeout;
            }
            set
            {
                operationTimeout = value;
            }
        }
        #endregion

        #region Private Methods

        #region Device and server management 
        /// <summary>
        /// Get all the device information from csd files
        /// </summary>
        /// <returns>server list</returns>
        private static List<CimioServer> GetDevicesFromCfgFile()
        {
            List<CimioServer> servers = null;
            FileInfo fi = null;
            int cnt;
            CimioServer s = null;
            string cimioDir = null;
            StreamReader sr = null;
            FileInfo[] filesInfo = null;
            servers = new List<CimioServer>();
            string content = null;

            cimioDir = CIMIOEnvironment.CIMIOMGMT;
            // A missing or unset management directory gives an empty list rather than an error.
            if (cimioDir != null && System.IO.Directory.Exists(cimioDir))
            {
                DirectoryInfo d = new DirectoryInfo(cimioDir);
                filesInfo = d.GetFiles();
                for (cnt = 0; cnt < filesInfo.Length; cnt++)
                {
                    fi = filesInfo[cnt];
                    // The extension match is case-sensitive, so a file ending in ".CSD" is
                    // skipped.
                    if (fi.Extension == ".csd")
                    {
                        s = new CimioServer();
                        // The name is first set from the file name, then replaced by the first CSD
                        // field during parsing.
                        s.Name = fi.Name.Substring(0, fi.Name.Length - ".csd".Length);
                        // The reader is not closed if ReadToEnd throws.
                        sr = fi.OpenText();
                        content = sr.ReadToEnd();
                        sr.Close();
                        try
                        {
                            // A file that cannot be parsed is skipped without notice, so one bad
                            // file does not hide the rest.
                            Unserialize(content, s);
                        }
                        catch (Exception)
                        {
                            continue;
                        }
                        s.ServerNode = GetHostName();
                        servers.Add(s);
                    }
                }
            }
            return servers;
        }

        /// <summary>
        /// unserialize a CSD formated data from a string to a CimioServer object. 
        /// The "s" object will be assigned as the next emuerated service configuration item.
        /// </summary>
        /// <param name="content">csd file content</param>
        /// <param name="s">CimioServer to save the configuration</param>
        private static void Unserialize(string content, CimioServer s)
        {
            string[] lines = null;
            CimioProcess process;
            int cnt;
            String[] delimiters = new string[] { ",", "\r\n" };
            // Every field is split out, so any number of processes can be read.
            lines = content.Split(delimiters, StringSplitOptions.None);

            // At least 17 fields are needed to reach the process count; fewer means the file is
            // rejected.
            if (lines.Length < (int)CsdLayout.csd_ProcessFirst)
            {
                throw new Exception("invalid CSD  stream");
            }

            s.Name = lines[(int)CsdLayout.csd_name];
            s.DLGPService = lines[(int)CsdLayout.csd_servicename];
            // Any value other than the exact text "DontRun" means the server starts at boot; the
            // store-forward flag works the same way with "NoStoreForward".
            if (lines[(int)CsdLayout.csd_runflag] == "DontRun")
            {
                s.StartAtBoot = false;
            }
            else
            {
                s.StartAtBoot = true;
            }
            s.Username = lines[(int)CsdLayout.csd_username];
            s.Password = lines[(int)CsdLayout.csd_password];
            if (lines[(int)CsdLayout.csd_healthcheck] == "1")
            {
                s.HealthCheck = true;
            }
            else
            {
                s.HealthCheck = false;
            }
            if (lines[(int)CsdLayout.csd_storeforwardflag] == "NoStoreForward")
            {
                s.EnableStoreForward = false;
            }
            else
            {
                s.EnableStoreForward = true;
            }
            s.StoreFilePath = lines[(int)(CsdLayout.csd_storefilepath)];
            s.SC_Timeout = lines[(int)(CsdLayout.csd_sctimeout)];
            s.ST_Timeout = lines[(int)(CsdLayout.csd_sttimeout)];
            s.FW_Timeout = lines[(int)(CsdLayout.csd_fwtimeout)];
            s.FW_MSGS = lines[(int)(CsdLayout.csd_fwmsgsize)];
            s.SC_NOTAGINFO = lines[(int)(CsdLayout.csd_scnotaginfo)];
            s.ST_NOTAGINFO = lines[(int)(CsdLayout.csd_stnotaginfo)];
            s.SC_DEVICE = lines[(int)(CsdLayout.csd_scdevice)];
            // Each process takes four fields starting at 17; for example a count of 2 reads fields
            // 17-20 and 21-24. A non-numeric count throws, and a count larger than the fields
            // present runs past the end of the array.
            for (cnt = (int)CsdLayout.csd_ProcessFirst;
                 cnt < Convert.ToInt32(lines[(int)CsdLayout.csd_Processcount]) * 4 + (int)CsdLayout.csd_ProcessFirst;
                 cnt += 4)
            {
                process = new CimioProcess();
                process.Name = lines[cnt];
                process.Service = lines[cnt + 1];
                process.Executable = lines[cnt + 2];
                process.Argument = lines[cnt + 3];
                process.Editable = true;
                process.Status = CimioProcessStatus.ProcessUnknown;
                s.Processes.Add(process);
            }

        }

        /// <summary>
        /// Convert NativeServerStatus to ServerStatus
        /// </summary>
        /// <param name="status">NativeServerStatus object</param>
        /// <returns>ServerStatus gotten from Native object</returns>
        private static CimioServerStatus NativeServerStatus2ServerStatus(CIMIO_MGMT_SERVER_STATUS status)
        {
            CimioServerStatus svrStatus = CimioServerStatus.Stopped;

            switch (status)
            {
                case CIMIO_MGMT_SERVER_STATUS.CIMIO_MGMT_SERVERS_STOP:
                    {
                        svrStatus = CimioServerStatus.Stopped;
                        break;
                    }
                case CIMIO_MGMT_SERVER_STATUS.CIMIO_MGMT_SERVERS_PART_RUN:
                    {
                        svrStatus = CimioServerStatus.PartiallyRunning;
                        break;
                    }
                case CIMIO_MGMT_SERVER_STATUS.CIMIO_MGMT_SERVERS_ALL_RUN:
                    {
                        svrStatus = CimioServerStatus.Running;
                        break;
                    }
                default:
                    {
                        svrStatus = CimioServerStatus.Unknown;
                        break;
                    }
            }

            return svrStatus;
        }

        /// <summary>
        /// Convert NativeProcessStatus to ProcessStatus
        /// </summary>
        /// <param name="status">NativeProcessStatus object</param>
        /// <returns>ProcessStatus gotten from NativeProcessStatus object</returns>
        private static CimioProcessStatus NativeProcessStatus2ProcessStatus(CIMIO_MGMT_COMPONENT_STATUS status)
        {
            CimioProcessStatus procStatus = CimioProcessStatus.ProcessStopped;

            switch (status)
            {
                case CIMIO_MGMT_COMPONENT_STATUS.CIMIO_MGMT_COMPS_STOP:
                    {
                        procStatus = CimioProcessStatus.ProcessStopped;
                        break;
                    }
                case CIMIO_MGMT_COMPONENT_STATUS.CIMIO_MGMT_COMPS_RUN:
                    {
                        procStatus = CimioProcessStatus.ProcessRunning;
                        break;
                    }
                default:
                    {
                        procStatus = CimioProcessStatus.ProcessUnknown;
                        break;
                    }
            }

            return procStatus;
        }

        /// <summary>
        /// Convert ProcessType to NativeProcessType
        /// </summary>
        /// <param name="type">ProcessType</param>
        /// <returns>NativeProcessType</returns>
        private static CIMIOADM_COMPONENT_TYPE ProcessType2ComponentType(ProcessType type)
        {
            CIMIOADM_COMPONENT_TYPE procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_NONE;

            switch (type)
            {
                case ProcessType.ProcessUnknown:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_NONE;
                        break;
                    }
                case ProcessType.ProcessDLGP:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_DLGP;
                        break;
                    }
                case ProcessType.ProcessHistDLGP:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_HDLGP;
                        break;
                    }
                case ProcessType.ProcessDIOPRead:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_DIOPREAD;
                        break;
                    }
                case ProcessType.ProcessDIOPWrite:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_DIOPWRITE;
                        break;
                    }
                case ProcessType.ProcessDIOPUnsol:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_DIOPUNSOL;
                        break;
                    }
                case ProcessType.ProcessStore:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_STORE;
                        break;
                    }
                case ProcessType.ProcessForward:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_FORWARD;
                        break;
                    }
                default:
                    {
                        procType = CIMIOADM_COMPONENT_TYPE.CIMIOADM_CMP_NONE;
                        break;
                    }
            }

            return procType;
        }
        #endregion

        #region Store and Forward Methods
        /// <summary>
        /// Generate S&amp;F service names for use of Scanner, Store and Forward.
        /// </summary>
        /// <param name="dlgpService">DLGP service name</param>
        /// <param name="pScanner">storage of scanner service name</param>
        /// <param name="pStore">storage of store service name</param>
        /// <param name="pForward">storage of forward service name</param>
        private static unsafe void GenerateSFService(sbyte* dlgpService, _cimio_service* pScanner, _cimio_service* pStore, _cimio_service* pForward)
        {
            Module1.CIMIO_MGMT_GetStoFwdServ(dlgpService, pScanner,
                                                  pStore, pForward);
        }

        /// <summary>
        /// Check a given device name is a redundant name or not
        /// </summary>
        /// <param name="deviceName">device name</param>
        /// <returns>0 - normal device, 1 - primary device, 2 - secondary device</returns>
        private static int IsRedundantDeviceName(string deviceName)
        {
            const int DEVICE_NORMAL = 0;
            const int DEVICE_PRIMARY = 1;
            const int DEVICE_SECONDARY = 2;

            int isRedundant = DEVICE_NORMAL;

            // The name must be longer than the suffix, so the bare text "_PRI" counts as a normal
            // device.
            if (deviceName.Length > 4)
            {
                if (string.Compare(deviceName.Substring(deviceName.Length - 4), "_PRI", true) == 0)
                {
                    isRedundant = DEVICE_PRIMARY;
                }
                else if (string.Compare(deviceName.Substring(deviceName.Length - 4), "_SEC", true) == 0)
                {
                    isRedundant = DEVICE_SECONDARY;
                }
            }

            return isRedundant;
        }

        /// <summary>
        /// Generate redundant device primary side device name according to original device name
        /// </summary>
        /// <param name="deviceName">normal device name</param>
        /// <returns>primary side device name</returns>
        private static string GetPrimaryDeviceName(string deviceName)
        {
            int tryPos;
            string ret = null;

            // Names of 12 characters or more lose their first four characters before the suffix is
            // added; for example "ABCDEFGHIJKL" (12) gives "EFGHIJKL_PRI" (12).
            if (deviceName.Length < 12)
            {
                tryPos = 0;
            }
            else
            {
                tryPos = 4;
            }

            ret = deviceName.Substring(tryPos);
            ret += "_PRI";

            return ret;
        }

        /// <summary>
        /// Generate redundant device secondary side device name according to original device name
        /// </summary>
        /// <param name="deviceName">normal device name</param>
        /// <returns>secondary side device name</returns>
        private static string GetSecondaryDeviceName(string deviceName)
        {
            int tryPos;
            string ret = null;

            // This uses the same trimming rule as the primary name, so both sides of one device
            // stay paired.
            if (deviceName.Length < 12)
            {
                tryPos = 0;
            }
            else
            {
                tryPos = 4;
            }

            ret = deviceName.Substring(tryPos);
            ret += "_SEC";

            return ret;

        }
        #endregion
        #endregion
    }
}
