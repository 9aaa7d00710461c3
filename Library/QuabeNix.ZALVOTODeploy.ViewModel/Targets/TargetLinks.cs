namespace QuabeNix.ZALVOTODeploy
{
    using System.Collections.Generic;
    using System.Linq;
    using QuabeNix.Spiceworks;
    using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

    /// <summary>
    /// The computers that the links of targets stand for, read from where each group is kept when the targets are saved.
    /// </summary>
    public static class TargetLinks
    {
        /// <summary>
        /// The names of the group's computers as its source has them now. Without a domain, or with ZALVOTO Inventory not
        /// installed, the source's exception is thrown.
        /// </summary>
        [NotNull]
        public static List<string> GetComputerNames([NotNull] TargetLink link)
        {
            switch (link.Kind)
            {
                case TargetLinkKind.ActiveDirectory:
                    return ActiveDirectoryTargets.GetComputerNames(link.Id);
                case TargetLinkKind.ZALVOTOInventory:
                    return ZALVOTOInventoryDatabase.Current.GetComputers(int.Parse(link.Id)).Select(item => item.Name).ToList();
                case TargetLinkKind.Spiceworks:
                    var group = new SpiceworksGroup(new SpiceworksCollectionId(int.Parse(link.Id)), link.Name);
                    var settings = SpiceworksSettings.Current;
                    return (settings.ManualOverride ? settings.Server.GetGroupComputers(group) : new SpiceworksCache().GetComputers(group.Id)).Select(item => item.Name).ToList();
                default:
                    return TargetList.OpenAll().FirstOrDefault(list => list.TargetListId?.ToString() == link.Id)?.Computers ?? new List<string>();
            }
        }

        /// <summary>
        /// The targets with each link replaced by its computers that the target filters let through, starting at the
        /// link's step; each computer once.
        /// </summary>
        [NotNull]
        public static List<TargetComputer> Resolve([NotNull] IEnumerable<TargetComputer> targets)
        {
            var computers = new List<TargetComputer>();
            foreach (var target in targets)
            {
                var link = target as TargetPackageComputer;
                var items = link?.Link == null
                    ? new[] { target }
                    : FilterSettings.Apply(GetComputerNames(link.Link)).Select(name => (TargetComputer)new TargetPackageComputer(name) { PackageId = link.PackageId, StartStep = link.StartStep, StartStepNumber = link.StartStepNumber });
                foreach (var item in items.Where(item => !computers.Contains(item)))
                {
                    computers.Add(item);
                }
            }

            return computers;
        }
    }
}
