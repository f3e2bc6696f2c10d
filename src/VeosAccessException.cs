using System;

namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    /// <summary>Thrown when the VEOS installations or the VEOS SimServer can't be used.</summary>
    class VeosAccessException : Exception
    {
        /// <summary>Initializes a new instance of the <see cref="VeosAccessException" /> class.</summary>
        /// <param name="message">The message that describes the error.</param>
        public VeosAccessException(string message) : base(message)
        {
        }
    }
}
