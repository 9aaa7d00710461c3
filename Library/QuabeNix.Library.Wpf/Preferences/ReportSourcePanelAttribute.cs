namespace QuabeNix.Reports
{
    using System;

    /// <summary>
    /// Names a report definition view-model whose settings this panel edits.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class ReportSourcePanelAttribute : Attribute
    {
        public ReportSourcePanelAttribute([NotNull] Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        [NotNull]
        public Type ViewModelType { get; }
    }
}
