using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace QuabeNix.Remote.Agent
{
    /// <summary>Configures a <see cref="RemoteRunner"/>: the target computer, the account, the steps and the file copy.</summary>
    [PublicAPI]
    public class RemoteRunnerSettings
    {
        public RemoteRunnerSettings([NotNull] String targetServiceName)
        {
            if (targetServiceName == null) throw new ArgumentNullException("targetServiceName");

            RunnerName = targetServiceName;
            ComputerName = String.Empty;
            RemoteDirectory = DefaultRemoteDirectory;
            SharePath = String.Empty;
            Timeout = TimeSpan.FromHours(1);
            Steps = new List<IRunnerStep>();
        }

        public RemoteRunnerSettings([NotNull] RemoteRunnerSettings settings)
        {
            if (settings == null) throw new ArgumentNullException("settings");

            RunnerName = settings.RunnerName;
            ComputerName = settings.ComputerName;
            UseEffectiveComputerName = settings.UseEffectiveComputerName;
            RunAsLocalSystem = settings.RunAsLocalSystem;
            Timeout = settings.Timeout;
            UsePullCopy = settings.UsePullCopy;
            MaxOutputSize = settings.MaxOutputSize;
            BandwidthThrottlePercent = settings.BandwidthThrottlePercent;
            UserName = settings.UserName;
            Password = settings.Password;
            RemoteDirectory = settings.RemoteDirectory;
            SharePath = settings.SharePath;
            Steps = new List<IRunnerStep>(settings.Steps);
        }

        /// <summary>The folder, relative to the target's share, that holds the runners' folders.</summary>
        [NotNull]
        public static String DefaultRemoteDirectory
        {
            get { return "QuabeNixRunner"; }
        }

        /// <summary>The name of the runner service installed on the target.</summary>
        [NotNull]
        public String RunnerName { get; private set; }

        [NotNull]
        public String ComputerName { get; set; }

        /// <summary>Reach the computer by its effective host name (this computer for ".", "localhost" or none).</summary>
        public Boolean UseEffectiveComputerName { get; set; }

        /// <summary>Run the service as LocalSystem rather than as <see cref="UserName" />.</summary>
        public Boolean RunAsLocalSystem { get; set; }

        /// <summary>The longest a remote command may run.</summary>
        public TimeSpan Timeout { get; set; }

        /// <summary>Let the target pull the files from their source rather than push them.</summary>
        public Boolean UsePullCopy { get; set; }

        /// <summary>The most characters of a command's output kept; 0 keeps all.</summary>
        public Int32 MaxOutputSize { get; set; }

        /// <summary>The share of the bandwidth that a pushed file copy may take; 0 takes all.</summary>
        public Int32 BandwidthThrottlePercent { get; set; }

        [CanBeNull]
        public String UserName { get; set; }

        [CanBeNull]
        public SecureString Password { get; set; }

        [NotNull]
        public String RemoteDirectory { get; set; }

        /// <summary>The share on the target that holds <see cref="RemoteDirectory" />; empty for ADMIN$.</summary>
        [NotNull]
        public String SharePath { get; set; }

        [NotNull]
        public List<IRunnerStep> Steps { get; private set; }

        /// <summary>Throws ArgumentException unless the directory is a folder path relative to a share.</summary>
        public static void ValidateDirectory(String directory)
        {
            if (directory.IsEmpty() || directory.IndexOfAny(":*?\"<>|".ToCharArray()) >= 0 ||
                directory.Split('\\', '/').Any(part => part.IsEmpty() || part == ".."))
            {
                throw new ArgumentException("The remote directory must be a folder path relative to the target share: " + directory);
            }
        }
    }
}
