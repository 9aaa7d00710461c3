namespace QuabeNix.Output
{
    using System;
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// A kind of file a list exports to, as the save dialog offers it.
    /// </summary>
    public sealed class DialogFileType
    {
        public DialogFileType([NotNull] string description, [NotNull] string extension)
        {
            Description = description;
            Extension = extension;
        }

        [NotNull]
        public string Description { get; }

        [NotNull]
        public string Extension { get; }

        public override string ToString() => "{0} (*.{1})|*.{1}".FormatWith(Description, Extension);

        /// <summary>
        /// A file type of the first of the extensions, given with or without their dot.
        /// </summary>
        public DialogFileType([NotNull] string description, [NotNull] string[] extensions)
            : this(description, extensions[0].TrimStart('.'))
        {
        }
    }

    public sealed class GetExportFileTypesEventArgs : EventArgs
    {
        [NotNull]
        public List<DialogFileType> FileTypes { get; } = new List<DialogFileType>();

        public bool Handled { get; set; }
    }

    public sealed class ExportFileEventArgs : EventArgs
    {
        public ExportFileEventArgs([NotNull] DialogFileType fileType, [NotNull] string fileName)
        {
            FileType = fileType;
            FileName = fileName;
        }

        [NotNull]
        public DialogFileType FileType { get; }

        [NotNull]
        public string FileName { get; }
    }

    /// <summary>
    /// What a control offers to the console's output: its title, and the files it exports to.
    /// </summary>
    public static class OutputManager
    {
        [NotNull]
        public static readonly DependencyProperty TitleProperty = DependencyProperty.RegisterAttached("Title", typeof(string), typeof(OutputManager));

        [NotNull]
        public static readonly DependencyProperty IsExportableProperty = DependencyProperty.RegisterAttached("IsExportable", typeof(bool), typeof(OutputManager));

        [NotNull]
        private static readonly DependencyProperty HandlersProperty = DependencyProperty.RegisterAttached("Handlers", typeof(Handlers), typeof(OutputManager));

        public static void SetTitle([NotNull] DependencyObject element, [CanBeNull] string value) => element.SetValue(TitleProperty, value);

        [CanBeNull]
        public static string GetTitle([NotNull] DependencyObject element) => (string)element.GetValue(TitleProperty);

        public static void SetIsExportable([NotNull] DependencyObject element, bool value) => element.SetValue(IsExportableProperty, value);

        public static void AddGetExportFileTypesHandler([NotNull] DependencyObject element, [NotNull] EventHandler<GetExportFileTypesEventArgs> handler) => GetHandlers(element).FileTypes += handler;

        public static void AddExportFileHandler([NotNull] DependencyObject element, [NotNull] EventHandler<ExportFileEventArgs> handler) => GetHandlers(element).Export += handler;

        /// <summary>
        /// The kinds of file the control exports to.
        /// </summary>
        [NotNull]
        public static List<DialogFileType> GetExportFileTypes([NotNull] DependencyObject element)
        {
            var args = new GetExportFileTypesEventArgs();
            GetHandlers(element).FileTypes?.Invoke(element, args);
            return args.FileTypes;
        }

        public static void ExportFile([NotNull] DependencyObject element, [NotNull] DialogFileType fileType, [NotNull] string fileName)
        {
            GetHandlers(element).Export?.Invoke(element, new ExportFileEventArgs(fileType, fileName));
        }

        [NotNull]
        private static Handlers GetHandlers([NotNull] DependencyObject element)
        {
            if (!(element.GetValue(HandlersProperty) is Handlers handlers))
            {
                handlers = new Handlers();
                element.SetValue(HandlersProperty, handlers);
            }

            return handlers;
        }

        private sealed class Handlers
        {
            public EventHandler<GetExportFileTypesEventArgs> FileTypes;

            public EventHandler<ExportFileEventArgs> Export;
        }
    }
}
