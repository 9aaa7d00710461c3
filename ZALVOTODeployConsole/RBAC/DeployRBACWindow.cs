/*
 * Opens the RBAC window for the deploy console with a new DeployRBACViewModel. The console's own
 * resource dictionary is merged into the window's resources, so the styles in that XAML file apply
 * inside it.
 */
using QuabeNix.RBAC;
using System.Windows;

namespace QuabeNix.ZALVOTODeploy.RBAC
{
    public class DeployRBACWindow
    {
        public static void Open()
        {
            Controls.WindowExtensions.OpenSingleInstance(() => new RBACWindow(new DeployRBACViewModel()) 
            {
                Resources = 
                {
                    MergedDictionaries =
                    {
                        new ResourceDictionary
                        {
                            // The dictionary is found by assembly name and a path inside that
                            // assembly, so the XAML file must be kept at
                            // RBAC/DeployRBACWindowResourceDictionary.xaml.
                            Source = ReflectionExtensions.GetResourceUri("ZALVOTODeployConsole", "RBAC/DeployRBACWindowResourceDictionary.xaml")
                        }
                    }
                }
            });
        }
    }
}
