namespace QuabeNix
{
    using System.Windows.Data;

    public static class NotifyPropertyExtensions
    {
        /// <summary>
        /// A binding of the property of the data context.
        /// </summary>
        [NotNull]
        public static Binding Binding([NotNull] this NotifyProperty property) => new Binding(property.Name);
    }
}
