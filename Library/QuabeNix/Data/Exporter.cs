namespace QuabeNix.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// Something that goes out of the program as one named map, such as a definition the user exports.
    /// </summary>
    public interface ITransferable
    {
        [NotNull]
        TransferMap ToTransfer();
    }

    /// <summary>
    /// Writes items for another installation to import: one XML document, each item an element under the root.
    /// </summary>
    public static class Exporter
    {
        [NotNull]
        public static XDocument Export([NotNull] AppInfo app, [NotNull] IEnumerable<ITransferable> items)
        {
            return new XDocument(new XElement(
                "Export",
                new XAttribute("Product", app.ProductName),
                new XAttribute("Version", app.Version),
                items.Select(item => item.ToTransfer().ToXml())));
        }
    }
}
