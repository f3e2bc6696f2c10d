// Stand-in for the session manager, the outside code that reports the product installations of
// the machine. It reads the installation sets from the plain text file named by the environment
// variable TORNETEC_INSTALLATION_SETS, one set a line: Type;MajorVersion;MinorVersion;IsActive;RootDirectory
using System;
using System.Collections.Generic;
using System.IO;
using torneTec.SessionManagerInterfaces;
using torneTec.SessionManagerInterfaces.Enums;

namespace torneTec.SessionManagerInterfaces.Enums
{
    /// <summary>The product of an installation set; another product's kind may be written as its number.</summary>
    public enum InstallationSetKind
    {
        /// <summary>A VEOS installation.</summary>
        InstallationSetKind_VEOS,

        /// <summary>The debug symbols of a VEOS installation.</summary>
        InstallationSetKind_VEOS_DebugSymbols
    }
}

namespace torneTec.SessionManagerInterfaces
{
    /// <summary>One product installation of the machine.</summary>
    public interface IInstallationSet
    {
        /// <summary>Gets the root directory of the installation.</summary>
        string RootDirectory { get; }

        /// <summary>Gets whether the installation is the active one.</summary>
        bool IsActive { get; }

        /// <summary>Gets the major version.</summary>
        int MajorVersion { get; }

        /// <summary>Gets the minor version.</summary>
        int MinorVersion { get; }

        /// <summary>Gets the product of the installation.</summary>
        InstallationSetKind Type { get; }
    }

    /// <summary>Reports the installation sets of the machine.</summary>
    public interface ISessionManager
    {
        /// <summary>Gets the installation sets read by <see cref="Initialize" />.</summary>
        IEnumerable<IInstallationSet> InstallationSets { get; }

        /// <summary>Reads the installation sets.</summary>
        void Initialize();
    }
}

namespace torneTec.SessionManager
{
    /// <summary>Reads the installation sets from the file named by TORNETEC_INSTALLATION_SETS.</summary>
    public class InstallationSetServer : ISessionManager
    {
        private List<IInstallationSet> installationSets = new List<IInstallationSet>();

        /// <summary>Gets the installation sets that the file held.</summary>
        public IEnumerable<IInstallationSet> InstallationSets
        {
            get
            {
                return installationSets;
            }
        }

        /// <summary>Reads one installation set from each line of the file.</summary>
        public void Initialize()
        {
            installationSets.Clear();
            foreach (string line in File.ReadAllLines(Environment.GetEnvironmentVariable("TORNETEC_INSTALLATION_SETS")))
            {
                string[] fields = line.Split(';', 5);
                installationSets.Add(new InstallationSet()
                {
                    Type = Enum.Parse<InstallationSetKind>(fields[0]),
                    MajorVersion = int.Parse(fields[1]),
                    MinorVersion = int.Parse(fields[2]),
                    IsActive = bool.Parse(fields[3]),
                    RootDirectory = fields[4]
                });
            }
        }

        /// <summary>One installation set as the file gives it.</summary>
        private class InstallationSet : IInstallationSet
        {
            /// <summary>Gets or sets the root directory.</summary>
            public string RootDirectory { get; set; }

            /// <summary>Gets or sets whether the installation is active.</summary>
            public bool IsActive { get; set; }

            /// <summary>Gets or sets the major version.</summary>
            public int MajorVersion { get; set; }

            /// <summary>Gets or sets the minor version.</summary>
            public int MinorVersion { get; set; }

            /// <summary>Gets or sets the product.</summary>
            public InstallationSetKind Type { get; set; }
        }
    }
}
