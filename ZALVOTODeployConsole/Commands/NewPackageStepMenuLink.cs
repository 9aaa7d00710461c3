/*
 * Bar link that presents the NewPackageStepMenu bar item as a DevExpress submenu.
 */
using DevExpress.Xpf.Bars;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal sealed class NewPackageStepMenuLink : BarSubItemLink
    {
        static NewPackageStepMenuLink()
        {
            // Registering in the static constructor makes DevExpress build a BarSubItemLinkControl
            // for every link of this type.
            BarItemLinkControlCreator.Default.RegisterObject(typeof(NewPackageStepMenuLink), typeof(BarSubItemLinkControl), item => new BarSubItemLinkControl());
        }

        public NewPackageStepMenuLink()
        {
            // The link resolves its bar item by this name, here the NewPackageStepMenu type's
            // name.
            BarItemName = typeof(NewPackageStepMenu).Name;
        }
    }
}
