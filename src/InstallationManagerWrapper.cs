using System;
using System.Collections.Generic;
using System.Linq;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;
using torneTec.SessionManager;
using System.Diagnostics;

namespace torneTec.Veos.Common.Components.VeosAccess.Access
{
    /// <summary>
    /// Sorts the installation sets reported by the session manager into compatible and incompatible
    /// lists once, at construction; the lists are not refreshed afterwards.
    /// </summary>
    class InstallationManagerWrapper : IInstallationManagerWrapper
    {
        /// <summary>
        /// Holds only VEOS or VEOS debug symbol sets whose major and minor version match an entry
        /// in compatibleVersions.
        /// </summary>
        private IList<IInstallationSet> allCompatibleVeosInstallationSets = new List<IInstallationSet>();
        private IList<IInstallationSet> allIncompatibleVeosInstallationSets = new List<IInstallationSet>();
        /// <summary>
        /// Only major and minor are compared, so a 3.1.2 installation counts as 3.1.
        /// </summary>
        private IList<Version> compatibleVersions;

        /// <summary>
        /// Initializes a new instance of the <see cref="InstallationManagerWrapper" /> class.
        /// </summary>
        public InstallationManagerWrapper()
        {
            Process currentProcess = Process.GetCurrentProcess();
            // The host process name decides compatibility: SystemDesk accepts 3.0 and 3.1, every
            // other host accepts only 3.0.
            if (currentProcess.ProcessName.Equals("SystemDesk", StringComparison.InvariantCultureIgnoreCase))
            {
                compatibleVersions = new List<Version>() { new Version(3, 0), new Version(3, 1) };
            }
            else
            {
                compatibleVersions = new List<Version>() { new Version(3, 0) };
            }

            // Must run after compatibleVersions is set, because the sorting reads it.
            LoadVeosInstallationSets();
        }

        /// <summary>
        /// Gets the paths to incompatible installations.
        /// </summary>
        /// <value>
        /// The paths to incompatible installations.
        /// </value>
        public IEnumerable<string> PathsToIncompatibleInstallations
        {
            get
            {
                // Evaluated lazily on each enumeration; the list is filled only in the
                // constructor, so results stay stable.
                return allIncompatibleVeosInstallationSets.Select(installationSet => installationSet.RootDirectory);
            }
        }

        /// <summary>
        /// Gets the paths to compatible installations.
        /// </summary>
        /// <value>
        /// The paths to compatible installations.
        /// </value>
        public IEnumerable<string> PathsToCompatibleInstallations
        {
            get
            {
                return allCompatibleVeosInstallationSets.Select(installationSet => installationSet.RootDirectory);
            }
        }

        /// <summary>
        /// Gets the path to preferred installation.
        /// </summary>
        /// <value>
        /// The path to preferred installation.
        /// </value>
        public string PathToPreferredInstallation
        {
            get
            {
                // Throws VeosAccessException instead of returning null when no compatible
                // installation exists.
                return GetPreferredInstallationSet().RootDirectory;
            }
        }

        /// <summary>
        /// Gets the preferred installation set. The method returns the first activated compatible installation. If there is no
        /// compatible activated installation, it returns the first compatible not activated installation.
        /// </summary>
        /// <returns></returns>
        private IInstallationSet GetPreferredInstallationSet()
        {
            // Active sets always win over inactive ones, even when an inactive set has a higher
            // version.
            IList<IInstallationSet> activeVeosInstallationSets = new List<IInstallationSet>();
            IList<IInstallationSet> inactiveVeosInstallationSets = new List<IInstallationSet>();

            foreach (IInstallationSet installationSet in allCompatibleVeosInstallationSets)
            {
                if (installationSet.IsActive)
                {
                    activeVeosInstallationSets.Add(installationSet);
                }
                else
                {
                    inactiveVeosInstallationSets.Add(installationSet);
                }
            }

            //First return a compatible active VEOS installation
            if (activeVeosInstallationSets.Count > 0)
            {
                // Picks the highest version, e.g. active 3.0 and 3.1 give 3.1; among equal
                // versions the first in list order wins, since orderby is a stable sort.
                return (from installation in activeVeosInstallationSets
                        orderby installation.MajorVersion descending,
                                installation.MinorVersion descending
                        select installation).First();
            }

            //Return a compatible not activated VEOS installation
            if (inactiveVeosInstallationSets.Count > 0)
            {
                return (from installation in inactiveVeosInstallationSets
                        orderby installation.MajorVersion descending,
                                installation.MinorVersion descending
                        select installation).First();
            }
            // Reached only when allCompatibleVeosInstallationSets is empty.
            throw new VeosAccessException("No preferred VEOS installation found");
        }

        /// <summary>
        /// Loads the veos installation sets.
        /// </summary>
        private void LoadVeosInstallationSets()
        {
            // Load all installation sets
            ISessionManager sessionManager = new InstallationSetServer();
            // Initialize is called before InstallationSets is read.
            sessionManager.Initialize();

            foreach (IInstallationSet installationSet in sessionManager.InstallationSets)
            {
                // Sets of any other kind are dropped and appear in neither list.
                if (installationSet.Type == InstallationSetKind.InstallationSetKind_VEOS || installationSet.Type == InstallationSetKind.InstallationSetKind_VEOS_DebugSymbols)
                {
                    bool installationSetFound = false;

                    foreach (Version version in compatibleVersions)
                    {
                        if (installationSet.MajorVersion == version.Major && installationSet.MinorVersion == version.Minor)
                        {
                            this.allCompatibleVeosInstallationSets.Add(installationSet);
                            installationSetFound = true;
                            // Stops at the first match so a set is added at most once even if
                            // compatibleVersions held duplicates.
                            break;
                        }
                    }

                    // Every VEOS set lands in exactly one of the two lists.
                    if (!installationSetFound)
                    {
                        this.allIncompatibleVeosInstallationSets.Add(installationSet);
                    }
                }
            }
        }
    }
}
