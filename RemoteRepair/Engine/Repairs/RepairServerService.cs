namespace QuabeNix.RemoteRepair.Engine.Repairs
{
    /// <summary>
    /// Repair object - update start mode and start Server service.
    /// </summary>
    internal sealed class RepairServerService : RepairService
    {
        /// <summary>
        /// Gets the help topic path.
        /// </summary>
        protected internal override string GetHelpTopic()
        {
            // The help page for the Server service repair.
            return "Repair_Enable_Server_Service.htm";
        }

        /// <summary>
        /// Gets the name of the service to update start mode and start.
        /// </summary>
        /// <returns>Service name.</returns>
        protected override string GetServiceName()
        {
            // The same service name that TestServices and RepairEnableAdminShare look up.
            return "LanmanServer";
        }

        /// <summary>
        /// Gets the title representing the processor item.
        /// </summary>
        protected internal override string GetTitle()
        {
            // Execute also sets the start mode to automatic before starting the service.
            return "Enable Server Service";
        }
    }
}
