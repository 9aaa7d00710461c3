namespace QuabeNix.CommandLine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class CommandNotFoundException : Exception
    {
        public CommandNotFoundException([NotNull] string name, [NotNull] IEnumerable<string> candidates)
            : base(GetMessage(name, candidates.ToList()))
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; }

        private static string GetMessage(string name, List<string> candidates)
        {
            var message = "Command not found: " + name;
            return candidates.Count == 0 ? message : message + ". Did you mean: " + candidates.JoinWith(", ");
        }
    }

    public class ItemNotFoundException : Exception
    {
        public ItemNotFoundException([NotNull] string message)
            : base(message)
        {
        }
    }
}
