/*
 * Shows inclusion and exclusion filter lists loaded from FilterSettings and writes both back
 * whenever either list changes, reporting any failure to save as a warning.
 */
using System;
using System.Linq;
using QuabeNix.Controls;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
	internal sealed partial class TargetPreferencesControl
	{
		public TargetPreferencesControl()
		{
			this.InitializeComponent();
			Inclusions.Filters=FilterSettings.Inclusions.ToArray();
			Exclusions.Filters=FilterSettings.Exclusions.ToArray();
		}

		[UsedImplicitly]
		public string Title
		=>"Target Filters";

		private void Exclusions_FiltersChanged(object sender, EventArgs e)
		=>Save();

		private void Inclusions_FiltersChanged(object sender, EventArgs e)
		=>Save();

		/// <summary>
		/// Both lists are written even when only one changed; an exception is shown as a warning
		/// instead of propagating.
		/// </summary>
		private void Save()
		{
			try
			{
				FilterSettings.Exclusions=Exclusions.Filters;
				FilterSettings.Inclusions=Inclusions.Filters;
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}
	}
}
