using System;
using System.Diagnostics;

namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    /// <summary>Keeps the connection to the running VEOS SimServer and watches it for its exit.</summary>
    class ConnectionManager : IConnectionManager
    {
        private Process serverProcess;

        /// <summary>Raised when the SimServer exits while connected.</summary>
        public event Action ConnectionLost;

        /// <summary>Gets whether the connection to the SimServer is established.</summary>
        public bool IsConnected
        {
            get
            {
                return serverProcess != null;
            }
        }

        /// <summary>Connects to the running SimServer.</summary>
        public void Connect()
        {
            Process[] processes = Process.GetProcessesByName(ServerAccess.SimServerProcessName);
            if (processes.Length == 0)
            {
                throw new VeosAccessException("No running VEOS SimServer found");
            }

            processes[0].EnableRaisingEvents = true;
            processes[0].Exited += OnServerExited;
            serverProcess = processes[0];
        }

        /// <summary>Ends the connection to the SimServer.</summary>
        /// <param name="forceShutdown">If the SimServer should be ended (true), or just the connection to it (false).</param>
        public void Disconnect(bool forceShutdown)
        {
            Process process = serverProcess;
            serverProcess = null;
            if (process != null)
            {
                process.Exited -= OnServerExited;
                if (forceShutdown)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            }
        }

        /// <summary>Reports the lost connection when the watched SimServer exits.</summary>
        private void OnServerExited(object sender, EventArgs e)
        {
            serverProcess = null;
            ConnectionLost?.Invoke();
        }
    }
}
