using System.Collections.Generic;
using System.Diagnostics;

namespace QuabeNix.RemoteRepair.Engine
{
    /// <summary>
    /// Represents a necessary object that must be tested to make sure it exists.
    /// </summary>
    internal abstract class Test : ProcessorItem
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Test"/> class.
        /// </summary>
        /// <param name="processor">The processor that runs the test.</param>
        protected Test([NotNull] TestProcessor processor)
        {
            // Not null-checked here; derived tests that wrap the argument in Assert.NotNull check
            // it before this runs.
            Processor = processor;
        }

        /// <summary>
        /// Adds a repair object to run if the test fails.
        /// </summary>
        /// <param name="repair">The repair object to run if the test fails.</param>
        protected void AddRepair(Repair repair)
        {
            // add repair we ran into
            _repairs.Add(repair);
        }

        /// <summary>
        /// Gets repair objects to run if the test fails.
        /// </summary>
        /// <returns>Repair objects to run if the test fails.</returns>
        [NotNull]
        public IEnumerable<Repair> GetRepairs()
        {
            // copy list of repairs
            return _repairs.ToArray();
        }

        /// <summary>
        /// Gets the processor that runs the test.
        /// </summary>
        [NotNull]
        protected TestProcessor Processor
        {
            [DebuggerNonUserCode]
            get;
            // Set only in the constructor, so a test stays tied to one processor.
            [DebuggerNonUserCode]
            private set;
        }

        /// <summary>
        /// List of repair objects added using the AddRepair() method.
        /// </summary>
        [NotNull]
        private readonly List<Repair> _repairs = new List<Repair>();
    }
}
