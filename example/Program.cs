using System;
using torneTec.Veos.Common.Components.VeosAccess.Access;

namespace torneTec.Veos.Common.Components.VeosAccess.Example
{
    /// <summary>The start: does the view's part and runs every job of the component.</summary>
    class Program
    {
        /// <summary>Lists the installations, starts and connects the SimServer and opens the osa files in the editor.</summary>
        /// <param name="args">The osa files to open.</param>
        /// <returns>0, or 1 when the component can't be used.</returns>
        static int Main(string[] args)
        {
            InstallationManagerWrapper installationManager = new InstallationManagerWrapper();
            Console.WriteLine("Compatible installations: " + string.Join(", ", installationManager.PathsToCompatibleInstallations));
            Console.WriteLine("Incompatible installations: " + string.Join(", ", installationManager.PathsToIncompatibleInstallations));

            ServerAccess serverAccess = new ServerAccess(installationManager);
            ConnectionManager connectionManager = new ConnectionManager();
            connectionManager.ConnectionLost += () =>
            {
                Console.WriteLine("Connection to the VEOS SimServer lost");
                serverAccess.OnConnectionLost();
            };

            try
            {
                Console.WriteLine("Preferred installation: " + installationManager.PathToPreferredInstallation);
                Console.WriteLine("Message resource files: " + serverAccess.PathToMsgResFiles);
                if (!serverAccess.IsRunning)
                {
                    serverAccess.StartServer();
                }

                connectionManager.Connect();
                Console.WriteLine("Connected: " + connectionManager.IsConnected);
                foreach (string osaFile in args)
                {
                    serverAccess.StartEditor(osaFile);
                }
            }
            catch (VeosAccessException exception)
            {
                Console.WriteLine(exception.Message);
                return 1;
            }

            Console.WriteLine("Press Enter to disconnect and end the SimServer.");
            Console.ReadLine();
            connectionManager.Disconnect(true);
            return 0;
        }
    }
}
