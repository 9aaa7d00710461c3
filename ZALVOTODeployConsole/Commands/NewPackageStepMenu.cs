/*
 * Builds the new-step submenu from StepTypeInfo.All, ordered by group and then by sort order, with
 * separators between groups. GetMenuItems is shared with the context menu and sets the given
 * command target on each item. When this menu's CommandTarget changes later, the new value is
 * pushed to the items that already exist.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.Resources;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	internal sealed class NewPackageStepMenu : MenuBarMenu
	{
		public NewPackageStepMenu()
		{
			Text = DeployAppStrings.Menu_New_Step;
			Icon = ApplicationSVGs.PackageSteps;
			// Falls back to this menu as the target while CommandTarget is null.
			ItemsSource = GetMenuItems(CommandTarget ?? this);
		}
		protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
		{
			base.OnPropertyChanged(e);
			// Items keep the target they were created with, so a change has to be copied onto each
			// step item here.
			if (e.Property == CommandTargetProperty)
			{
				((IEnumerable)ItemsSource).OfType<NewPackageStepMenuItem>().ForEach(item => item.CommandTarget = CommandTarget);
			}
		}
		private static NewPackageStepMenuItem CreateMenuItem(StepTypeInfo item, IInputElement target)
		{
			NewPackageStepMenuItem retval = new NewPackageStepMenuItem(item);
			// A null target leaves the item's own CommandTarget untouched.
			if (target != null)
			{
				retval.CommandTarget = target;
			}
			return retval;
		}
		internal static List<object> GetMenuItems(IInputElement target)
		{
			List<object> retval = new List<object>();
			StepTypeInfo.All
				.OrderBy(item => item.Group)
				.ThenBy(item => item.SortOrder)
				.GroupBy(item => item.Group)
				.ForEach(item =>
				{
					List<object> items = new List<object>();
					foreach (StepTypeInfo info in item)
					{
						items.Add(CreateMenuItem(info, target));
					}
					// A separator goes in only when earlier items exist, so none leads the list;
					// groups A with two steps and B with one give A1, A2, separator, B1.
					if (items.Any() && retval.Any())
					{
						retval.Add(new System.Windows.Controls.Separator());
					}
					retval.AddRange(items);
				});
			return retval;
		}
	}
}
