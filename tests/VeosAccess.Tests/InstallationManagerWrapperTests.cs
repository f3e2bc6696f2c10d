using System;
using System.IO;
using torneTec.Veos.Common.Components.VeosAccess.Access;
using Xunit;

// The tests share the environment variable TORNETEC_INSTALLATION_SETS and the process table.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VeosAccess.Tests
{
    /// <summary>Tests the installation jobs through the stand-in session manager.</summary>
    public class InstallationManagerWrapperTests
    {
        /// <summary>Creates the wrapper on an installation file holding the lines.</summary>
        internal static InstallationManagerWrapper CreateWrapper(params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("TORNETEC_INSTALLATION_SETS", path);
            InstallationManagerWrapper wrapper = new InstallationManagerWrapper();
            // The file is deleted right after construction, so these tests expect the sets to be
            // read while the wrapper is built.
            File.Delete(path);
            return wrapper;
        }

        [Fact]
        public void SortsVeosSetsByVersionAndDropsOtherKinds()
        {
            // "7" parses to a kind with no named member, so it stands for another product; only
            // the VEOS 3.0 lines, debug symbols included, are expected as compatible.
            InstallationManagerWrapper wrapper = CreateWrapper(
                "InstallationSetKind_VEOS;3;0;true;/veos30",
                "InstallationSetKind_VEOS_DebugSymbols;3;0;false;/symbols30",
                "InstallationSetKind_VEOS;3;1;true;/veos31",
                "7;3;0;true;/other");

            Assert.Equal(new[] { "/veos30", "/symbols30" }, wrapper.PathsToCompatibleInstallations);
            Assert.Equal(new[] { "/veos31" }, wrapper.PathsToIncompatibleInstallations);
        }

        [Fact]
        public void PrefersActiveCompatibleSetThenInactiveOneElseThrows()
        {
            Assert.Equal("/active", CreateWrapper(
                "InstallationSetKind_VEOS;3;0;false;/inactive",
                "InstallationSetKind_VEOS;3;0;true;/active").PathToPreferredInstallation);
            Assert.Equal("/inactive", CreateWrapper(
                "InstallationSetKind_VEOS;3;1;true;/incompatible",
                "InstallationSetKind_VEOS;3;0;false;/inactive").PathToPreferredInstallation);
            // The lambda covers both construction and the property read, so the exception may come
            // from either.
            Assert.Throws<VeosAccessException>(() => CreateWrapper(
                "InstallationSetKind_VEOS;3;1;true;/incompatible").PathToPreferredInstallation);
        }
    }
}
