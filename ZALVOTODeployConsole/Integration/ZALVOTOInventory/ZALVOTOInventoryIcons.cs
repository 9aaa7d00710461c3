/*
 * Puts the inventory icons into the application resources once: a fixed set of packaged images,
 * then one image per stock icon from the inventory database, each stored under
 * "Icon-ZALVOTOInventory-" plus its name.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory
{
    static class ZALVOTOInventoryIcons
    {
        static bool _initialized;
        static void AddIcon(string name, [NotNull] string uri)
        {
            AddIcon(name, new BitmapImage(typeof(ZALVOTOInventoryIcons).Assembly.GetResourceUri(uri)));
        }
        /// <summary>
        /// Freezing makes the image read-only and shareable across threads; the indexer replaces
        /// any existing entry, so a duplicate name keeps the last icon added.
        /// </summary>
        static void AddIcon(string name, [NotNull] Freezable icon)
        {
            if (icon.CanFreeze)
                icon.Freeze();

            App.Current.Resources["Icon-ZALVOTOInventory-" + name] = icon;
        }

        public static void Initialize()
        {
            if (!_initialized)
            {
                // Set before any icon is added, so a failure part-way through is not retried by
                // later calls.
                _initialized = true;

                AddIcon("ADCollection", "/Images/32/ZALVOTOInventoryADCollection.png");
                AddIcon("ADCollectionRoot", "/Images/32/ZALVOTOInventoryADCollectionRoot.png");
                AddIcon("AllComputersCollection", "/Images/32/ZALVOTOInventoryComputer.png");
                AddIcon("DynamicCollectionFolder", "/Images/32/ZALVOTOInventoryDynamicCollectionFolder.png");
                AddIcon("DynamicCollection", "/Images/32/ZALVOTOInventoryDynamicCollection.png");
                AddIcon("StaticCollectionFolder", "/Images/32/ZALVOTOInventoryStaticCollectionFolder.png");
                AddIcon("StaticCollection", "/Images/32/ZALVOTOInventoryStaticCollection.png");

                // Added after the fixed set, so a stock icon named "StaticCollection" would
                // replace the packaged image.
                foreach (var icon in ZALVOTOInventoryDatabase.Current.GetAllStockIcons())
                {
                    AddIcon(icon.Name, new BitmapImage(icon.IconUri));
                }
            }
        }
    }
}
