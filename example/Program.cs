/*
 * Sets up an OPC interface through the factory, naming both its DLGP service and its server after
 * a generated default, and adds it; then prints each listed server's name, service, type,
 * interface description and run state, and reads the new server back into a fresh object that
 * carries only its DLGP service.
 */
using System;
using BelneLia.CIMIO.API;

namespace BelneLia.CIMIO.Example
{
    /// <summary>
    /// Does what a configuration tool does: sets up an OPC interface, adds it, lists the servers
    /// and reads the new one back.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            CimioOpc server = null;
            CimioOpc stored = null;

            server = (CimioOpc)CimioServerFactory.CreateServerObject(CimioServerType.IOpc);
            server.DLGPService = CimioApi.GenerateDefaultServerName(CimioServerType.IOpc);
            server.Name = server.DLGPService;
            server.OpcServer = "Example.OPCServer.1";
            server.OpcServerNode = "OPCNODE";
            CimioApi.AddServer(server);

            foreach (CimioServer s in CimioApi.ListAllServer())
            {
                // A throwaway object of each server's type is created only to ask for its
                // interface description.
                Console.WriteLine(s.Name + "  " + s.DLGPService + "  " + CimioServerFactory.GetServerType(s) + "  "
                    + CimioServerFactory.CreateServerObject(CimioServerFactory.GetServerType(s)).GetInterfaceDescription() + "  " + s.ServerStatus);
            }

            stored = (CimioOpc)CimioServerFactory.CreateServerObject(CimioServerType.IOpc);
            stored.DLGPService = server.DLGPService;
            CimioApi.GetServerConfiguration(stored);
            Console.WriteLine(stored.DLGPService + " reads OPC server " + stored.OpcServer + " on node " + stored.OpcServerNode);
        }
    }
}
