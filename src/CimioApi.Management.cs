using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// CIM-IO API wrapper class: server configurations in the CSD files, put permissions, logical
    /// devices and what a node offers to browsing
    /// </summary>
    public static partial class CimioApi
    {
        #region Server Management API
        /// <summary>
        /// List all CIMIO servers that the node's manager holds, each with its run state
        /// </summary>
        /// <param name="node">hostname of computer; the servers are those of CIMIOEnvironment.CIMIOMGMT</param>
        /// <param name="reserved">reserved, 0</param>
        /// <returns>list of servers</returns>
        public static List<CimioServer> ListAllServer(string node, int reserved)
        {
            List<CimioServer> servers = null;

            servers = GetDevicesFromCfgFile();
            servers.ForEach(GetProcessTypesAndRunStatus);

            return servers;
        }

        /// <summary>
        /// Name of this host
        /// </summary>
        /// <returns>host name</returns>
        public static string GetHostName()
        {
            return IPGlobalProperties.GetIPGlobalProperties().HostName;
        }

        /// <summary>
        /// Make the read, write and unsolicited DIOP service names of a DLGP service: its last 11
        /// characters with "READ", and its last 10 with "WRITE" and with "UNSOL", so that each
        /// name stays within 15 characters.
        /// </summary>
        /// <param name="dlgpService">DLGP service name</param>
        /// <param name="readService">read DIOP service name</param>
        /// <param name="writeService">write DIOP service name</param>
        /// <param name="unsolService">unsolicited DIOP service name, or the reason no names were made</param>
        /// <returns>false when no names can be made, for an empty DLGP service</returns>
        public static bool GetOpcUaService(string dlgpService, out string readService, out string writeService, out string unsolService)
        {
            readService = "";
            writeService = "";
            if (string.IsNullOrEmpty(dlgpService))
            {
                unsolService = "The DIOP service names are made from the DLGP service name, which is empty.";
                return false;
            }

            readService = LastCharacters(dlgpService, 11) + "READ";
            writeService = LastCharacters(dlgpService, 10) + "WRITE";
            unsolService = LastCharacters(dlgpService, 10) + "UNSOL";
            return true;
        }
        #endregion

        #region Logical Device Management API
        /// <summary>
        /// List the logical devices; the _PRI and _SEC entries of a redundant device fill its two
        /// sides and are not listed on their own.
        /// </summary>
        /// <returns>logical devices</returns>
        public static LogicalDevice[] ListLogicalDevice()
        {
            List<string[]> entries = null;
            List<LogicalDevice> devices = null;
            string[] primary = null;
            string[] secondary = null;
            string[] primarySide = null;

            entries = ReadDeviceEntries();
            devices = new List<LogicalDevice>();
            foreach (string[] entry in entries)
            {
                if (IsRedundantDeviceName(entry[0]) != 0)
                {
                    continue;
                }

                LogicalDevice device = new LogicalDevice();
                device.Name = entry[0];
                primary = FindDeviceEntry(entries, GetPrimaryDeviceName(device.Name));
                secondary = FindDeviceEntry(entries, GetSecondaryDeviceName(device.Name));
                device.BeRedundant = primary != null && secondary != null;
                // A redundant device takes its primary side from its _PRI entry.
                primarySide = device.BeRedundant ? primary : entry;
                device.PrimaryNode = DeviceField(primarySide, 1);
                device.PrimaryService = DeviceField(primarySide, 2);
                device.PrimaryHistoricalService = DeviceField(primarySide, 3);
                if (device.BeRedundant)
                {
                    device.SecondaryNode = DeviceField(secondary, 1);
                    device.SecondaryService = DeviceField(secondary, 2);
                    device.SecondaryHistoricalService = DeviceField(secondary, 3);
                }
                devices.Add(device);
            }

            return devices.ToArray();
        }
        #endregion

        #region Browse API
        /// <summary>
        /// List the OPC UA servers of a node and their endpoints, in the layout that
        /// CimioOpcUa.GetOpcUaServers reads
        /// </summary>
        /// <param name="node">hostname of node</param>
        /// <returns>server count, then for each server a "name,node" line, its endpoint count and
        /// its "name,endpoint url,security policy uri,mode" lines; last, null</returns>
        public static List<string> GetOpcUaServer(string node)
        {
            return GroupedList(node, OpcUaLocalDiscovery.Endpoints.Get(node).Select(e => new KeyValuePair<string, string>(
                e.ServerName, e.ServerName + "," + e.EndpointUrl + "," + e.SecurityPolicyUri + "," + e.SecurityMode)));
        }

        /// <summary>
        /// List the process-data sources of a node, in the layout that CimioPD.GetADSAServers reads
        /// </summary>
        /// <param name="node">hostname of node</param>
        /// <returns>source count, then for each source a "computer (source),node" line, its entry
        /// count and its "server type,key property" lines; last, null</returns>
        public static List<string> GetADSAServer(string node)
        {
            return GroupedList(node, ProcessDataDirectory.Entries.Get(node).Select(e => new KeyValuePair<string, string>(
                e.Computer + " (" + e.Source + ")", e.ServerType + "," + e.KeyProperty)));
        }
        #endregion

        #region Private Methods

        #region Device and server management
        /// <summary>
        /// Write a server's configuration to its CSD file, after bringing its processes up to date
        /// </summary>
        /// <param name="s">CimioServer object</param>
        /// <param name="isNew">a new server must not exist yet, and registers its service ports</param>
        private static unsafe void SetConfiguration(CimioServer s, bool isNew)
        {
            string[] fields = null;
            string scanService = null;
            string storeService = null;
            string forwardService = null;
            _cimio_service scanner;
            _cimio_service store;
            _cimio_service forward;

            if (isNew && IsServerAlreadyExisted(s.DLGPService))
            {
                throw new Exception("A CIMIO server with DLGP service " + s.DLGPService + " already exists");
            }

            s.UpdateExecutableArgument();

            // The store and forward processes are generated anew from the DLGP service, and only
            // while store and forward is on.
            s.Processes.RemoveAll(p => IsStoreForwardProcess(CimioProcess.GetProcessType(p.Executable)));
            if (s.EnableStoreForward)
            {
                MarshalAnsi ma_service = new MarshalAnsi(s.DLGPService);
                GenerateSFService(ma_service.GetAnsi(), &scanner, &store, &forward);
                scanService = new string(scanner.name);
                storeService = new string(store.name);
                forwardService = new string(forward.name);
                s.Processes.Add(NewStoreForwardProcess("CIMIO S&F Scanner", scanService, "cimio_sf_scanner.exe", ProcessType.ProcessScan, s.DLGPService));
                s.Processes.Add(NewStoreForwardProcess("CIMIO S&F Store", storeService, "cimio_sf_store.exe", ProcessType.ProcessStore, ""));
                s.Processes.Add(NewStoreForwardProcess("CIMIO S&F Forward", forwardService, "cimio_sf_forward.exe", ProcessType.ProcessForward, s.DLGPService));
                s.UpdateStoreProcessArgument();
            }

            fields = new string[(int)CsdLayout.csd_ProcessFirst];
            fields[(int)CsdLayout.csd_name] = s.Name;
            fields[(int)CsdLayout.csd_servicename] = s.DLGPService;
            fields[(int)CsdLayout.csd_servicename + 1] = GetHostName();
            fields[(int)CsdLayout.csd_runflag] = s.StartAtBoot ? "Run" : "DontRun";
            fields[(int)CsdLayout.csd_username] = s.Username;
            fields[(int)CsdLayout.csd_password] = s.Password;
            fields[(int)CsdLayout.csd_healthcheck] = s.HealthCheck ? "1" : "0";
            fields[(int)CsdLayout.csd_storeforwardflag] = s.EnableStoreForward ? "StoreForward" : "NoStoreForward";
            fields[(int)CsdLayout.csd_storefilepath] = s.StoreFilePath;
            fields[(int)CsdLayout.csd_sctimeout] = s.SC_Timeout;
            fields[(int)CsdLayout.csd_sttimeout] = s.ST_Timeout;
            fields[(int)CsdLayout.csd_fwtimeout] = s.FW_Timeout;
            fields[(int)CsdLayout.csd_fwmsgsize] = s.FW_MSGS;
            fields[(int)CsdLayout.csd_scnotaginfo] = s.SC_NOTAGINFO;
            fields[(int)CsdLayout.csd_stnotaginfo] = s.ST_NOTAGINFO;
            fields[(int)CsdLayout.csd_scdevice] = s.SC_DEVICE;
            fields[(int)CsdLayout.csd_Processcount] = Convert.ToString(s.Processes.Count);
            File.WriteAllText(Path.Combine(CIMIOEnvironment.CIMIOMGMT, s.Name + ".csd"),
                string.Join("\r\n", fields.Concat(s.Processes.Select(p => p.Name + "," + p.Service + "," + p.Executable + "," + p.Argument))) + "\r\n");

            if (isNew)
            {
                AddPortOfService(s.DLGPService, s.DLGPPort);
                AddPortOfService(s.HistDlgpService, s.HistDLGPPort);
                AddPortOfService(scanService, s.ScanServicePort);
                AddPortOfService(storeService, s.StoreServicePort);
                AddPortOfService(forwardService, s.ForwardServicePort);
            }
        }

        /// <summary>
        /// Fill a server from the stored server with its DLGP service
        /// </summary>
        /// <param name="s">CimioServer object holding the DLGP service</param>
        private static void GetConfiguration(CimioServer s)
        {
            CimioServer stored = null;

            stored = GetDevicesFromCfgFile().Find(c => string.Compare(c.DLGPService, s.DLGPService, true) == 0);
            if (stored == null)
            {
                throw new Exception("No CIMIO server with DLGP service " + s.DLGPService + " is configured");
            }

            GetProcessTypesAndRunStatus(stored);
            s.InitFromBaseObjectNoAnalysis(stored);
            s.ParseSNFArguments();
            s.DLGPPort = GetPortOfService(s.DLGPService);
            s.HistDLGPPort = GetPortOfService(s.HistDlgpService);
            foreach (CimioProcess process in s.Processes)
            {
                if (process.Type == ProcessType.ProcessScan)
                {
                    s.ScanServicePort = GetPortOfService(process.Service);
                }
                else if (process.Type == ProcessType.ProcessStore)
                {
                    s.StoreServicePort = GetPortOfService(process.Service);
                }
                else if (process.Type == ProcessType.ProcessForward)
                {
                    s.ForwardServicePort = GetPortOfService(process.Service);
                }
            }
        }

        /// <summary>
        /// Tell each process of a stored server its type, mark the store and forward processes as
        /// generated, take the history DLGP service, and ask the node's manager for the run state
        /// of each process and of the server
        /// </summary>
        /// <param name="s">CimioServer object read from its CSD file</param>
        private static unsafe void GetProcessTypesAndRunStatus(CimioServer s)
        {
            CIMIO_MGMT_COMPONENT_STATUS* components = stackalloc CIMIO_MGMT_COMPONENT_STATUS[s.Processes.Count];

            for (int cnt = 0; cnt < s.Processes.Count; cnt++)
            {
                CimioProcess process = s.Processes[cnt];
                process.Type = CimioProcess.GetProcessType(process.Executable);
                if (IsStoreForwardProcess(process.Type))
                {
                    process.AutoGenerated = true;
                    process.Editable = false;
                }
                else if (process.Type == ProcessType.ProcessHistDLGP)
                {
                    s.HistDlgpService = process.Service;
                }
                MarshalAnsi ma_executable = new MarshalAnsi(process.Executable);
                components[cnt] = Module1.CIMIO_MGMT_GetComponentStatus(ProcessType2ComponentType(process.Type), ma_executable.GetAnsi());
                process.Status = NativeProcessStatus2ProcessStatus(components[cnt]);
            }
            s.ServerStatus = NativeServerStatus2ServerStatus(Module1.CIMIO_MGMT_GetServerStatus(components, s.Processes.Count));
        }

        private static bool IsStoreForwardProcess(ProcessType type)
        {
            return type == ProcessType.ProcessScan || type == ProcessType.ProcessStore || type == ProcessType.ProcessForward;
        }

        private static CimioProcess NewStoreForwardProcess(string name, string service, string executable, ProcessType type, string argument)
        {
            CimioProcess process = new CimioProcess();
            process.Name = name;
            process.Service = service;
            process.Executable = executable;
            process.Type = type;
            process.Argument = argument;
            process.AutoGenerated = true;
            process.Editable = false;
            return process;
        }

        /// <summary>
        /// Register the port of a service, where the server has one
        /// </summary>
        private static void AddPortOfService(string service, int port)
        {
            if (!string.IsNullOrEmpty(service) && port != 0)
            {
                AddServicePort(service, port);
            }
        }

        /// <summary>
        /// Port of a service in the services file, 0 where it has none
        /// </summary>
        private static unsafe int GetPortOfService(string service)
        {
            MarshalAnsi ma_service = new MarshalAnsi(service);
            return Module1.GetServicePortFromFile(ma_service.GetAnsi());
        }

        private static string LastCharacters(string text, int count)
        {
            return text.Length > count ? text.Substring(text.Length - count) : text;
        }
        #endregion

        #region Put permissions
        /// <summary>
        /// Keep a server's put flags in the CIM-IO registry section, one subkey a DLGP service
        /// </summary>
        /// <param name="s">CimioServer object</param>
        private static void SetPutsConfiguration(CimioServer s)
        {
            RegistryKey key = null;

            key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).CreateSubKey(CIMIOEnvironment.SECTION + "\\" + s.DLGPService);
            key.SetValue("EnablePutsOperations", s.m_enablePutsOperations ? 1 : 0);
            key.SetValue("AllowPutsToAllTags", s.m_allowPutsToAllTags ? 1 : 0);
            key.SetValue("AllowPutsToSomeTags", s.m_allowPutsToSomeTags ? 1 : 0);
        }

        /// <summary>
        /// Read a server's put flags; flags never set read false
        /// </summary>
        /// <param name="s">CimioServer object</param>
        private static void GetPutsConfiguration(CimioServer s)
        {
            RegistryKey key = null;

            key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(CIMIOEnvironment.SECTION + "\\" + s.DLGPService);
            s.m_enablePutsOperations = key != null && Convert.ToInt32(key.GetValue("EnablePutsOperations", 0)) != 0;
            s.m_allowPutsToAllTags = key != null && Convert.ToInt32(key.GetValue("AllowPutsToAllTags", 0)) != 0;
            s.m_allowPutsToSomeTags = key != null && Convert.ToInt32(key.GetValue("AllowPutsToSomeTags", 0)) != 0;
        }
        #endregion

        #region Logical devices
        /// <summary>
        /// The logical device file in CIMIOETC: one line a device, "name node service", and its
        /// history service where it has one
        /// </summary>
        private static string LogicalDeviceFile
        {
            get
            {
                return Path.Combine(CIMIOEnvironment.CIMIOETC, "cimio_logical_devices.def");
            }
        }

        /// <summary>
        /// Add a device entry, in place of any entry of that name
        /// </summary>
        private static void AddDevice(string name, string node, string service, string historyService)
        {
            List<string> lines = null;
            string line = null;

            lines = OtherDeviceLines(name);
            line = name + " " + node + " " + service;
            if (!string.IsNullOrEmpty(historyService))
            {
                line += " " + historyService;
            }
            lines.Add(line);
            File.WriteAllLines(LogicalDeviceFile, lines);
        }

        private static void RemoveDevice(string name)
        {
            File.WriteAllLines(LogicalDeviceFile, OtherDeviceLines(name));
        }

        private static List<string> OtherDeviceLines(string name)
        {
            return ReadDeviceEntries().Where(entry => string.Compare(entry[0], name, true) != 0).Select(entry => string.Join(" ", entry)).ToList();
        }

        private static List<string[]> ReadDeviceEntries()
        {
            if (!File.Exists(LogicalDeviceFile))
            {
                return new List<string[]>();
            }
            return File.ReadAllLines(LogicalDeviceFile).Select(line => line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .Where(entry => entry.Length > 0).ToList();
        }

        private static string[] FindDeviceEntry(List<string[]> entries, string name)
        {
            return entries.Find(entry => string.Compare(entry[0], name, true) == 0);
        }

        private static string DeviceField(string[] entry, int index)
        {
            return index < entry.Length ? entry[index] : "";
        }

        /// <summary>
        /// Check whether the historian's database has a tag of a name
        /// </summary>
        /// <param name="name">tag name</param>
        /// <returns>if the tag exists, return true, else return false</returns>
        private static unsafe bool IsTagAlreadyExist(sbyte* name)
        {
            return HistorianTagDatabase.Tags.Contains(new string(name));
        }
        #endregion

        #region Browsing
        /// <summary>
        /// Lay out entries grouped by name the way the browsers read them: the group count, then
        /// for each group a "name,node" line, its entry count and its entry lines, and last, null
        /// </summary>
        /// <param name="node">hostname of node</param>
        /// <param name="entries">group name and line of each entry</param>
        private static List<string> GroupedList(string node, IEnumerable<KeyValuePair<string, string>> entries)
        {
            List<string> list = null;
            List<string> groups = null;

            list = new List<string>();
            groups = entries.Select(e => e.Key).Distinct().ToList();
            list.Add(Convert.ToString(groups.Count));
            foreach (string group in groups)
            {
                List<string> lines = entries.Where(e => e.Key == group).Select(e => e.Value).ToList();
                list.Add(group + "," + node);
                list.Add(Convert.ToString(lines.Count));
                list.AddRange(lines);
            }
            list.Add(null);

            return list;
        }
        #endregion

        #endregion
    }
}
