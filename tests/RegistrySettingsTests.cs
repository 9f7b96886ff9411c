/*
 * Checks settings kept in the 32-bit view of HKEY_LOCAL_MACHINE: runtime folders derived from the
 * CIMIOROOT variable, numbered and text settings, socket security, the excluded nodes list, and
 * the OPC interface's timeouts, delays and smart data types. Each test writes through the
 * properties and reads back either through them or straight from the registry key. That way it
 * checks both the round trip and the stored form.
 */
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;

namespace BelneLia.CIMIO.API.Tests
{
    /// <summary>
    /// The runtime's settings and the OPC interface's settings in the registry.
    /// </summary>
    public class RegistrySettingsTests : RuntimeTest
    {
        [Fact]
        public void RuntimeFoldersAndNumberedSettings()
        {
            // Both folders are the test's Root with a fixed subfolder, so they follow CIMIOROOT.
            Assert.Equal(Path.Combine(Root, "management"), CIMIOEnvironment.CIMIOMGMT);
            Assert.Equal(Path.Combine(Root, "etc"), CIMIOEnvironment.CIMIOETC);
            // With no value yet, the ping frequency reads 60, and after that read the key holds 60
            // as a number.
            Assert.Equal(60, CIMIOEnvironment.CIMIOPingFrequency);
            Assert.Equal(60, LocalMachine32.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO").GetValue("CIMIOPingFrequency"));

            CIMIOEnvironment.CIMIOPingFrequency = 30;
            CIMIOEnvironment.CIMIODeviceScanOff = "NODE1";
            Assert.Equal(30, CIMIOEnvironment.CIMIOPingFrequency);
            Assert.Equal("NODE1", CIMIOEnvironment.CIMIODeviceScanOff);
        }

        [Fact]
        public void SocketSecurityModeTakesEffectOnlyWhileEnabled()
        {
            CIMIOEnvironment.SocketSecurityMode = 2;
            // While socket security is disabled, a mode that was set reads back as 0.
            Assert.Equal(0, CIMIOEnvironment.SocketSecurityMode);

            CIMIOEnvironment.EnableSocketSecurity = true;
            CIMIOEnvironment.SocketSecurityMode = 2;
            // Enabling a second time does not reset the mode already set.
            CIMIOEnvironment.EnableSocketSecurity = true;
            Assert.Equal(2, CIMIOEnvironment.SocketSecurityMode);

            CIMIOEnvironment.EnableSocketSecurity = false;
            Assert.False(CIMIOEnvironment.EnableSocketSecurity);
            // Once disabled, the mode reads 0 even though 2 was set.
            Assert.Equal(0, CIMIOEnvironment.SocketSecurityMode);
        }

        [Fact]
        public void ExcludedChecksumNodesAreReplacedAsAWhole()
        {
            CIMIOEnvironment.CIMIOExcludedNodes = new[] { "NODE1", "NODE2" };
            // OrderBy keeps the check independent of the order in which the nodes are read back.
            Assert.Equal(new[] { "NODE1", "NODE2" }, CIMIOEnvironment.CIMIOExcludedNodes.OrderBy(n => n));

            // The new list replaces the old one, so NODE1 and NODE2 are gone.
            CIMIOEnvironment.CIMIOExcludedNodes = new[] { "NODE3" };
            Assert.Equal(new[] { "NODE3" }, CIMIOEnvironment.CIMIOExcludedNodes);
        }

        [Fact]
        public void OpcInterfaceSettings()
        {
            LocalMachine32.CreateSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");

            // On an empty key, the connect timeout defaults to 10 and the timestamp bias to 0.
            Assert.Equal(10, OPCProperty.ConnectTimeout);
            Assert.Equal(0, OPCProperty.TimestampBias);
            OPCProperty.ConnectTimeout = 20;
            OPCProperty.DebugFlag = true;
            OPCProperty.DelayOpcServers = new[] { new DelayOPCServerSetting { Server = "Vendor.OPC.1", DelaySeconds = 5 }, new DelayOPCServerSetting { Server = "Vendor.OPC.2", DelaySeconds = 9 } };
            OPCProperty.SmartDataTypes = new[] { new OPCSmartDataType { Server = "temperature", Description = "Reactor temperature", Unit = "degC" } };

            Assert.Equal(20, OPCProperty.ConnectTimeout);
            // ConnectTimeout is stored as the text "20", unlike the ping frequency's number.
            Assert.Equal("20", LocalMachine32.OpenSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface").GetValue("ConnectTimeout"));
            Assert.True(OPCProperty.DebugFlag);
            // Delay settings read back in the order they were written.
            Assert.Equal(new[] { "Vendor.OPC.1:5", "Vendor.OPC.2:9" }, OPCProperty.DelayOpcServers.Select(d => d.Server + ":" + d.DelaySeconds));
            OPCSmartDataType smart = Assert.Single(OPCProperty.SmartDataTypes);
            Assert.Equal(new[] { "temperature", "Reactor temperature", "degC" }, new[] { smart.Server, smart.Description, smart.Unit });
        }

        [Fact]
        public void ShorterDelayListClearsTheSlotsAfterIt()
        {
            LocalMachine32.CreateSubKey(@"SOFTWARE\BelneLia\CIM-IO to OPC Interface");

            OPCProperty.DelayOpcServers = new[] { new DelayOPCServerSetting { Server = "Vendor.OPC.1" }, new DelayOPCServerSetting { Server = "Vendor.OPC.2" } };
            OPCProperty.DelayOpcServers = new[] { new DelayOPCServerSetting { Server = "Vendor.OPC.3" } };

            // The shorter second write leaves one entry and clears the second slot; DelaySeconds
            // was never set, yet it reads 1.
            Assert.Equal("Vendor.OPC.3:1", OPCProperty.DelayOpcServers.Select(d => d.Server + ":" + d.DelaySeconds).Single());
        }
    }
}
