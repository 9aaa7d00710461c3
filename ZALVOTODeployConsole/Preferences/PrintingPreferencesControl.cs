/*
 * Preferences panel control tagged with PreferencesPanel for DeployPrintingSettingsViewModel, with
 * a helper that turns a Transfer into a stored detail report definition by importing it, giving it
 * a copy name, saving it and then finding it by Id in AllDetailReports.
 */
using System.Linq;
using QuabeNix.Controls;
using QuabeNix.Data;
using QuabeNix.Library;
using QuabeNix.Preferences;
using QuabeNix.Reports;
using DevExpress.XtraReports.UI;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
   [PreferencesPanel(typeof(DeployPrintingSettingsViewModel))]
   internal sealed partial class PrintingPreferencesControl : AAUserControl
   {
      [LocalizationRequired(false)]
      private const string ClipboardItemsName = "QuabeNix.ZALVOTODeploy.DetailReportDefinitionsXml";

      public PrintingPreferencesControl()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Yields the default value when no entry in AllDetailReports has the new Id.
      /// </summary>
      private DetailReportDefinitionViewModel Import(Transfer input)
      {
         var newItem = DetailReportDefinition.Import(input);

         // Make sure we have a good name before adding it to the database.
         newItem.Name = DetailReportDefinitionViewModelManagerBase.GetCopyName(newItem);
         // Saving comes after the rename so the stored record carries the copy name, and before
         // the lookup that finds the item by Id.
         newItem.Save();

         // get item from the collection after creation
         return DetailReportDefinitionViewModelManagerBase.AllDetailReports.FirstOrDefault(item => item.Id == newItem.Id);
      }
   }
}
