/*
 * Simple data holders for OPC UA settings: a server name with its list of endpoints, each endpoint
 * having a path, secure mode and security policy. Strings default to empty and the secure mode
 * defaults to SecureModeNone.
 */
using System.Collections.Generic;

namespace BelneLia.CIMIO.API;

public class EndpointConfig
{
    public string EndpointPath;
    public OpcUaSecureMode SecureMode;
    public string SecurityPolicy;
    public EndpointConfig()
    {
        EndpointPath = "";
        SecureMode = OpcUaSecureMode.SecureModeNone;
        SecurityPolicy = "";
    }
}

public class OpcUaServer
{
    public string Name;
    public List<EndpointConfig> Endpoints;
    public OpcUaServer()
    {
        Name = "";
        Endpoints = new List<EndpointConfig>();
    }
}
