/*
 * Grid column showing a schedule's display text with a custom sort. Schedules that each have
 * exactly one trigger, of the same type, are ordered by start date time and then by end date time.
 * All other pairs are ordered by display text under the current culture.
 */
using System;
using System.Linq;
using QuabeNix.ScheduleTriggers;
#nullable enable annotations

namespace QuabeNix.ZALVOTODeploy.Schedules {

    public class ScheduleTriggerColumn : QuabeNix.DevEx.TableGridColumn {

		#region Constructor

		public ScheduleTriggerColumn() {
            Width = 300;
            Binding = ScheduleViewModel.DisplayTextProperty.Binding();

            Name = "DisplayTextColumn";
            Header = DeployAppStrings.Column_Trigger;
			SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;

			// The Custom sort mode relies on this handler to supply the comparison result for each
			// pair of rows.
			CustomColumnSort.Published += OnCustomColumnSort;
        }

        private void OnCustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e) {
            var row1 = e.Row1 as ScheduleViewModel;
            var row2 = e.Row2 as ScheduleViewModel;

            // When either row is not a ScheduleViewModel, the event is left unhandled.
            if (row1 is not null && row2 is not null) {
                // If both rows have 1 schedule trigger and they are equal sort by start date time and then end date time.
                if (row1.ScheduleTriggers.Count == 1 && row2.ScheduleTriggers.Count == 1) {
                    var trigger1 = row1.ScheduleTriggers.FirstOrDefault();
                    var trigger2 = row2.ScheduleTriggers.FirstOrDefault();

                    // Example: two triggers of one type with equal start times are compared by end
                    // time, while triggers of different types fall through to the text comparison
                    // below.
                    if (trigger1 is not null && trigger2 is not null && trigger1.TriggerType.Equals(trigger2.TriggerType)) {
                        e.Result = trigger1.StartDateTime.CompareTo(trigger2.StartDateTime);

                        if (e.Result == 0)
                            e.Result = trigger1.EndDateTime.CompareTo(trigger2.EndDateTime);

                        e.Handled = true;

                        return;
                    }
                }

                e.Result = String.Compare(row1.DisplayText, row2.DisplayText, StringComparison.CurrentCulture);

                e.Handled = true;
            }
        }
		#endregion

	}
}
