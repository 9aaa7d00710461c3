namespace QuabeNix.Net
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Text.RegularExpressions;

    public static class Network
    {
        [NotNull]
        public static string CurrentUserDomainName => Environment.UserDomainName;

        [NotNull]
        public static string CurrentUserName => Environment.UserName;

        /// <summary>
        /// Tells whether the host answers a ping within the timeout.
        /// </summary>
        public static bool TryPing([CanBeNull] string host, int timeoutMilliseconds)
        {
            try
            {
                using (var ping = new Ping())
                {
                    return ping.Send(host, timeoutMilliseconds)?.Status == IPStatus.Success;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The computer's name as a UNC path can hold it: an IPv6 address becomes its ipv6-literal.net name.
        /// </summary>
        [NotNull]
        public static string MakeUncName([NotNull] string computerName)
        {
            IPAddress address;
            if (IPAddress.TryParse(computerName, out address) && address.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return computerName.Replace(':', '-').Replace('%', 's') + ".ipv6-literal.net";
            }

            return computerName;
        }

        /// <summary>
        /// Tells whether an account's domain is the local one: none, ".", "localhost" or this computer's name.
        /// </summary>
        public static bool IsLocalDomain([CanBeNull] string domain)
        {
            return domain.IsEmpty() || domain.IsOneOf(".", "localhost") || domain.EqualsIgnoreCase(Environment.MachineName);
        }

        /// <summary>
        /// The name to reach a computer by: this computer's own name for none, "." or "localhost", else the
        /// name without leading backslashes.
        /// </summary>
        [NotNull]
        public static string GetEffectiveHostName([CanBeNull] string computerName)
        {
            var name = (computerName ?? string.Empty).Trim().TrimStart('\\');
            return name.IsEmpty() || name == "." || name.EqualsIgnoreCase("localhost") ? Environment.MachineName : name;
        }

        /// <summary>
        /// Tells whether the name is a DNS host name: labels of letters, digits and hyphens, not an address.
        /// </summary>
        public static bool IsValidHostName([CanBeNull] string name)
        {
            IPAddress address;
            return name != null && name.Length <= 255 && !IPAddress.TryParse(name, out address) &&
                Regex.IsMatch(name, @"^[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?(\.[A-Za-z0-9]([A-Za-z0-9-]{0,61}[A-Za-z0-9])?)*\.?$");
        }

        /// <summary>
        /// Looks the name or address up in DNS; false when it is not found.
        /// </summary>
        public static bool TryLookupHostEntry([CanBeNull] string name, out IPHostEntry entry)
        {
            try
            {
                entry = Dns.GetHostEntry(name);
                return true;
            }
            catch (Exception ex) when (ex is SocketException || ex is ArgumentException)
            {
                entry = null;
                return false;
            }
        }

        /// <summary>
        /// Sends a wake-on-LAN packet for the MAC address to every network's broadcast address.
        /// </summary>
        public static void Wake([NotNull] string macAddress)
        {
            Wake(macAddress, IPAddress.Broadcast);
        }

        /// <summary>
        /// Sends a wake-on-LAN packet for the MAC address to the address given.
        /// </summary>
        public static void Wake([NotNull] string macAddress, [NotNull] IPAddress address)
        {
            var mac = macAddress.Split(':', '-', '.').Where(part => part.Length > 0).Select(part => byte.Parse(part, NumberStyles.HexNumber)).ToArray();
            if (mac.Length != 6)
            {
                throw new FormatException("Invalid MAC address: " + macAddress);
            }

            var packet = Enumerable.Repeat((byte)0xFF, 6).Concat(Enumerable.Repeat(mac, 16).SelectMany(item => item)).ToArray();
            using (var client = new UdpClient { EnableBroadcast = true })
            {
                client.Send(packet, packet.Length, new IPEndPoint(address, 9));
            }
        }

        /// <summary>
        /// Sends a wake-on-LAN packet for the MAC address to the broadcast address of the address's subnet.
        /// </summary>
        public static void Wake([NotNull] string macAddress, [NotNull] string address, [NotNull] string subnet)
        {
            var bytes = IPAddress.Parse(address).GetAddressBytes();
            var mask = IPAddress.Parse(subnet).GetAddressBytes();
            Wake(macAddress, new IPAddress(bytes.Select((item, i) => (byte)(item | ~mask[i])).ToArray()));
        }

        /// <summary>
        /// Whether the text is one mail address (name@host).
        /// </summary>
        public static bool IsEmailAddress([CanBeNull] string text)
        {
            try
            {
                return text.IsNotEmpty() && new System.Net.Mail.MailAddress(text).Address == text.Trim();
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
