// Stand-in for the runtime's native management library, which the library calls as Module1. It
// holds only what the library calls: the services file, the store-and-forward service names of a
// DLGP service, and the manager's run state of processes and servers, each worked out on this
// machine.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;

public enum CIMIO_MGMT_SERVER_STATUS
{
    CIMIO_MGMT_SERVERS_STOP,
    CIMIO_MGMT_SERVERS_PART_RUN,
    CIMIO_MGMT_SERVERS_ALL_RUN
}

public enum CIMIO_MGMT_COMPONENT_STATUS
{
    CIMIO_MGMT_COMPS_STOP,
    CIMIO_MGMT_COMPS_RUN
}

public enum CIMIOADM_COMPONENT_TYPE
{
    CIMIOADM_CMP_NONE,
    CIMIOADM_CMP_DLGP,
    CIMIOADM_CMP_HDLGP,
    CIMIOADM_CMP_DIOPREAD,
    CIMIOADM_CMP_DIOPWRITE,
    CIMIOADM_CMP_DIOPUNSOL,
    CIMIOADM_CMP_STORE,
    CIMIOADM_CMP_FORWARD
}

/// <summary>
/// One service name, at most 15 characters and a terminating zero.
/// </summary>
public unsafe struct _cimio_service
{
    public fixed sbyte name[16];
}

public static unsafe class Module1
{
    /// <summary>
    /// The services file: the path in the CIMIO_SERVICES_FILE environment variable, else the
    /// system's own.
    /// </summary>
    private static string ServicesFile
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("CIMIO_SERVICES_FILE");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.DirectorySeparatorChar == '\\' ? Path.Combine(Environment.SystemDirectory, @"drivers\etc\services") : "/etc/services";
            }
            return path;
        }
    }

    /// <summary>
    /// Names the scanner, store and forward services of a DLGP service: its last 12 characters
    /// with "_SC", "_ST" and "_FW", so each name stays within 15 characters.
    /// </summary>
    public static void CIMIO_MGMT_GetStoFwdServ(sbyte* dlgpService, _cimio_service* pScanner, _cimio_service* pStore, _cimio_service* pForward)
    {
        string service = new string(dlgpService);
        if (service.Length > 12)
        {
            service = service.Substring(service.Length - 12);
        }
        SetServiceName(pScanner, service + "_SC");
        SetServiceName(pStore, service + "_ST");
        SetServiceName(pForward, service + "_FW");
    }

    private static void SetServiceName(_cimio_service* pService, string name)
    {
        int i;
        for (i = 0; i < name.Length; i++)
        {
            pService->name[i] = (sbyte)name[i];
        }
        pService->name[i] = 0;
    }

    /// <summary>
    /// Writes the line "service port/tcp" into the services file, in place of any line the
    /// service had.
    /// </summary>
    public static void AddServiceToFile(sbyte* service, int port)
    {
        string name = new string(service);
        File.WriteAllLines(ServicesFile, OtherServiceLines(name).Concat(new string[] { name + " " + Convert.ToString(port) + "/tcp" }));
    }

    public static void RemoveServiceFromFile(sbyte* service)
    {
        File.WriteAllLines(ServicesFile, OtherServiceLines(new string(service)));
    }

    /// <summary>
    /// The TCP port of a service in the services file, or 0 where it has none.
    /// </summary>
    public static int GetServicePortFromFile(sbyte* service)
    {
        string name = new string(service);
        string port = ServiceFileLines().Select(line => TcpPort(line, name)).FirstOrDefault(p => p != null);
        return port == null ? 0 : Convert.ToInt32(port);
    }

    private static string[] ServiceFileLines()
    {
        return File.Exists(ServicesFile) ? File.ReadAllLines(ServicesFile) : new string[0];
    }

    private static string[] OtherServiceLines(string service)
    {
        return ServiceFileLines().Where(line => TcpPort(line, service) == null).ToArray();
    }

    /// <summary>
    /// The port of a "service port/tcp" line of the given service, or null for any other line;
    /// service names match ignoring case.
    /// </summary>
    private static string TcpPort(string line, string service)
    {
        string[] fields = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (fields.Length < 2 || string.Compare(fields[0], service, true) != 0 || !fields[1].EndsWith("/tcp"))
        {
            return null;
        }
        return fields[1].Substring(0, fields[1].Length - "/tcp".Length);
    }

    /// <summary>
    /// The manager knows a component of a server by its type; with no manager here, a component
    /// runs while a process of its executable runs on this machine.
    /// </summary>
    public static CIMIO_MGMT_COMPONENT_STATUS CIMIO_MGMT_GetComponentStatus(CIMIOADM_COMPONENT_TYPE type, sbyte* executable)
    {
        string processName = Path.GetFileNameWithoutExtension(new string(executable).Replace('\\', '/'));
        return Process.GetProcessesByName(processName).Length > 0 ? CIMIO_MGMT_COMPONENT_STATUS.CIMIO_MGMT_COMPS_RUN : CIMIO_MGMT_COMPONENT_STATUS.CIMIO_MGMT_COMPS_STOP;
    }

    /// <summary>
    /// A server runs all, part or none of its components.
    /// </summary>
    public static CIMIO_MGMT_SERVER_STATUS CIMIO_MGMT_GetServerStatus(CIMIO_MGMT_COMPONENT_STATUS* components, int count)
    {
        int running = 0;
        for (int i = 0; i < count; i++)
        {
            if (components[i] == CIMIO_MGMT_COMPONENT_STATUS.CIMIO_MGMT_COMPS_RUN)
            {
                running++;
            }
        }
        if (running == 0)
        {
            return CIMIO_MGMT_SERVER_STATUS.CIMIO_MGMT_SERVERS_STOP;
        }
        return running == count ? CIMIO_MGMT_SERVER_STATUS.CIMIO_MGMT_SERVERS_ALL_RUN : CIMIO_MGMT_SERVER_STATUS.CIMIO_MGMT_SERVERS_PART_RUN;
    }
}
