namespace QuabeNix.CommandLine
{
    using System;

    /// <summary>
    /// Marks a command that may run in free mode.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class FreeModeCommandAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that takes a bare argument; positions count from 1.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PositionalAttribute : Attribute
    {
        public PositionalAttribute(int position)
        {
            Position = position;
        }

        public int Position { get; }
    }

    /// <summary>
    /// The place of an option when the options are listed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SortOrderAttribute : Attribute
    {
        public SortOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
