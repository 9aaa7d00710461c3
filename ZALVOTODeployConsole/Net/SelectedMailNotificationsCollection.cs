/*
 * Gives a named type to the grid selection of DetailReportDefinitionViewModel items, adding no
 * members of its own.
 */
using QuabeNix.DevEx;
using QuabeNix.Reports;

#pragma warning disable CS1591

namespace QuabeNix.ZALVOTODeploy.Net
{
    public class SelectedMailNotificationsCollection : TableGridSelectedObjects<DetailReportDefinitionViewModel>
    { }
}
