namespace QuabeNix.Controls
{
    using System.Windows;

    /// <summary>
    /// The clipboard, with the data of a drop read the same way.
    /// </summary>
    public static class ClipboardEx
    {
        [NotNull]
        public static IDataObject GetDataObject()
        {
            return Clipboard.GetDataObject() ?? new DataObject();
        }

        public static bool HasFileDrop([NotNull] this IDataObject data)
        {
            return data.GetDataPresent(DataFormats.FileDrop);
        }

        [NotNull]
        public static string[] GetFileDrop([NotNull] this IDataObject data)
        {
            return data.GetData(DataFormats.FileDrop) as string[] ?? new string[0];
        }

        /// <summary>
        /// Whether the clipboard holds data of the format.
        /// </summary>
        public static bool HasData([NotNull] string format)
        {
            return Clipboard.ContainsData(format);
        }

        /// <summary>
        /// Whether the clipboard holds data of the format, of that type.
        /// </summary>
        public static bool HasData<T>([NotNull] string format)
        {
            return HasData(format) && GetData(format) is T;
        }

        public static void SetDataObject([NotNull] IDataObject data)
        {
            Clipboard.SetDataObject(data, true);
        }

        /// <summary>
        /// The clipboard's data of the format, or null.
        /// </summary>
        [CanBeNull]
        public static object GetData([NotNull] string format)
        {
            return Clipboard.GetData(format);
        }
    }
}
