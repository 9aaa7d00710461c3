namespace QuabeNix.Protocol
{
    using QuabeNix.Data;

    /// <summary>
    /// The console's connection to the product's data, the database that the service and the command line share.
    /// </summary>
    public static class ProtocolClient
    {
        /// <summary>
        /// Whether the connection is open; until it is, controls show no data, as in the designer.
        /// </summary>
        public static bool IsInitialized => DatabaseManager.Current != null;
    }
}
