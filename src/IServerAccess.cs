namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    /// <summary>This interface is the base interface for the ServerAccess.</summary>
    /// <remarks>This interface is used for mocking the ServerAccess.</remarks>
    internal interface IServerAccess
    {
        /// <summary>Gets the IsRunning property. This determines if the used SimServer is already running.</summary>
        /// <value>The IsRunning property.</value>
        bool IsRunning
        {
            // Lets callers check the state before calling StartServer.
            get;
        }

        /// <summary>Gets the PathToMsgResFiles property. This is the path to sim server message resource files.</summary>
        /// <value>The PathToMsgResFiles property.</value>
        string PathToMsgResFiles
        {
            // Points to the message resource files of the SimServer in use.
            get;
        }

        /// <summary>This method is used to start the VEOS SimServer.</summary>
        void StartServer();

        /// <summary>This method is used to start the VEOS editor.</summary>
        /// <param name="osaFile">The path to the osa file.</param>
        void StartEditor(string osaFile);

        /// <summary>This has to be called by the View if the VEOS SimServer has lost the connection.</summary>
        void OnConnectionLost();
    }
}
