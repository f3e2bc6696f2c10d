using System.Diagnostics;
using System.IO;

namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    /// <summary>Starts the VEOS SimServer and editor of the preferred installation.</summary>
    class ServerAccess : IServerAccess
    {
        /// <summary>The file and process name of the VEOS SimServer.</summary>
        internal const string SimServerProcessName = "SimServer";

        private IInstallationManagerWrapper installationManager;
        private Process serverProcess;

        /// <summary>Initializes a new instance of the <see cref="ServerAccess" /> class.</summary>
        /// <param name="installationManager">Gives the preferred installation.</param>
        public ServerAccess(IInstallationManagerWrapper installationManager)
        {
            this.installationManager = installationManager;
        }

        /// <summary>Gets whether the SimServer started here runs and no lost connection was reported since.</summary>
        public bool IsRunning
        {
            get
            {
                return serverProcess != null && !serverProcess.HasExited;
            }
        }

        /// <summary>Gets the path to the message resource files of the preferred installation.</summary>
        public string PathToMsgResFiles
        {
            get
            {
                return Path.Combine(installationManager.PathToPreferredInstallation, "MsgRes");
            }
        }

        /// <summary>Starts the SimServer of the preferred installation.</summary>
        public void StartServer()
        {
            serverProcess = Process.Start(Path.Combine(installationManager.PathToPreferredInstallation, "bin", SimServerProcessName));
        }

        /// <summary>Starts the editor of the preferred installation on the osa file.</summary>
        /// <param name="osaFile">The path to the osa file.</param>
        public void StartEditor(string osaFile)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(installationManager.PathToPreferredInstallation, "bin", "Editor"));
            startInfo.ArgumentList.Add(osaFile);
            Process.Start(startInfo);
        }

        /// <summary>Forgets the SimServer, so that the next <see cref="StartServer" /> starts a new one.</summary>
        public void OnConnectionLost()
        {
            serverProcess = null;
        }
    }
}
