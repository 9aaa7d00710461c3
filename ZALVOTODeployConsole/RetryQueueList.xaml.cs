using System.Collections.Generic;
using System.Windows;
using QuabeNix.DevEx;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The package's computers that wait in the retry queue, with their next try and the tries they have left.
    /// </summary>
    internal sealed partial class RetryQueueList
    {
        public RetryQueueList()
        {
            InitializeComponent();
        }

        [NotNull]
        public TableGridView List => ListView;

        protected override IEnumerable<DependencyObject> PrintableChildren => new DependencyObject[] { ListView };
    }
}
