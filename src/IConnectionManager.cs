using System;

namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    /// <summary>This interface is the base interface for a ConnectionManager.</summary>
    /// <remarks>This interface is used for mocking the ConnectionManager.</remarks>
    internal interface IConnectionManager
    {
        /// <summary>This event is fired if the connection to the VEOS SimServer is lost.</summary>
        event Action ConnectionLost;

        /// <summary>Gets the IsConnected property. This determines if the connection to the SimServer is established.</summary>
        /// <value>The IsConnected property.</value>
        bool IsConnected
        {
            // Reports the current state only; a lost connection is announced through
            // ConnectionLost.
            get;
        }

        /// <summary>This method is used to establish a connection to the VEOS SimServer.</summary>
        void Connect();

        /// <summary>This method is used to shutdown a connection to the VEOS SimServer.</summary>
        /// <param name="forceShutdown">If the connection to the SimServer should be ended (true),
        /// or just the client access to it (false).</param>
        void Disconnect(bool forceShutdown);
    }
}
