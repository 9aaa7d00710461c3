/*
 * Defines a sortable grid column whose filter popup is built from the grid's current rows. It
 * lists an "All" entry first, then each distinct PackageDetails of the ScheduleComputerViewModel
 * rows, ordered by Path, case-insensitive in the current culture. Picking a package filters the
 * column field to equal that package object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Grid;
using QuabeNix.DevEx;
namespace QuabeNix.ZALVOTODeploy.Schedules {
    internal class ScheduleComputerPackageColumn : TableGridColumn {
        public ScheduleComputerPackageColumn() {
            AllowSorting = DevExpress.Utils.DefaultBoolean.True;
        }
        protected override void ShowFilterPopup(FilterPopupEventArgs e) {
            var items = new List<FilterItem>
                        {
                            new FilterItem(this, null)
                        };
            // OfType skips rows of any other type. Distinct relies on PackageDetailsViewModel's
            // own equality.
            items.AddRange((from item in ((IEnumerable)View.Grid.ItemsSource).OfType<ScheduleComputerViewModel>()
                            select item.PackageDetails).Distinct().OrderBy(item => item.Path,
                            StringComparer.CurrentCultureIgnoreCase).Select(
                            item => new FilterItem(this, item)));
            e.ComboBoxEdit.ItemsSource = items;
            e.Handled = true;
        }
        private sealed class FilterItem : CustomComboBoxItem {
            public FilterItem(TableGridColumn column, PackageDetailsViewModel package) {
                // A null package produces the "All" entry, whose edit value is a blank item rather
                // than a filter operator.
                if (package == null) {
                    DisplayValue = SharedStrings.Filter_Value_All;
                    EditValue = new CustomComboBoxItem();
                    return;
                }
                DisplayValue = package.Path;
                EditValue = new BinaryOperator(column.FieldName, package);
            }
        }
    }
}
