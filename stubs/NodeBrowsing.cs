// Stand-ins for what browsing asks of a node: its OPC server enumerator (the OPC DA and HDA
// servers installed there), its OPC UA discovery (the OPC UA servers and their endpoints) and its
// process-data source directory. A node offers what the caller registers for it; an unknown node
// offers nothing.
using System;
using System.Collections.Generic;

/// <summary>
/// What the caller registers for each node, in the order given; node names match ignoring case.
/// </summary>
public class NodeRegistry<T>
{
    private readonly Dictionary<string, List<T>> m_items = new Dictionary<string, List<T>>(StringComparer.OrdinalIgnoreCase);

    public void Add(string node, T item)
    {
        List<T> items;
        if (!m_items.TryGetValue(node, out items))
        {
            items = new List<T>();
            m_items[node] = items;
        }
        items.Add(item);
    }

    public List<T> Get(string node)
    {
        List<T> items;
        return m_items.TryGetValue(node, out items) ? new List<T>(items) : new List<T>();
    }
}

/// <summary>
/// The OPC server enumerator of a node: the names of its OPC DA and OPC HDA servers.
/// </summary>
public static class OpcServerEnumerator
{
    public static readonly NodeRegistry<string> DAServers = new NodeRegistry<string>();
    public static readonly NodeRegistry<string> HDAServers = new NodeRegistry<string>();
}

/// <summary>
/// One endpoint of an OPC UA server; SecurityMode is None, Sign or SignAndEncrypt.
/// </summary>
public class OpcUaEndpointDescription
{
    public string ServerName;
    public string EndpointUrl;
    public string SecurityPolicyUri;
    public string SecurityMode;
}

/// <summary>
/// The OPC UA discovery of a node: the endpoints of the servers it knows.
/// </summary>
public static class OpcUaLocalDiscovery
{
    public static readonly NodeRegistry<OpcUaEndpointDescription> Endpoints = new NodeRegistry<OpcUaEndpointDescription>();
}

/// <summary>
/// One entry of a process-data source: the source on its computer, a server type and the key
/// property that server is reached by.
/// </summary>
public class ProcessDataEntry
{
    public string Computer;
    public string Source;
    public string ServerType;
    public string KeyProperty;
}

/// <summary>
/// The process-data source directory of a node.
/// </summary>
public static class ProcessDataDirectory
{
    public static readonly NodeRegistry<ProcessDataEntry> Entries = new NodeRegistry<ProcessDataEntry>();
}
