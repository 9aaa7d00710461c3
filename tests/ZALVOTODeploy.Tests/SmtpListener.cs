using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ZALVOTODeploy.Tests
{
    /// <summary>
    /// A mail server of the test's own on 127.0.0.1: it accepts every message and keeps its DATA.
    /// </summary>
    internal sealed class SmtpListener : IDisposable
    {
        private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly List<string> _messages = new List<string>();

        public SmtpListener()
        {
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Host => "127.0.0.1:" + ((IPEndPoint)_listener.LocalEndpoint).Port;

        public List<string> Messages
        {
            get
            {
                lock (_messages)
                {
                    return new List<string>(_messages);
                }
            }
        }

        public void Dispose()
        {
            _listener.Stop();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    using (var client = _listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream, Encoding.ASCII))
                    using (var writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
                    {
                        writer.WriteLine("220 localhost");
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase))
                            {
                                writer.WriteLine("354 go ahead");
                                var data = new StringBuilder();
                                while ((line = reader.ReadLine()) != null && line != ".")
                                {
                                    data.AppendLine(line);
                                }

                                lock (_messages)
                                {
                                    _messages.Add(data.ToString());
                                }

                                writer.WriteLine("250 OK");
                            }
                            else if (line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase))
                            {
                                writer.WriteLine("221 bye");
                                break;
                            }
                            else
                            {
                                writer.WriteLine("250 OK");
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // stopped
            }
        }
    }
}
