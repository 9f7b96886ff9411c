using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

// The tests share the process's environment, files and registry, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelneLia.CIMIO.API.Tests
{
    /// <summary>
    /// Gives each test a runtime of its own, as the runtime's installer lays it out: CIMIOROOT
    /// with its management folder, CIMIODEF and the services file in a new temporary folder.
    /// Afterwards the folder and the registry keys under SOFTWARE\BelneLia are gone.
    /// </summary>
    public abstract class RuntimeTest : IDisposable
    {
        protected readonly string Root;

        protected RuntimeTest()
        {
            Root = Path.Combine(Path.GetTempPath(), "cimio-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(Root, "management"));
            Directory.CreateDirectory(Path.Combine(Root, "etc"));
            Environment.SetEnvironmentVariable("CIMIOROOT", Root);
            Environment.SetEnvironmentVariable("CIMIODEF", Path.Combine(Root, "etc"));
            Environment.SetEnvironmentVariable("CIMIO_SERVICES_FILE", Path.Combine(Root, "services"));
        }

        protected static RegistryKey LocalMachine32
        {
            get { return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32); }
        }

        public void Dispose()
        {
            Directory.Delete(Root, true);
            LocalMachine32.DeleteSubKeyTree(@"SOFTWARE\BelneLia", false);
        }
    }
}
