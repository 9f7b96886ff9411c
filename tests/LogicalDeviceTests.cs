/*
 * Checks logical devices in a fresh runtime folder: adding plain and redundant devices, listing
 * them back with their fields, removing one, choosing a free default name, and resolving a
 * redundant device's primary and secondary servers. In each test, later steps read what the
 * earlier calls stored.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace BelneLia.CIMIO.API.Tests
{
    /// <summary>
    /// Logical devices, plain and redundant.
    /// </summary>
    public class LogicalDeviceTests : RuntimeTest
    {
        [Fact]
        public void PlainAndRedundantDevicesListBackAndAreRemoved()
        {
            LogicalDevice plain = new LogicalDevice { Name = "IOPI", PrimaryNode = "NODE1", PrimaryService = "IO_PI_1", PrimaryHistoricalService = "IO_PI_1_H" };
            LogicalDevice redundant = new LogicalDevice
            {
                Name = "IOREDUNDANT", BeRedundant = true, PrimaryNode = "NODE1", PrimaryService = "I_OPC_1",
                SecondaryNode = "NODE2", SecondaryService = "I_OPC_2", SecondaryHistoricalService = "I_OPC_2_H"
            };
            CimioApi.AddLogicalDevice(plain);
            CimioApi.AddLogicalDevice(redundant);

            LogicalDevice[] devices = CimioApi.ListLogicalDevice();
            Assert.Equal(new[] { "IOPI", "IOREDUNDANT" }, devices.Select(d => d.Name));
            Assert.Equal(new object[] { false, "NODE1", "IO_PI_1", "IO_PI_1_H" },
                new object[] { devices[0].BeRedundant, devices[0].PrimaryNode, devices[0].PrimaryService, devices[0].PrimaryHistoricalService });
            // The redundant device never set PrimaryHistoricalService, and it lists back as an
            // empty string rather than null.
            Assert.Equal(new object[] { true, "NODE1", "I_OPC_1", "", "NODE2", "I_OPC_2", "I_OPC_2_H" },
                new object[] { devices[1].BeRedundant, devices[1].PrimaryNode, devices[1].PrimaryService, devices[1].PrimaryHistoricalService, devices[1].SecondaryNode, devices[1].SecondaryService, devices[1].SecondaryHistoricalService });

            CimioApi.RemoveLogicalDevice(redundant);
            Assert.Equal(new[] { "IOPI" }, CimioApi.ListLogicalDevice().Select(d => d.Name));
            // Removal also rewrites the definitions file, leaving one line for the one remaining
            // device.
            Assert.Single(File.ReadAllLines(Path.Combine(Root, "etc", "cimio_logical_devices.def")));
        }

        [Fact]
        public void DefaultDeviceNamePassesOverDeviceAndTagNames()
        {
            // The device name is lowercase, so the expected CIMIO_3 shows that taken names are
            // compared without regard to case.
            CimioApi.AddLogicalDevice(new LogicalDevice { Name = "cimio_1", PrimaryNode = "NODE1", PrimaryService = "I_OPC_1" });
            HistorianTagDatabase.Tags.Add("CIMIO_2");
            try
            {
                Assert.True(CimioApi.DoesTagAlreadyExist("CIMIO_2"));
                // Trace: CIMIO_1 is used by the device and CIMIO_2 by a historian tag, so the
                // first free number is 3.
                Assert.Equal("CIMIO_3", CimioApi.GetDefaultLogicalDeviceName());
            }
            finally
            {
                // The tag list is static and outlives this test's runtime folder, so the tag is
                // removed even when an assertion fails.
                HistorianTagDatabase.Tags.Remove("CIMIO_2");
            }
        }

        [Fact]
        public void SecondaryServerReadsTheConfiguredServer()
        {
            CimioApi.AddServer(new CimioOpc { Name = "BACKUP", DLGPService = "I_OPC_2", EnableStoreForward = false });
            LogicalDevice device = new LogicalDevice { Name = "IOREDUNDANT", BeRedundant = true, PrimaryNode = "NODE1", PrimaryService = "I_OPC_1", SecondaryNode = "NODE2", SecondaryService = "I_OPC_2" };

            // The secondary server is found by matching the device's SecondaryService to the
            // DLGPService of the added server.
            CimioServer secondary = device.GetSecondaryServer();

            // Nothing in the test has started the server, so its status reads Stopped.
            Assert.Equal(new object[] { "BACKUP", false, CimioServerStatus.Stopped }, new object[] { secondary.Name, secondary.EnableStoreForward, secondary.ServerStatus });
            Assert.Equal("asyncdlgp.exe", Assert.Single(secondary.Processes).Executable);
            // No server was added for I_OPC_1, yet the primary still comes back carrying that
            // service.
            Assert.Equal("I_OPC_1", device.GetPrimaryServer().DLGPService);
        }
    }
}
