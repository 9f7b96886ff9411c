/*
 * Checks node browsing against registered OPC DA, HDA and UA servers and process data sources.
 * Each test adds entries under a node name to shared static collections, then reads them back
 * through the API's lookup methods. The tests expect node names and URLs to match whatever their
 * case, and an unknown node to give an empty result rather than null or an exception.
 */
using System.Linq;
using Xunit;

namespace BelneLia.CIMIO.API.Tests
{
    /// <summary>
    /// What a node offers, as its stand-ins are told it.
    /// </summary>
    public class BrowseTests
    {
        [Fact]
        public void OpcDaAndHdaServersOfANode()
        {
            OpcServerEnumerator.DAServers.Add("DANODE", "Vendor.DA.1");
            OpcServerEnumerator.HDAServers.Add("DANODE", "Vendor.HDA.1");

            // Lowercase "danode" finds servers registered under "DANODE", so the node lookup
            // ignores case.
            Assert.Equal(new[] { "Vendor.DA.1" }, CimioApi.GetOPCDAServer("danode"));
            Assert.Equal(new[] { "Vendor.HDA.1" }, CimioApi.GetOPCHDAServer("DANODE"));
            Assert.Empty(CimioApi.GetOPCDAServer("NODA"));
        }

        [Fact]
        public void OpcUaServersAndEndpointsOfANode()
        {
            // Three endpoints go under one node, two of them for UaServerA, so the listing must
            // group endpoints by server name.
            OpcUaLocalDiscovery.Endpoints.Add("UANODE", new OpcUaEndpointDescription { ServerName = "UaServerA", EndpointUrl = "opc.tcp://uanode:4840", SecurityPolicyUri = "http://opcfoundation.org/UA/SecurityPolicy#None", SecurityMode = "None" });
            OpcUaLocalDiscovery.Endpoints.Add("UANODE", new OpcUaEndpointDescription { ServerName = "UaServerB", EndpointUrl = "opc.tcp://uanode:4841", SecurityPolicyUri = "http://opcfoundation.org/UA/SecurityPolicy#Basic256Sha256", SecurityMode = "Sign" });
            OpcUaLocalDiscovery.Endpoints.Add("UANODE", new OpcUaEndpointDescription { ServerName = "UaServerA", EndpointUrl = "opc.tcp://uanode:4840", SecurityPolicyUri = "http://opcfoundation.org/UA/SecurityPolicy#Basic256Sha256", SecurityMode = "SignAndEncrypt" });

            var servers = CimioOpcUa.GetOpcUaServers("UANODE");

            // Servers come back in the order their first endpoint was added, and each endpoint's
            // security policy is the text after '#' in its URI.
            Assert.Equal(new[] { "UaServerA", "UaServerB" }, servers.Select(s => s.Name));
            Assert.Equal(new[] { "None", "Basic256Sha256" }, servers[0].Endpoints.Select(e => e.SecurityPolicy));
            Assert.Equal(new[] { OpcUaSecureMode.SecureModeNone, OpcUaSecureMode.SecureModeSignAndEncrypt }, servers[0].Endpoints.Select(e => e.SecureMode).ToArray());
            Assert.Equal(OpcUaSecureMode.SecureModeSign, Assert.Single(servers[1].Endpoints).SecureMode);
            // The URL lookup ignores case, and a URL with no matching endpoint gives "Unknown".
            Assert.Equal("UaServerB", CimioOpcUa.GetOpcUaServerName("UANODE", "OPC.TCP://UANODE:4841"));
            Assert.Equal("Unknown", CimioOpcUa.GetOpcUaServerName("UANODE", "opc.tcp://uanode:4842"));
            Assert.Empty(CimioOpcUa.GetOpcUaServers("NOUANODE"));
        }

        [Fact]
        public void ProcessDataSourcesOfANode()
        {
            ProcessDataDirectory.Entries.Add("PDNODE", new ProcessDataEntry { Computer = "PC1", Source = "PLANT", ServerType = "IP21", KeyProperty = "plant-key" });
            ProcessDataDirectory.Entries.Add("PDNODE", new ProcessDataEntry { Computer = "PC2", Source = "LAB", ServerType = "SQL", KeyProperty = "lab-key" });

            var sources = CimioPD.GetADSAServers("PDNODE");

            Assert.Equal(new[] { "IP21", "SQL" }, sources.Select(s => s.Name));
            // The data source name is the entry's Source wrapped as " (" + Source + ")", so
            // "PLANT" becomes " (PLANT)"; PropertyKey carries the entry's KeyProperty.
            Assert.Equal(new[] { " (PLANT)", "plant-key" }, new[] { sources[0].DataSources[0].DSName, sources[0].DataSources[0].PropertyKey });
            // " (lab)" finds the entry made from Source "LAB", so source names match whatever
            // their case.
            Assert.Equal("SQL", CimioPD.GetADSAServerName("PDNODE", " (lab)"));
            Assert.Equal("lab-key", CimioPD.GetADSAServerTypeandKeyProperty("PDNODE", " (lab)").PropertyKey);
            Assert.Empty(CimioPD.GetADSAServers("NOPDNODE"));
        }
    }
}
