/*
 * Drives ServerAccess and ConnectionManager against real processes: the stub installation's
 * SimServer, and a shell script written as the editor. xUnit builds a fresh instance for each
 * test, so each test gets new objects. Afterwards, Dispose kills every process named SimServer,
 * including ones the test didn't start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Versioning;
using System.Threading;
using torneTec.Veos.Common.Components.VeosAccess.Access;
using Xunit;

namespace VeosAccess.Tests
{
    /// <summary>Tests ServerAccess and ConnectionManager on the stand-in installation in stubs/veos.</summary>
    public class ServerAccessTests : IDisposable
    {
        /// <summary>
        /// Climbs five levels from the build output folder to reach stubs/veos at the repository
        /// root, assuming the usual bin, configuration and framework folders under the test
        /// project.
        /// </summary>
        private static readonly string StubInstallation = Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../../stubs/veos"));

        private ServerAccess serverAccess = new ServerAccess(InstallationManagerWrapperTests.CreateWrapper("InstallationSetKind_VEOS;3;0;true;" + StubInstallation));
        private ConnectionManager connectionManager = new ConnectionManager();

        /// <summary>Ends every SimServer that is still running.</summary>
        public void Dispose()
        {
            foreach (Process process in Process.GetProcessesByName(ServerAccess.SimServerProcessName))
            {
                process.Kill();
                process.WaitForExit();
            }
        }

        [Fact]
        public void EndedSimServerRaisesConnectionLost()
        {
            ManualResetEventSlim lost = new ManualResetEventSlim();
            connectionManager.ConnectionLost += lost.Set;
            serverAccess.StartServer();
            Assert.True(serverAccess.IsRunning);
            connectionManager.Connect();
            Assert.True(connectionManager.IsConnected);

            // Kills the server behind ConnectionManager's back, as an outside exit would.
            Dispose();

            // Exited is raised on another thread, so the test waits for it instead of checking at
            // once.
            Assert.True(lost.Wait(TimeSpan.FromSeconds(10)));
            // OnServerExited clears the process before raising ConnectionLost, so this already
            // holds once the event is set.
            Assert.False(connectionManager.IsConnected);
        }

        [Fact]
        public void DisconnectEndsSimServerOnlyWhenForced()
        {
            bool lost = false;
            connectionManager.ConnectionLost += () => lost = true;
            serverAccess.StartServer();
            connectionManager.Connect();

            connectionManager.Disconnect(false);
            Assert.False(connectionManager.IsConnected);
            // Disconnect(false) only drops ConnectionManager's handle; ServerAccess still holds
            // its own Process object for the server it started.
            Assert.True(serverAccess.IsRunning);
            serverAccess.OnConnectionLost();
            Assert.False(serverAccess.IsRunning);

            connectionManager.Connect();
            connectionManager.Disconnect(true);
            Assert.False(connectionManager.IsConnected);
            Assert.Empty(Process.GetProcessesByName(ServerAccess.SimServerProcessName));
            // Both disconnects unhooked Exited before anything else, so the forced kill raised no
            // ConnectionLost.
            Assert.False(lost);
        }

        [Fact]
        public void ConnectWithoutSimServerThrows()
        {
            Assert.Throws<VeosAccessException>(() => connectionManager.Connect());
        }

        [Fact]
        [SupportedOSPlatform("linux")]
        public void StartEditorOpensOsaFileOfPreferredInstallation()
        {
            string installation = Directory.CreateTempSubdirectory().FullName;
            string editor = Path.Combine(Directory.CreateDirectory(Path.Combine(installation, "bin")).FullName, "Editor");
            // The script writes its first argument to its own path plus .opened; echo adds the
            // trailing newline checked below.
            File.WriteAllText(editor, "#!/bin/sh\necho \"$1\" > \"$0.opened\"\n");
            File.SetUnixFileMode(editor, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            ServerAccess editorAccess = new ServerAccess(InstallationManagerWrapperTests.CreateWrapper("InstallationSetKind_VEOS;3;0;true;" + installation));

            editorAccess.StartEditor("my model.osa");

            // Process.Start doesn't wait for the script, so the test polls; the space in the name
            // checks that it arrives as one argument.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(editor + ".opened") && File.ReadAllText(editor + ".opened") == "my model.osa\n", TimeSpan.FromSeconds(10)));
            Assert.Equal(Path.Combine(installation, "MsgRes"), editorAccess.PathToMsgResFiles);
            Directory.Delete(installation, true);
        }
    }
}
