namespace QuabeNix.CommandLine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using QuabeNix.Diagnostics;
    using QuabeNix.License;

    /// <summary>
    /// Runs the command that the first argument names (any case). Properties marked [Positional(n)] take the
    /// bare arguments in order; any other public property takes "-Name value". A command without
    /// [FreeModeCommand] refuses in free mode. A failure's message goes to stderr and gives exit code 1.
    /// </summary>
    public static class CommandProcessor
    {
        public static int Execute([NotNull] string[] args)
        {
            try
            {
                var name = args.Length == 0 ? "Help" : args[0];
                var types = Command.GetTypes().ToList();
                var type = types.FirstOrDefault(item => item.Name.EqualsIgnoreCaseOrdinal(name));
                if (type == null)
                {
                    throw new CommandNotFoundException(name, types.Select(item => item.Name).Where(item => item.ContainsOrdinalIgnoreCase(name)));
                }

                var command = Command.Create(type);
                if (ProductLicense.Current.IsFreeMode && !type.IsDefined(typeof(FreeModeCommandAttribute), true))
                {
                    throw new ProModeRequiredException("The {0} command requires ZALVOTO Deploy Pro.".FormatWith(command.Name));
                }

                SetArguments(command, args.Skip(1).ToList());
                command.Execute();
                return 0;
            }
            catch (Exception ex)
            {
                Log.Current.Debug(ex);
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        private static void SetArguments([NotNull] Command command, [NotNull] List<string> args)
        {
            var properties = command.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(item => item.CanWrite && item.DeclaringType != typeof(Command))
                .ToList();
            var positional = properties
                .Where(item => item.IsDefined(typeof(PositionalAttribute), true))
                .OrderBy(item => item.GetCustomAttribute<PositionalAttribute>(true).Position)
                .ToList();
            var position = 0;
            for (var i = 0; i < args.Count; i++)
            {
                if (args[i].StartsWith("-", StringComparison.Ordinal) && args[i].Length > 1)
                {
                    var option = args[i].Substring(1);
                    var property = properties.FirstOrDefault(item => item.Name.EqualsIgnoreCaseOrdinal(option));
                    if (property == null)
                    {
                        throw new ArgumentException("Unknown option: " + args[i]);
                    }

                    if (++i >= args.Count)
                    {
                        throw new ArgumentException("Missing value for option: -" + property.Name);
                    }

                    SetValue(command, property, args[i]);
                }
                else
                {
                    if (position >= positional.Count)
                    {
                        throw new ArgumentException("Unexpected argument: " + args[i]);
                    }

                    SetValue(command, positional[position++], args[i]);
                }
            }
        }

        private static void SetValue([NotNull] Command command, [NotNull] PropertyInfo property, [NotNull] string value)
        {
            try
            {
                property.SetValue(command, TypeDescriptor.GetConverter(property.PropertyType).ConvertFrom(null, CultureInfo.InvariantCulture, value), null);
            }
            catch (Exception ex) when (!(ex is ArgumentException))
            {
                throw new ArgumentException("Invalid value for -{0}: {1}".FormatWith(property.Name, value), ex);
            }
        }
    }
}
