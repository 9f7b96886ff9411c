/*
 * Maps a CimioServerType to the matching CimioServer subclass, and infers a server's type from the
 * executable names of its processes. The two methods can be chained: GetServerType on a loaded
 * server, then CreateServerObject with the result, gives an instance of the right subclass. Types
 * with no specific subclass fall back to a plain CimioServer, which CimioApi.AddServer refuses to
 * add.
 */
using System;
using System.Linq;

namespace BelneLia.CIMIO.API
{
    /// <summary>
    /// Factory class for CimioServer object methods
    /// </summary>
    public static class CimioServerFactory
    {
        /// <summary>
        /// Create CimioServer object with setting server type
        /// </summary>
        /// <param name="type">type of the server instance</param>
        /// <returns>CimioServer object</returns>
        public static CimioServer CreateServerObject(CimioServerType type)
        {
            CimioServer server = null;
            switch (type)
            {
                case CimioServerType.IOpc:
                    {
                        server = new CimioOpc();
                        break;
                    }
                // Both UA types produce the same class; GetServerType never returns IOpcUASimul,
                // so the simulation type only reaches this case when a caller passes it directly.
                case CimioServerType.IOpcUA:
                case CimioServerType.IOpcUASimul:
                    {
                        server = new CimioOpcUa();
                        break;
                    }
                case CimioServerType.ISemAPI:
                    {
                        server = new CimioSemAPI();
                        break;
                    }
                case CimioServerType.IFch:
                    {
                        server = new CimioChip();
                        break;
                    }
                case CimioServerType.IRni:
                    {
                        server = new CimioRNI();
                        break;
                    }
                case CimioServerType.IFoxApi:
                    {
                        server = new CimioFoxAPI();
                        break;
                    }
                case CimioServerType.IOdx:
                    {
                        server = new CimioODX();
                        break;
                    }
                case CimioServerType.IPI:
                    {
                        server = new CimioPI();
                        break;
                    }
                case CimioServerType.IRSLinx:
                    {
                        server = new CimioRSLinx();
                        break;
                    }
                case CimioServerType.ISETCIM:
                    {
                        server = new CimioSetcim();
                        break;
                    }
                case CimioServerType.IWestinghouse:
                    {
                        server = new CimioWestHouse();
                        break;
                    }
                case CimioServerType.IAcg10:
                    {
                        server = new CimioACG();
                        break;
                    }
                case CimioServerType.ISimul:
                    {
                        server = new CimioSimulation();
                        break;
                    }
                case CimioServerType.IODMCP:
                    {
                        server = new CimioIODMCP();
                        break;
                    }
                case CimioServerType.IPD:
                    {
                        server = new CimioPD();
                        break;
                    }
                case CimioServerType.IUnknown:
                default:
                    {
                        // A plain CimioServer is returned here, and AddServer throws when given an
                        // object whose exact type is CimioServer.
                        server = new CimioServer();
                        break;
                    }
            }

            return server;
        }

        /// <summary>
        /// Get Server type from DLGP service entry(name)
        /// </summary>
        /// <param name="server">CIMIO server object</param>
        /// <returns>server type</returns>
        public static CimioServerType GetServerType(CimioServer server)
        {
            CimioServerType type = CimioServerType.IUnknown;
            string executable = null;
            CimioProcess process = null;
            // An empty process list skips the loop and returns IUnknown. Each Executable must be
            // non-null because ToLower is called on it.
            for (int i = 0; i < server.Processes.Count; i++)
            {
                process = server.Processes[i];
                // Lower-casing makes every check below case-insensitive; for example,
                // "ACG10S_DLGP.exe" becomes "acg10s_dlgp.exe" and matches the "acg10s_dlgp" test,
                // giving IAcg10.
                executable = process.Executable.ToLower();
                // These are substring tests, not equality tests, so any path or extension around
                // the marker still matches. They are checked in the order written, and the first
                // hit decides the type for that process.
                if (executable.Contains("asyncdlgp"))
                {
                    type = CimioServerType.IOpc;
                }
                else if (executable.Contains("cimio_opcua_dlgp"))
                {
                    type = CimioServerType.IOpcUA;
                }
                else if (executable.Contains("cimio_bailey_dlgp"))
                {
                    type = CimioServerType.ISemAPI;
                }
                else if (executable.Contains("cimio_chip_dlgp"))
                {
                    type = CimioServerType.IFch;
                }
                else if (executable.Contains("cimio_rni_dlgp"))
                {
                    type = CimioServerType.IRni;
                }
                else if (executable.Contains("cimio_foxia_dlgp"))
                {
                    type = CimioServerType.IFoxApi;
                }
                else if (executable.Contains("cimio_mdx_tcp"))
                {
                    type = CimioServerType.IOdx;
                }
                else if (executable.Contains("cimio_pi_dlgp"))
                {
                    type = CimioServerType.IPI;
                }
                else if (executable.Contains("rslinx_dlgp"))
                {
                    type = CimioServerType.IRSLinx;
                }
                else if (executable.Contains("cimwes_dlgp"))
                {
                    type = CimioServerType.IWestinghouse;
                }
                else if (executable.Contains("acg10s_dlgp"))
                {
                    type = CimioServerType.IAcg10;
                }
                else if (executable.Contains("cimio_x_dlgp"))
                {
                    type = CimioServerType.ISimul;
                }
                else if (executable.Contains("cimio_setcim_dlgp"))
                {
                    type = CimioServerType.ISETCIM;
                }
                else if (executable.Contains("cimio_cimpdi_dlgp"))
                {
                    type = CimioServerType.IPD;
                }
                else if (executable.Contains("cimio_dmcp_dlgp"))
                {
                    type = CimioServerType.IODMCP;
                }

                // The type changes only inside a matching branch, so a process with no known
                // marker leaves it at IUnknown and the loop moves on to the next process. The
                // first process that matches ends the search.
                if (type != CimioServerType.IUnknown)
                {
                    break;
                }
            }
            return type;
        }
    }
}
