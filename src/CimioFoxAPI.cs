/*
 * Defines the four-process layout for a Foxboro FoxAPI interface: one DLGP process on DLGPService
 * and three DIOP processes for read, write and unsolicited traffic. Unlike the DLGP service, the
 * three DIOP service names are fixed constants and do not depend on DLGPService. This class
 * overrides only the description and the default process list, not argument building or parsing.
 */
namespace BelneLia.CIMIO.API;

public class CimioFoxAPI : CimioServer
{
    public CimioFoxAPI()
    {
    }

    public override string GetInterfaceDescription()
    {
        return "CIM-IO for Foxboro FoxAPI";
    }

    /// <summary>
    /// Clearing first means repeated calls replace the list instead of adding to it. Processes are
    /// added in the order DLGP, read, write, unsolicited.
    /// </summary>
    protected override void GenerateDefaultProcess()
    {
        CimioProcess readdiops, writediops, unsoldiops;
        CimioProcess dlgp_process = null;
        Processes.Clear();
        dlgp_process = new CimioProcess();
        dlgp_process.Name = "CIMIO FOXAPI  DLGP";
        dlgp_process.Service = DLGPService;
        dlgp_process.Executable = "cimio_foxia_dlgp.exe";
        Processes.Add(dlgp_process);
        readdiops = new CimioProcess();
        readdiops.Name = "CIMIO FOXAPI READ DIOP";
        readdiops.Service = GetDIOPReadService();
        readdiops.Executable = "cimio_foxia_diop_read.exe";
        Processes.Add(readdiops);
        writediops = new CimioProcess();
        writediops.Name = "CIMIO FOXAPI WRITE DIOP";
        writediops.Service = GetDIOPWriteService();
        writediops.Executable = "cimio_foxia_diop_write.exe";
        Processes.Add(writediops);
        unsoldiops = new CimioProcess();
        unsoldiops.Name = "CIMIO FOXAPI UNSOLICITED DIOP";
        unsoldiops.Service = GetDIOPUnsolService();
        unsoldiops.Executable = "cimio_foxia_diop_unsol.exe";
        Processes.Add(unsoldiops);
    }

    /// <summary>
    /// The DIOP service names are returned as constants, so they stay the same whatever DLGPService
    /// holds.
    /// </summary>
    private string GetDIOPReadService()
    {
        return "CIMIOFOXIAREAD";
    }

    private string GetDIOPWriteService()
    {
        return "CIMIOFOXIAWRITE";
    }

    private string GetDIOPUnsolService()
    {
        return "CIMIOFOXIASUNS";
    }
}
