namespace QuabeNix.Protocol
{
    /// <summary>
    /// How this console reaches the product's data.
    /// </summary>
    public sealed class ProductProtocolSetupViewModel
    {
        [NotNull]
        public static ProductProtocolSetupViewModel Current { get; } = new ProductProtocolSetupViewModel();

        /// <summary>
        /// Whether the console is the client of a central server. It is not: it opens the database that the
        /// service and the command line share itself (see ProtocolClient).
        /// </summary>
        public bool IsClientMode => false;
    }
}
