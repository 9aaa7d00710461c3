namespace QuabeNix.Net
{
    using System.Net;
    using System.Net.Mail;

    /// <summary>
    /// Sends mail through the SMTP server in Host ("name" or "name:port").
    /// </summary>
    public static class MailSender
    {
        [CanBeNull]
        public static string Host { get; set; }

        public static bool EnableSSL { get; set; }

        [CanBeNull]
        public static string UserName { get; set; }

        [CanBeNull]
        public static string Password { get; set; }

        public static void SendHtml([NotNull] string from, [NotNull] string to, [NotNull] string subject, [NotNull] string html)
        {
            var parts = (Host ?? string.Empty).Split(':');
            using (var client = new SmtpClient(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 25) { EnableSsl = EnableSSL })
            using (var message = new MailMessage(from, to, subject, html) { IsBodyHtml = true })
            {
                if (UserName.IsNotEmpty())
                {
                    client.Credentials = new NetworkCredential(UserName, Password);
                }

                client.Send(message);
            }
        }

        public static void SendText([NotNull] string from, [NotNull] string to, [NotNull] string subject, [NotNull] string text)
        {
            var parts = (Host ?? string.Empty).Split(':');
            using (var client = new SmtpClient(parts[0], parts.Length > 1 ? int.Parse(parts[1]) : 25) { EnableSsl = EnableSSL })
            using (var message = new MailMessage(from, to, subject, text))
            {
                if (UserName.IsNotEmpty())
                {
                    client.Credentials = new NetworkCredential(UserName, Password);
                }

                client.Send(message);
            }
        }
    }
}
