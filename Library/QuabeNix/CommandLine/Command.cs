namespace QuabeNix.CommandLine
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// A command of the command line: its class name is the command's name, its public properties its
    /// arguments, and its documentation the resource of that name in DocumentationResources.
    /// </summary>
    public abstract class Command
    {
        [CanBeNull]
        public ResourceManager DocumentationResources { get; set; }

        [NotNull]
        public string Name
        {
            get { return GetType().Name; }
        }

        [NotNull]
        public string Documentation
        {
            get { return DocumentationResources?.GetString(Name) ?? string.Empty; }
        }

        /// <summary>
        /// Every command of the program's assemblies, created.
        /// </summary>
        [NotNull]
        public static IEnumerable<Command> GetAll()
        {
            return GetTypes().Select(Create);
        }

        protected internal abstract void Execute();

        [NotNull]
        internal static IEnumerable<Type> GetTypes()
        {
            return typeof(Command).GetProgramSubclasses();
        }

        [NotNull]
        internal static Command Create([NotNull] Type type)
        {
            try
            {
                return (Command)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException ex) when (ex.InnerException != null)
            {
                throw ex.InnerException;
            }
        }
    }
}
