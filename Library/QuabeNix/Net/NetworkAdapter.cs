namespace QuabeNix.Net
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Management;
    using System.Net;

    /// <summary>
    /// A network adapter of a computer, as its Windows Management Instrumentation reports it.
    /// </summary>
    public sealed class NetworkAdapter
    {
        private NetworkAdapter([NotNull] string macAddress, [NotNull] List<NetworkAddress> addresses)
        {
            MacAddress = macAddress;
            Addresses = addresses;
        }

        [NotNull]
        public string MacAddress { get; }

        [NotNull]
        public IEnumerable<NetworkAddress> Addresses { get; }

        /// <summary>
        /// The IP-enabled adapters of the computer; none when the computer can't be asked.
        /// </summary>
        [NotNull]
        public static IEnumerable<NetworkAdapter> OpenAll([NotNull] string computerName)
        {
            var adapters = new List<NetworkAdapter>();
            try
            {
                var scope = new ManagementScope(@"\\" + Network.MakeUncName(computerName) + @"\root\cimv2");
                var query = new ObjectQuery("select MACAddress, IPAddress, IPSubnet from Win32_NetworkAdapterConfiguration where IPEnabled = true");
                using (var searcher = new ManagementObjectSearcher(scope, query))
                {
                    foreach (var item in searcher.Get().Cast<ManagementBaseObject>().Where(item => item["MACAddress"] != null))
                    {
                        var ips = item["IPAddress"] as string[] ?? new string[0];
                        var subnets = item["IPSubnet"] as string[] ?? new string[0];
                        adapters.Add(new NetworkAdapter((string)item["MACAddress"], ips.Select((ip, i) => new NetworkAddress(IPAddress.Parse(ip), i < subnets.Length ? subnets[i] : null)).ToList()));
                    }
                }
            }
            catch (Exception)
            {
                return new NetworkAdapter[0];
            }

            return adapters;
        }
    }

    public sealed class NetworkAddress
    {
        public NetworkAddress([NotNull] IPAddress address, [CanBeNull] string subnet)
        {
            Address = address;
            Subnet = subnet;
        }

        [NotNull]
        public IPAddress Address { get; }

        [CanBeNull]
        public string Subnet { get; }
    }
}
