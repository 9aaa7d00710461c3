/*
 * Gives the Status column a checked-list filter whose items come from the DeploymentStatus values,
 * built once in the static constructor and shared by every column instance. ShowFilterPopup swaps
 * that shared list into the popup editor and marks the event handled.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Deployments;

/// <summary>
///     Status column with a checked list filter populated from the known
///     deployment status values.
/// </summary>
internal class DeploymentStatusColumn : QuabeNix.DevEx.TableGridColumn
{
    private static readonly List<CustomComboBoxItem> _statuses;

    static DeploymentStatusColumn()
    {
        _statuses = new List<CustomComboBoxItem>();
        // Items are sorted by their display text, case-insensitively in the current culture, not
        // by enum value; each keeps the enum value as its edit value.
        _statuses.AddRange(System.Enum.GetValues(typeof(DeploymentStatus))
                                .OfType<DeploymentStatus>()
                                .Select(item => new KeyValuePair<DeploymentStatus, string>(item, item.GetDisplay()))
                                .OrderBy(item => item.Value, System.StringComparer.CurrentCultureIgnoreCase)
                                .Select(item => new CustomComboBoxItem {DisplayValue = item.Value, EditValue = item.Key}));
    }

    public DeploymentStatusColumn()
    {
        AllowSorting = DevExpress.Utils.DefaultBoolean.True;
        FilterPopupMode = FilterPopupMode.CheckedList;
    }

    protected override void ShowFilterPopup(FilterPopupEventArgs e)
    {
        e.ComboBoxEdit.ItemsSource = _statuses;
        e.Handled = true;
    }
}
