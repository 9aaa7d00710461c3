using System;
using System.Linq;
using QuabeNix.CommandLine;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    [FreeModeCommand]
    internal class Help : CommandLineCommand
    {
        [Positional(1)]
        public string CommandName { get; set; }

        protected override void Execute()
        {
            var commands = Command.GetAll().ToList();
            if (CommandName.IsEmpty())
            {
                Console.WriteLine("Available commands:\r\n" + commands.Select(item => "\t{0}".FormatWith(item.Name)).OrderBy(item => item.ToUpperInvariant()).JoinLines());
                return;
            }
            var command = commands.FirstOrDefault(item => item.Name.EqualsIgnoreCaseOrdinal(CommandName));
            if (command == null)
            {
                throw new CommandNotFoundException(CommandName, commands.Where(item => item.Name.ContainsOrdinalIgnoreCase(CommandName)).Select(item => item.Name));
            }
            Console.WriteLine(command.Documentation);
        }
    }
}
