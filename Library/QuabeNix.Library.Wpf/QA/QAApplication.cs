namespace QuabeNix.QA
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.IO.Pipes;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using Newtonsoft.Json;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// The QA automation host of a program. It listens on the named pipe "QA.&lt;product code&gt;" for one line a
    /// connection, "CommandName Property=Value ...", runs the command of that class name and answers one line:
    /// the command's Result as JSON, or "Error: " and the message.
    /// </summary>
    public abstract class QAApplication<TCommand>
        where TCommand : QAConsoleCommand
    {
        [NotNull]
        private readonly string _pipeName;

        protected QAApplication([NotNull] string productCode)
        {
            _pipeName = "QA." + productCode;
        }

        public void Start()
        {
            Threads.StartBackgroundThread(Listen, "QA host");
        }

        /// <summary>
        /// Runs one request line and gives the answer line.
        /// </summary>
        [NotNull]
        public string Execute([NotNull] string request)
        {
            try
            {
                // The command's name, then its properties, each "Name=Value" up to the next " Name=" (a value may hold spaces).
                var words = request.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
                var type = typeof(TCommand).GetProgramSubclasses().FirstOrDefault(item => item.Name.EqualsIgnoreCase(words.FirstOrDefault()));
                if (type == null)
                {
                    throw new ArgumentException("Unknown command: " + words.FirstOrDefault());
                }

                var command = (TCommand)Activator.CreateInstance(type, true);
                foreach (var word in words.Skip(1).SelectMany(rest => Regex.Split(rest.Trim(), @"\s+(?=\w+=)")))
                {
                    var parts = word.Split(new[] { '=' }, 2);
                    var property = type.GetProperty(parts[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase);
                    if (property == null)
                    {
                        throw new ArgumentException("Unknown property: " + parts[0]);
                    }

                    property.SetValue(command, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(parts.Length > 1 ? parts[1] : string.Empty));
                }

                command.DoExecute();
                return JsonConvert.SerializeObject(command.Result);
            }
            catch (Exception exception)
            {
                return "Error: " + (exception is TargetInvocationException ? exception.InnerException : exception).Message;
            }
        }

        private void Listen()
        {
            while (true)
            {
                try
                {
                    using (var pipe = new NamedPipeServerStream(_pipeName, PipeDirection.InOut))
                    {
                        try
                        {
                            pipe.WaitForConnection();
                            var reader = new StreamReader(pipe);
                            var writer = new StreamWriter(pipe) { AutoFlush = true };
                            writer.WriteLine(Execute(reader.ReadLine() ?? string.Empty));
                        }
                        catch (IOException exception)
                        {
                            // A connection that failed, as one closed before its answer: the host listens for the next.
                            Log.Current.Warning(exception);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Log.Current.Warning(exception);
                    return;
                }
            }
        }
    }
}
