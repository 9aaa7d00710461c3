namespace QuabeNix.RemoteRepair.Engine.Repairs
{
    /// <summary>
    /// Repair object - update start mode and start Remote Procedure Call (RPC) service.
    /// </summary>
    internal sealed class RepairRpcService : RepairService
    {
        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // The help page shown for the RPC service repair.
            return "Repair_Firewall_Remote.htm";
        }

        /// <summary>
        /// Gets the name of the service to update start mode and start.
        /// </summary>
        /// <returns>Service name.</returns>
        protected override string GetServiceName()
        {
            // RepairService matches this case-insensitively against ServiceName.
            return "RpcSs";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            // Execute also sets the start mode to automatic before starting the service.
            return "Enable RPC Service";
        }
    }
}
