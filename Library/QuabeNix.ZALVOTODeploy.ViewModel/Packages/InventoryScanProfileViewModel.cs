namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A scan profile of ZALVOTO Inventory, with which a deployment's targets are scanned after it.
    /// </summary>
    public sealed class InventoryScanProfileViewModel
    {
        [NotNull]
        private static readonly List<InventoryScanProfileViewModel> _all = new List<InventoryScanProfileViewModel>();

        public InventoryScanProfileViewModel(int id, [NotNull] string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        [NotNull]
        public string Name { get; }

        /// <summary>
        /// The scan profiles of the ZALVOTO Inventory installation; the console reads none from it, so the list is empty.
        /// </summary>
        [NotNull]
        public static IReadOnlyList<InventoryScanProfileViewModel> OpenAll()
        {
            return _all;
        }

        /// <summary>
        /// The scan profile, if Inventory has it; one object per profile, so the same profile is the same object.
        /// </summary>
        [CanBeNull]
        public static InventoryScanProfileViewModel Get(int? id)
        {
            return id == null ? null : OpenAll().FirstOrDefault(item => item.Id == id);
        }

        public override string ToString() => Name;
    }
}
