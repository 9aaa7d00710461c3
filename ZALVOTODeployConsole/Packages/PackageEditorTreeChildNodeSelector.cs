/*
 * Supplies tree child rows by casting each item to PackageEditorTreeNodeBase and returning its
 * Children.
 */
using System.Collections;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Packages
{
	public class PackageEditorTreeChildNodeSelector : IChildNodesSelector
	{
		public IEnumerable SelectChildren(object item)
		{
			return ((PackageEditorTreeNodeBase) item).Children;
		}
	}
}
