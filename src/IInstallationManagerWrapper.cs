/*
 * Exposes root directory paths of VEOS installations, split into compatible and incompatible ones,
 * plus one preferred path.
 */
using System.Collections.Generic;

namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    interface IInstallationManagerWrapper
    {
        IEnumerable<string> PathsToIncompatibleInstallations { get; }
        IEnumerable<string> PathsToCompatibleInstallations { get; }
        string PathToPreferredInstallation { get; }
    }
}
