/*
 * Chooses a tree row's template by its node. Section nodes get the "SectionRow" resource, other
 * nodes get "NormalRow", and rows without a node fall back to the base selector. Each resource is
 * looked up from the container the first time it is needed and then cached in a field, so later
 * rows skip the lookup.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Packages
{
	internal class PackageEditorTreeRowTemplateSelector : DataTemplateSelector
	{
		private DataTemplate _normalRow;

		private DataTemplate _sectionRow;

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			RowData rowContent = item as RowData;
			FrameworkElement containerElement = container as FrameworkElement;
			if (rowContent != null && containerElement != null)
			{
				PackageEditorTreeNodeBase node = rowContent.Row as PackageEditorTreeNodeBase;
				if (node != null)
				{
					if (node.IsSection)
					{
						return this._sectionRow ?? (this._sectionRow = (DataTemplate) containerElement.TryFindResource("SectionRow"));
					}
					return this._normalRow ?? (this._normalRow = (DataTemplate) containerElement.TryFindResource("NormalRow"));
				}
			}
			return base.SelectTemplate(item, container);
		}
	}
}
