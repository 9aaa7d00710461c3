namespace QuabeNix.Controls
{
    using System;
    using System.Windows;

    /// <summary>
    /// Asks the handler to put the selected items into the data object that is copied.
    /// </summary>
    public sealed class CopyToDataObjectArgs : EventArgs
    {
        public CopyToDataObjectArgs([NotNull] DataObject dataObject)
        {
            DataObject = dataObject;
        }

        [NotNull]
        public DataObject DataObject { get; }
    }
}
