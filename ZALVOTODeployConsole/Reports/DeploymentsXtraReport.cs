/*
 * Prints a DevExpress report with one section per deployment, showing a summary table, and beneath
 * it a nested band that lists that deployment's computers. The constructor builds the layout,
 * records the designer column weights in _originalWeights and binds one DeploymentsReportDataSet
 * to both the report and the nested band. It then applies a default layout: every computer column
 * shown, sorted by name. UseDefinition later replaces that layout with the settings of a
 * deployment detail definition. HideFields reads the recorded weights so the deploy user cell can
 * take over the width of hidden columns. TimeSpanOnBeforePrint rewrites elapsed and run time text
 * as each value prints.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Deployments;
using QuabeNix.Reports.DevEx;
using QuabeNix.Units;

using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using DevExpress.Drawing;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    public sealed class DeploymentsXtraReport : AAXtraReportBase
    {
        #region Public Constructors
        /// <summary>
        /// InitializeComponent must run first so the cells exist before their weights are read, and
        /// the weights must be recorded before HideFields first changes
        /// deployUserFieldDetail.Weight.
        /// </summary>
        public DeploymentsXtraReport(IEnumerable<DeploymentViewModel> deployments)
        {
            InitializeComponent();

            // HideFields always sums from these recorded values, not from the current weights, so
            // calling it again does not keep widening the deploy user cell.
            _originalWeights[deployUserFieldDetail] = deployUserFieldDetail.Weight;
            _originalWeights[startedFieldDetail] = startedFieldDetail.Weight;
            _originalWeights[finishedFieldDetail] = finishedFieldDetail.Weight;
            _originalWeights[runTimeFieldDetail] = runTimeFieldDetail.Weight;

            // The nested band gets the same data set, so its DataMember
            // "Deployments.DeploymentComputers" resolves against it rather than against the ds
            // component set up in InitializeComponent.
            DataSource = new DeploymentsReportDataSet(deployments);
            deploymentComputersReport.DataSource = DataSource;

            // Both cells are bound to TimeSpan calculated fields, Elapsed ([Finished] - [Started])
            // and RunTime ([Ended] - [Started]), and are reformatted just before printing.
            summaryElapsedField.BeforePrint += TimeSpanOnBeforePrint;
            runTimeFieldDetail.BeforePrint += TimeSpanOnBeforePrint;

            // The default shows every optional computer column, so the second and third rows of
            // the header and detail tables are both visible.
            HideFields(DeploymentDetailReportComputerColumns.Started |
                       DeploymentDetailReportComputerColumns.Finished |
                       DeploymentDetailReportComputerColumns.RunTime |
                       DeploymentDetailReportComputerColumns.Error |
                       DeploymentDetailReportComputerColumns.DeployUser);

            SortFields(DeploymentDetailReportComputerSort.Name, true);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Unhooks the print handlers and clears the weight map before disposing the components
        /// container and resetting the data set, then detaches DataSource before the base class
        /// disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                summaryElapsedField.BeforePrint -= TimeSpanOnBeforePrint;
                runTimeFieldDetail.BeforePrint -= TimeSpanOnBeforePrint;

                _originalWeights.Clear();

                components?.Dispose();

                (DataSource as ReportDataSet)?.Reset();

                DataSource = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The display text of the filter is used twice: as the StartsWith prefix on StatusText and
        /// as the value of the hidden statusParameter. All clears the filter, and None hides the
        /// computer list completely.
        /// </summary>
        private void Filter(DeploymentDetailReportComputerFilter filter)
        {
            var status = filter.GetDisplay();

            deploymentComputersReport.FilterString = string.Empty;
            if (filter != DeploymentDetailReportComputerFilter.All)
            {
                deploymentComputersReport.FilterString = "StartsWith([StatusText], '" + status + "')";
            }

            deploymentComputersReport.Visible = filter != DeploymentDetailReportComputerFilter.None;
            // With the computer list hidden, GroupFooter2 never prints its page break, so the
            // Detail band takes over and starts every deployment after the first on a new page.
            Detail.PageBreak = deploymentComputersReport.Visible ? PageBreak.None : PageBreak.BeforeBandExceptFirstEntry;

            statusParameter.Value = status;
        }

        /// <summary>
        /// Lays out the optional rows of the computer table. Row two holds Started, Finished, Run
        /// Time and Deploy User, and row three holds Error. Row two is hidden when columns is None
        /// or exactly Error.
        /// </summary>
        private void HideFields(DeploymentDetailReportComputerColumns columns)
        {
            detail2Row.Visible = header2Row.Visible = columns != DeploymentDetailReportComputerColumns.None
                                                      && columns != DeploymentDetailReportComputerColumns.Error;
            var headerRow = header3Row;
            var detailRow = detail3Row;

            headerRow.Visible = detailRow.Visible = errorFieldHeader.Visible = errorFieldDetail.Visible = columns.HasFlag(DeploymentDetailReportComputerColumns.Error);

            if (!detail2Row.Visible)
            {
                return;
            }

            // The controller sorts each header/detail cell pair into VisibleCells or HiddenCells.
            // Its pairs are keyed by the header cell, with the detail cell as the value.
            var controller = new XRTableCellVisibilityController();
            controller.Control(columns.HasFlag(DeploymentDetailReportComputerColumns.Started), startedFieldHeader, startedFieldDetail);
            controller.Control(columns.HasFlag(DeploymentDetailReportComputerColumns.Finished), finishedFieldHeader, finishedFieldDetail);
            controller.Control(columns.HasFlag(DeploymentDetailReportComputerColumns.RunTime), runTimeFieldHeader, runTimeFieldDetail);
            deployUserFieldHeader.Visible = deployUserFieldDetail.Visible = columns.HasFlag(DeploymentDetailReportComputerColumns.DeployUser);

            if (deployUserFieldDetail.Visible)
            {
                // The deploy user cell takes its own original weight plus that of every hidden
                // detail cell. For example, with Started hidden this gives 1.2312 + 0.6936 =
                // 1.9248. The header cell gets the same weight so the two columns stay aligned.
                double weight = _originalWeights[deployUserFieldDetail];
                controller.HiddenCells.ForEach(pair => weight += _originalWeights[pair.Value]);
                deployUserFieldHeader.Weight = deployUserFieldDetail.Weight = weight;
            }

            // The rows are emptied and refilled, not just hidden cell by cell, so hidden cells
            // leave the row and the visible cells keep their order with Deploy User last.
            header2Row.Cells?.Clear();
            detail2Row.Cells?.Clear();

            header2Row.Cells?.AddRange(controller.VisibleCells.Select(item => item.Key).ToArray());
            detail2Row.Cells?.AddRange(controller.VisibleCells.Select(item => item.Value).ToArray());

            if (deployUserFieldDetail.Visible)
            {
                header2Row.Cells?.Add(deployUserFieldHeader);
                detail2Row.Cells?.Add(deployUserFieldDetail);
            }
        }

        /// <summary>
        /// Places the enabled summary label/field pairs into the two sides of the three-row
        /// packageDetailsTable. The left side holds User, Schedule and Success Rate, and the right
        /// side holds Started, Finished and Elapsed.
        /// </summary>
        private void HideSummaryFields(DeploymentDetailReportSummaryOptions options)
        {
            var leftController = new XRTableCellVisibilityController();
            var rightController = new XRTableCellVisibilityController();

            leftController.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.User), summaryUserLabel, summaryUserField);
            leftController.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Schedule), summaryScheduleLabel, summaryScheduleField);
            leftController.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.SuccessRate), summarySuccessRateLabel, summarySuccessRateField);

            rightController.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Started), summaryStartedLabel, summaryStartedField);
            rightController.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Finished), summaryFinishedLabel, summaryFinishedField);
            rightController.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Elapsed), summaryElapsedLabel, summaryElapsedField);

            // If no left pair is enabled, the sides are swapped so the enabled pairs print in the
            // left columns.
            if (!leftController.VisibleCells.Any())
            {
                var swap = leftController;
                leftController = rightController;
                rightController = swap;
            }

            // Lets move one cell from the left controller to the right controller if the right controller has no cells and the left controller has more
            if (!rightController.VisibleCells.Any() && leftController.VisibleCells.Count > 1)
            {
                // For example, with only User and Schedule enabled, Schedule moves right, so row 0
                // prints User | Schedule and rows 1 and 2 are hidden. The hidden lists are shifted
                // in the opposite direction.
                rightController.VisibleCells.Add(leftController.VisibleCells.Last());
                leftController.VisibleCells.Remove(leftController.VisibleCells.Last());
                leftController.HiddenCells.Add(rightController.HiddenCells.Last());
                rightController.HiddenCells.Remove(rightController.HiddenCells.Last());
            }

            var table = packageDetailsTable;
            if (table?.Rows != null)
            {
                for (var i = 0; i < table.Rows.Count; i++)
                {
                    // Each row is cleared first so cells placed by an earlier call do not remain.
                    // Row i gets whatever both controllers yield for index i, and a row with
                    // nothing to show is hidden.
                    table.Rows[i].Controls.Clear();

                    if (leftController.VisibleCells.Count > i || rightController.VisibleCells.Count > i)
                    {
                        table.Rows[i].Visible = true;
                        table.Rows[i].Controls.AddRange(leftController.GetCells(i).Union(rightController.GetCells(i)).ToArray());
                    }
                    else
                    {
                        table.Rows[i].Visible = false;
                    }
                }
            }
        }

        /// <summary>
        /// Stretches every full-width table, line and label to the new printable width, fits the
        /// page number label to its cell, and reapplies the header and footer text alignment.
        /// </summary>
        protected override void OnMarginOrSizeChanged(Size<DeciInch> size)
        {
            detailHeaderTable.SetWidthSafely(size.Width);
            pageHeadersTable.SetWidthSafely(size.Width);
            packageDetailsTable.SetWidthSafely(size.Width);
            pageFooterTable.SetWidthSafely(size.Width);
            detailTable.SetWidthSafely(size.Width);

            pageHeaderLine1.SetWidthSafely(size.Width);
            pageHeaderLine2.SetWidthSafely(size.Width);

            footerLine.SetWidthSafely(size.Width);

            pageHeaderTextLabel.SetWidthSafely(size.Width);
            pageFooterTextLabel.SetWidthSafely(size.Width);

            pageFooterPageNumberLabel.SetWidthSafely(pageFooterPageNumberCell);

            pageHeaderTextLabel.SetTextAlignmentSafely(HeaderTextAlignment);
            pageFooterTextLabel.SetTextAlignmentSafely(FooterTextAlignment);
        }

        /// <summary>
        /// Any earlier sort is replaced, and the short display text of the sort value is used as
        /// the field name, so it must match a column of DeploymentComputers.
        /// </summary>
        private void SortFields(DeploymentDetailReportComputerSort field, bool ascending)
        {
            computersDetail.SortFields.Clear();

            computersDetail.SortFields.Add(new GroupField(field.GetDisplayShort(), ascending ? XRColumnSortOrder.Ascending : XRColumnSortOrder.Descending));
        }

        /// <summary>
        /// Text that is not a parsable TimeSpan, such as the empty text of a null value, is left
        /// unchanged.
        /// </summary>
        private void TimeSpanOnBeforePrint(object sender, CancelEventArgs e)
        {
            if (!(sender is XRFieldEmbeddableControl control))
            {
                return;
            }

            if (!TimeSpan.TryParse(control.Text, out var timeSpan))
            {
                return;
            }

            control.Text = timeSpan.ToStringElapsed();
        }

        /// <summary>
        /// Definitions that are not deployment detail definitions keep the constructor defaults.
        /// Otherwise summary visibility, columns, sort and filter are applied in that order.
        /// </summary>
        public override void UseDefinition(IPrintSourceDefinition definition)
        {
            base.UseDefinition(definition);

            if (!(definition is DeploymentDetailReportDefinitionViewModelBase settings))
            {
                return;
            }

            HideSummaryFields(settings.SummaryOptions);
            HideFields(settings.ComputerColumns);
            SortFields(settings.ComputerSort, settings.ComputerSortAscending);
            Filter(settings.ComputerFilter);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the report layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.packageDetailsTable = new DevExpress.XtraReports.UI.XRTable();
            this.summaryRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.summaryUserLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryUserField = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryStartedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryStartedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.summaryScheduleLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryScheduleField = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryFinishedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryFinishedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            this.summarySuccessRateLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.summarySuccessRateField = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryElapsedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.summaryElapsedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageHeaderLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.pageHeadersTable = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow6 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell14 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow7 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell18 = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageHeaderDateTimeCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageHeaderLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.statusParameter = new DevExpress.XtraReports.Parameters.Parameter();
            this.detailHeaderTable = new DevExpress.XtraReports.UI.XRTable();
            this.header1Row = new DevExpress.XtraReports.UI.XRTableRow();
            this.nameFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.statusFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.stepsFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.header2Row = new DevExpress.XtraReports.UI.XRTableRow();
            this.startedFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.finishedFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.runTimeFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.deployUserFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.header3Row = new DevExpress.XtraReports.UI.XRTableRow();
            this.errorFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.pageHeaderTextLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.footerLine = new DevExpress.XtraReports.UI.XRLine();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.pageFooterTable = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.pageFooterUserNameCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageFooterUserNameLabel = new DevExpress.XtraReports.UI.XRPageInfo();
            this.pageFooterPageNumberCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageFooterPageNumberLabel = new DevExpress.XtraReports.UI.XRPageInfo();
            this.pageFooterTextLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.deployUserFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.stepsFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.statusFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.nameFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.detail1Row = new DevExpress.XtraReports.UI.XRTableRow();
            this.detailTable = new DevExpress.XtraReports.UI.XRTable();
            this.detail2Row = new DevExpress.XtraReports.UI.XRTableRow();
            this.startedFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.finishedFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.runTimeFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.detail3Row = new DevExpress.XtraReports.UI.XRTableRow();
            this.errorFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentComputersReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.computersDetail = new DevExpress.XtraReports.UI.DetailBand();
            this.GroupFooter2 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.ds = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.Elapsed = new DevExpress.XtraReports.UI.CalculatedField();
            this.RunTime = new DevExpress.XtraReports.UI.CalculatedField();
            this.formattingRule1 = new DevExpress.XtraReports.UI.FormattingRule();
            ((System.ComponentModel.ISupportInitialize)(this.packageDetailsTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageHeadersTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailHeaderTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageFooterTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.packageDetailsTable,
            this.pageHeaderLine2});
            this.Detail.Dpi = 100F;
            this.Detail.HeightF = 70.00001F;
            this.Detail.KeepTogether = true;
            this.Detail.KeepTogetherWithDetailReports = true;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // packageDetailsTable
            // 
            this.packageDetailsTable.Dpi = 100F;
            this.packageDetailsTable.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.packageDetailsTable.Name = "packageDetailsTable";
            this.packageDetailsTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.summaryRow1,
            this.summaryRow2,
            this.summaryRow3});
            this.packageDetailsTable.SizeF = new System.Drawing.SizeF(690.0004F, 60F);
            // 
            // summaryRow1
            // 
            this.summaryRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.summaryUserLabel,
            this.summaryUserField,
            this.summaryStartedLabel,
            this.summaryStartedField});
            this.summaryRow1.Dpi = 100F;
            this.summaryRow1.Name = "summaryRow1";
            this.summaryRow1.Weight = 0.8D;
            // 
            // summaryUserLabel
            // 
            this.summaryUserLabel.Dpi = 100F;
            this.summaryUserLabel.Name = "summaryUserLabel";
            this.summaryUserLabel.StyleName = "boldFieldStyle";
            this.summaryUserLabel.Text = "User";
            this.summaryUserLabel.Weight = 0.5780345291310933D;
            this.summaryUserLabel.WordWrap = false;
            // 
            // summaryUserField
            // 
            this.summaryUserField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.UserName")});
            this.summaryUserField.Dpi = 100F;
            this.summaryUserField.Name = "summaryUserField";
            this.summaryUserField.NullValueText = "(none)";
            this.summaryUserField.StyleName = "oddRowStyle";
            this.summaryUserField.Text = "summaryUserField";
            this.summaryUserField.Weight = 1.4219654708689067D;
            // 
            // summaryStartedLabel
            // 
            this.summaryStartedLabel.Dpi = 100F;
            this.summaryStartedLabel.Name = "summaryStartedLabel";
            this.summaryStartedLabel.StyleName = "boldFieldStyle";
            this.summaryStartedLabel.Text = "Started";
            this.summaryStartedLabel.Weight = 0.5780345291310933D;
            this.summaryStartedLabel.WordWrap = false;
            // 
            // summaryStartedField
            // 
            this.summaryStartedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.Started")});
            this.summaryStartedField.Dpi = 100F;
            this.summaryStartedField.Name = "summaryStartedField";
            this.summaryStartedField.StyleName = "oddRowStyle";
            this.summaryStartedField.Weight = 1.410406191503397D;
            // 
            // summaryRow2
            // 
            this.summaryRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.summaryScheduleLabel,
            this.summaryScheduleField,
            this.summaryFinishedLabel,
            this.summaryFinishedField});
            this.summaryRow2.Dpi = 100F;
            this.summaryRow2.Name = "summaryRow2";
            this.summaryRow2.Weight = 0.8D;
            // 
            // summaryScheduleLabel
            // 
            this.summaryScheduleLabel.Dpi = 100F;
            this.summaryScheduleLabel.Name = "summaryScheduleLabel";
            this.summaryScheduleLabel.StyleName = "boldFieldStyle";
            this.summaryScheduleLabel.Text = "Schedule";
            this.summaryScheduleLabel.Weight = 0.5780345291310933D;
            this.summaryScheduleLabel.WordWrap = false;
            // 
            // summaryScheduleField
            // 
            this.summaryScheduleField.Dpi = 100F;
            this.summaryScheduleField.Name = "summaryScheduleField";
            this.summaryScheduleField.StyleName = "oddRowStyle";
            this.summaryScheduleField.Text = "[ScheduleId] - [ScheduleName]";
            this.summaryScheduleField.Weight = 1.4219654708689067D;
            // 
            // summaryFinishedLabel
            // 
            this.summaryFinishedLabel.Dpi = 100F;
            this.summaryFinishedLabel.Name = "summaryFinishedLabel";
            this.summaryFinishedLabel.StyleName = "boldFieldStyle";
            this.summaryFinishedLabel.Text = "Finished";
            this.summaryFinishedLabel.Weight = 0.5780345291310933D;
            this.summaryFinishedLabel.WordWrap = false;
            // 
            // summaryFinishedField
            // 
            this.summaryFinishedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.Finished")});
            this.summaryFinishedField.Dpi = 100F;
            this.summaryFinishedField.Name = "summaryFinishedField";
            this.summaryFinishedField.StyleName = "oddRowStyle";
            this.summaryFinishedField.Weight = 1.410406191503397D;
            // 
            // summaryRow3
            // 
            this.summaryRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.summarySuccessRateLabel,
            this.summarySuccessRateField,
            this.summaryElapsedLabel,
            this.summaryElapsedField});
            this.summaryRow3.Dpi = 100F;
            this.summaryRow3.Name = "summaryRow3";
            this.summaryRow3.Weight = 0.8D;
            // 
            // summarySuccessRateLabel
            // 
            this.summarySuccessRateLabel.Dpi = 100F;
            this.summarySuccessRateLabel.Name = "summarySuccessRateLabel";
            this.summarySuccessRateLabel.StyleName = "boldFieldStyle";
            this.summarySuccessRateLabel.Text = "Success Rate";
            this.summarySuccessRateLabel.Weight = 0.5780345291310933D;
            this.summarySuccessRateLabel.WordWrap = false;
            // 
            // summarySuccessRateField
            // 
            this.summarySuccessRateField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.SuccessRate")});
            this.summarySuccessRateField.Dpi = 100F;
            this.summarySuccessRateField.Name = "summarySuccessRateField";
            this.summarySuccessRateField.NullValueText = "(none)";
            this.summarySuccessRateField.StyleName = "oddRowStyle";
            this.summarySuccessRateField.Text = "summarySuccessRateField";
            this.summarySuccessRateField.Weight = 1.4219654708689067D;
            // 
            // summaryElapsedLabel
            // 
            this.summaryElapsedLabel.Dpi = 100F;
            this.summaryElapsedLabel.Name = "summaryElapsedLabel";
            this.summaryElapsedLabel.StyleName = "boldFieldStyle";
            this.summaryElapsedLabel.Text = "Elapsed";
            this.summaryElapsedLabel.Weight = 0.5780345291310933D;
            this.summaryElapsedLabel.WordWrap = false;
            // 
            // summaryElapsedField
            // 
            this.summaryElapsedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.Elapsed")});
            this.summaryElapsedField.Dpi = 100F;
            this.summaryElapsedField.Name = "summaryElapsedField";
            this.summaryElapsedField.StyleName = "oddRowStyle";
            this.summaryElapsedField.Weight = 1.410406191503397D;
            // 
            // pageHeaderLine2
            // 
            this.pageHeaderLine2.Dpi = 100F;
            this.pageHeaderLine2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 60.00001F);
            this.pageHeaderLine2.Name = "pageHeaderLine2";
            this.pageHeaderLine2.SizeF = new System.Drawing.SizeF(692F, 10F);
            this.pageHeaderLine2.StyleName = "lineStyle";
            // 
            // pageHeadersTable
            // 
            this.pageHeadersTable.Dpi = 100F;
            this.pageHeadersTable.LocationFloat = new DevExpress.Utils.PointFloat(1.999919F, 1.999998F);
            this.pageHeadersTable.Name = "pageHeadersTable";
            this.pageHeadersTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow6,
            this.xrTableRow7});
            this.pageHeadersTable.SizeF = new System.Drawing.SizeF(688.0005F, 76F);
            // 
            // xrTableRow6
            // 
            this.xrTableRow6.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell14,
            this.xrTableCell1});
            this.xrTableRow6.Dpi = 100F;
            this.xrTableRow6.Name = "xrTableRow6";
            this.xrTableRow6.Weight = 1.92D;
            // 
            // xrTableCell14
            // 
            this.xrTableCell14.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.PackageName")});
            this.xrTableCell14.Dpi = 100F;
            this.xrTableCell14.Name = "xrTableCell14";
            this.xrTableCell14.StyleName = "pageHeaderStyle";
            this.xrTableCell14.Text = "xrTableCell14";
            this.xrTableCell14.Weight = 6.920004276009436D;
            // 
            // xrTableCell1
            // 
            this.xrTableCell1.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.PackageVersion")});
            this.xrTableCell1.Dpi = 100F;
            this.xrTableCell1.Name = "xrTableCell1";
            this.xrTableCell1.StyleName = "textRightJustifiedStyle";
            this.xrTableCell1.Text = "xrTableCell1";
            this.xrTableCell1.Weight = 1D;
            // 
            // xrTableRow7
            // 
            this.xrTableRow7.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell18,
            this.pageHeaderDateTimeCell});
            this.xrTableRow7.Dpi = 100F;
            this.xrTableRow7.Name = "xrTableRow7";
            this.xrTableRow7.Weight = 1.12D;
            // 
            // xrTableCell18
            // 
            this.xrTableCell18.Dpi = 100F;
            this.xrTableCell18.Name = "xrTableCell18";
            this.xrTableCell18.StyleName = "pageHeaderSubTitleStyle";
            this.xrTableCell18.Text = "Deployment Details - [Parameters.definitionNameParameter]";
            this.xrTableCell18.Weight = 4.626743638098465D;
            // 
            // pageHeaderDateTimeCell
            // 
            this.pageHeaderDateTimeCell.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding(this.dateTimeParameter, "Text", "")});
            this.pageHeaderDateTimeCell.Dpi = 100F;
            this.pageHeaderDateTimeCell.Name = "pageHeaderDateTimeCell";
            this.pageHeaderDateTimeCell.StyleName = "textRightJustifiedStyle";
            this.pageHeaderDateTimeCell.Weight = 2.2932606379109712D;
            // 
            // pageHeaderLine1
            // 
            this.pageHeaderLine1.Dpi = 100F;
            this.pageHeaderLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 88.00002F);
            this.pageHeaderLine1.Name = "pageHeaderLine1";
            this.pageHeaderLine1.SizeF = new System.Drawing.SizeF(692F, 10F);
            this.pageHeaderLine1.StyleName = "lineStyle";
            // 
            // statusParameter
            // 
            this.statusParameter.Description = "Status";
            this.statusParameter.Name = "statusParameter";
            this.statusParameter.ValueInfo = "Successful and Failed";
            this.statusParameter.Visible = false;
            // 
            // detailHeaderTable
            // 
            this.detailHeaderTable.Dpi = 100F;
            this.detailHeaderTable.KeepTogether = true;
            this.detailHeaderTable.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.detailHeaderTable.Name = "detailHeaderTable";
            this.detailHeaderTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.header1Row,
            this.header2Row,
            this.header3Row});
            this.detailHeaderTable.SizeF = new System.Drawing.SizeF(692.0002F, 75.62501F);
            this.detailHeaderTable.StyleName = "headerTableStyle";
            // 
            // header1Row
            // 
            this.header1Row.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.nameFieldHeader,
            this.statusFieldHeader,
            this.stepsFieldHeader});
            this.header1Row.Dpi = 100F;
            this.header1Row.Name = "header1Row";
            this.header1Row.Weight = 1D;
            // 
            // nameFieldHeader
            // 
            this.nameFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.nameFieldHeader.Dpi = 100F;
            this.nameFieldHeader.Name = "nameFieldHeader";
            this.nameFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.nameFieldHeader.StylePriority.UseBorders = false;
            this.nameFieldHeader.StylePriority.UsePadding = false;
            this.nameFieldHeader.StylePriority.UseTextAlignment = false;
            this.nameFieldHeader.Text = "Name";
            this.nameFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.nameFieldHeader.Weight = 0.6803454281960403D;
            this.nameFieldHeader.WordWrap = false;
            // 
            // statusFieldHeader
            // 
            this.statusFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.statusFieldHeader.BorderWidth = 1F;
            this.statusFieldHeader.Dpi = 100F;
            this.statusFieldHeader.Name = "statusFieldHeader";
            this.statusFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.statusFieldHeader.StylePriority.UseBorders = false;
            this.statusFieldHeader.StylePriority.UseBorderWidth = false;
            this.statusFieldHeader.StylePriority.UsePadding = false;
            this.statusFieldHeader.StylePriority.UseTextAlignment = false;
            this.statusFieldHeader.Text = "Status";
            this.statusFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.statusFieldHeader.Weight = 0.14223391910990935D;
            this.statusFieldHeader.WordWrap = false;
            // 
            // stepsFieldHeader
            // 
            this.stepsFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.stepsFieldHeader.Dpi = 100F;
            this.stepsFieldHeader.Name = "stepsFieldHeader";
            this.stepsFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.stepsFieldHeader.StylePriority.UseBorders = false;
            this.stepsFieldHeader.StylePriority.UsePadding = false;
            this.stepsFieldHeader.StylePriority.UseTextAlignment = false;
            this.stepsFieldHeader.Text = "Steps";
            this.stepsFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.stepsFieldHeader.Weight = 0.16168003664803263D;
            this.stepsFieldHeader.WordWrap = false;
            // 
            // header2Row
            // 
            this.header2Row.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.startedFieldHeader,
            this.finishedFieldHeader,
            this.runTimeFieldHeader,
            this.deployUserFieldHeader});
            this.header2Row.Dpi = 100F;
            this.header2Row.Name = "header2Row";
            this.header2Row.StylePriority.UseBorders = false;
            this.header2Row.Weight = 1D;
            // 
            // startedFieldHeader
            // 
            this.startedFieldHeader.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.startedFieldHeader.Dpi = 100F;
            this.startedFieldHeader.Name = "startedFieldHeader";
            this.startedFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.startedFieldHeader.StylePriority.UseBorders = false;
            this.startedFieldHeader.StylePriority.UsePadding = false;
            this.startedFieldHeader.StylePriority.UseTextAlignment = false;
            this.startedFieldHeader.Text = "Started";
            this.startedFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.startedFieldHeader.Weight = 0.6827259521561502D;
            this.startedFieldHeader.WordWrap = false;
            // 
            // finishedFieldHeader
            // 
            this.finishedFieldHeader.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.finishedFieldHeader.BorderWidth = 1F;
            this.finishedFieldHeader.Dpi = 100F;
            this.finishedFieldHeader.Name = "finishedFieldHeader";
            this.finishedFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.finishedFieldHeader.StylePriority.UseBorders = false;
            this.finishedFieldHeader.StylePriority.UseBorderWidth = false;
            this.finishedFieldHeader.StylePriority.UsePadding = false;
            this.finishedFieldHeader.StylePriority.UseTextAlignment = false;
            this.finishedFieldHeader.Text = "Finished";
            this.finishedFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.finishedFieldHeader.Weight = 0.6827245243955768D;
            this.finishedFieldHeader.WordWrap = false;
            // 
            // runTimeFieldHeader
            // 
            this.runTimeFieldHeader.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.runTimeFieldHeader.Dpi = 100F;
            this.runTimeFieldHeader.Name = "runTimeFieldHeader";
            this.runTimeFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.runTimeFieldHeader.StylePriority.UseBorders = false;
            this.runTimeFieldHeader.StylePriority.UsePadding = false;
            this.runTimeFieldHeader.StylePriority.UseTextAlignment = false;
            this.runTimeFieldHeader.Text = "Run Time";
            this.runTimeFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.runTimeFieldHeader.Weight = 0.37549863893416663D;
            this.runTimeFieldHeader.WordWrap = false;
            // 
            // deployUserFieldHeader
            // 
            this.deployUserFieldHeader.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.deployUserFieldHeader.BorderWidth = 1F;
            this.deployUserFieldHeader.Dpi = 100F;
            this.deployUserFieldHeader.Name = "deployUserFieldHeader";
            this.deployUserFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.deployUserFieldHeader.StylePriority.UseBorders = false;
            this.deployUserFieldHeader.StylePriority.UseBorderWidth = false;
            this.deployUserFieldHeader.StylePriority.UsePadding = false;
            this.deployUserFieldHeader.StylePriority.UseTextAlignment = false;
            this.deployUserFieldHeader.Text = "Deploy User";
            this.deployUserFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.deployUserFieldHeader.Weight = 1.2118364124399525D;
            this.deployUserFieldHeader.WordWrap = false;
            // 
            // header3Row
            // 
            this.header3Row.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.errorFieldHeader});
            this.header3Row.Dpi = 100F;
            this.header3Row.Name = "header3Row";
            this.header3Row.Weight = 1D;
            // 
            // errorFieldHeader
            // 
            this.errorFieldHeader.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.errorFieldHeader.Dpi = 100F;
            this.errorFieldHeader.Name = "errorFieldHeader";
            this.errorFieldHeader.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 0, 0, 0, 100F);
            this.errorFieldHeader.StylePriority.UseBorders = false;
            this.errorFieldHeader.StylePriority.UsePadding = false;
            this.errorFieldHeader.StylePriority.UseTextAlignment = false;
            this.errorFieldHeader.Text = "Error";
            this.errorFieldHeader.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.errorFieldHeader.Weight = 2.9527855279258457D;
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 100F;
            this.TopMargin.HeightF = 79F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 100F;
            this.BottomMargin.HeightF = 79F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageHeaderTextLabel,
            this.pageHeadersTable,
            this.pageHeaderLine1});
            this.PageHeader.Dpi = 100F;
            this.PageHeader.HeightF = 98.00002F;
            this.PageHeader.Name = "PageHeader";
            // 
            // pageHeaderTextLabel
            // 
            this.pageHeaderTextLabel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding(this.headerTextParameter, "Text", "")});
            this.pageHeaderTextLabel.Dpi = 100F;
            this.pageHeaderTextLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.pageHeaderTextLabel.Name = "pageHeaderTextLabel";
            this.pageHeaderTextLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.pageHeaderTextLabel.SizeF = new System.Drawing.SizeF(692F, 2F);
            this.pageHeaderTextLabel.StyleName = "pageHeaderTextStyle";
            this.pageHeaderTextLabel.StylePriority.UseTextAlignment = false;
            this.pageHeaderTextLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // footerLine
            // 
            this.footerLine.Dpi = 100F;
            this.footerLine.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.footerLine.Name = "footerLine";
            this.footerLine.SizeF = new System.Drawing.SizeF(692F, 5F);
            this.footerLine.StyleName = "lineStyle";
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageFooterTable,
            this.pageFooterTextLabel});
            this.PageFooter.Dpi = 100F;
            this.PageFooter.HeightF = 32.45832F;
            this.PageFooter.Name = "PageFooter";
            // 
            // pageFooterTable
            // 
            this.pageFooterTable.Dpi = 100F;
            this.pageFooterTable.LocationFloat = new DevExpress.Utils.PointFloat(0.0002543131F, 0F);
            this.pageFooterTable.Name = "pageFooterTable";
            this.pageFooterTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1});
            this.pageFooterTable.SizeF = new System.Drawing.SizeF(692F, 20F);
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.pageFooterUserNameCell,
            this.pageFooterPageNumberCell});
            this.xrTableRow1.Dpi = 100F;
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 1D;
            // 
            // pageFooterUserNameCell
            // 
            this.pageFooterUserNameCell.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageFooterUserNameLabel});
            this.pageFooterUserNameCell.Dpi = 100F;
            this.pageFooterUserNameCell.Name = "pageFooterUserNameCell";
            this.pageFooterUserNameCell.Text = "pageFooterUserNameCell";
            this.pageFooterUserNameCell.Weight = 0.9421918995013058D;
            // 
            // pageFooterUserNameLabel
            // 
            this.pageFooterUserNameLabel.Dpi = 100F;
            this.pageFooterUserNameLabel.LocationFloat = new DevExpress.Utils.PointFloat(0.0002543132F, 0F);
            this.pageFooterUserNameLabel.Name = "pageFooterUserNameLabel";
            this.pageFooterUserNameLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.pageFooterUserNameLabel.PageInfo = DevExpress.XtraPrinting.PageInfo.UserName;
            this.pageFooterUserNameLabel.SizeF = new System.Drawing.SizeF(347.9995F, 20F);
            this.pageFooterUserNameLabel.StyleName = "textLeftJustifiedStyle";
            // 
            // pageFooterPageNumberCell
            // 
            this.pageFooterPageNumberCell.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageFooterPageNumberLabel});
            this.pageFooterPageNumberCell.Dpi = 100F;
            this.pageFooterPageNumberCell.Name = "pageFooterPageNumberCell";
            this.pageFooterPageNumberCell.Text = "pageFooterPageNumberCell";
            this.pageFooterPageNumberCell.Weight = 0.9313626594592467D;
            // 
            // pageFooterPageNumberLabel
            // 
            this.pageFooterPageNumberLabel.Dpi = 100F;
            this.pageFooterPageNumberLabel.Format = "Page: {0} of {1}";
            this.pageFooterPageNumberLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.pageFooterPageNumberLabel.Name = "pageFooterPageNumberLabel";
            this.pageFooterPageNumberLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.pageFooterPageNumberLabel.SizeF = new System.Drawing.SizeF(342.0002F, 20F);
            this.pageFooterPageNumberLabel.StyleName = "textRightJustifiedStyle";
            // 
            // pageFooterTextLabel
            // 
            this.pageFooterTextLabel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding(this.footerTextParameter, "Text", "")});
            this.pageFooterTextLabel.Dpi = 100F;
            this.pageFooterTextLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 30.45832F);
            this.pageFooterTextLabel.Name = "pageFooterTextLabel";
            this.pageFooterTextLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.pageFooterTextLabel.SizeF = new System.Drawing.SizeF(692F, 2F);
            this.pageFooterTextLabel.StyleName = "pageFooterTextStyle";
            this.pageFooterTextLabel.StylePriority.UseTextAlignment = false;
            this.pageFooterTextLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // deployUserFieldDetail
            // 
            this.deployUserFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.deployUserFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.DeploymentUser")});
            this.deployUserFieldDetail.Dpi = 100F;
            this.deployUserFieldDetail.Name = "deployUserFieldDetail";
            this.deployUserFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.deployUserFieldDetail.StylePriority.UseBorders = false;
            this.deployUserFieldDetail.StylePriority.UsePadding = false;
            this.deployUserFieldDetail.StylePriority.UseTextAlignment = false;
            this.deployUserFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.deployUserFieldDetail.Weight = 1.2312148182055953D;
            // 
            // stepsFieldDetail
            // 
            this.stepsFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.stepsFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.StepDisplay")});
            this.stepsFieldDetail.Dpi = 100F;
            this.stepsFieldDetail.Name = "stepsFieldDetail";
            this.stepsFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.stepsFieldDetail.StylePriority.UseBorders = false;
            this.stepsFieldDetail.StylePriority.UsePadding = false;
            this.stepsFieldDetail.StylePriority.UseTextAlignment = false;
            this.stepsFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.stepsFieldDetail.Weight = 0.1642652788634657D;
            // 
            // statusFieldDetail
            // 
            this.statusFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.statusFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.StatusText")});
            this.statusFieldDetail.Dpi = 100F;
            this.statusFieldDetail.Name = "statusFieldDetail";
            this.statusFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.statusFieldDetail.StylePriority.UseBorders = false;
            this.statusFieldDetail.StylePriority.UsePadding = false;
            this.statusFieldDetail.StylePriority.UseTextAlignment = false;
            this.statusFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.statusFieldDetail.Weight = 0.14450826275733084D;
            // 
            // nameFieldDetail
            // 
            this.nameFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.nameFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.Name")});
            this.nameFieldDetail.Dpi = 100F;
            this.nameFieldDetail.Name = "nameFieldDetail";
            this.nameFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.nameFieldDetail.StylePriority.UseBorders = false;
            this.nameFieldDetail.StylePriority.UsePadding = false;
            this.nameFieldDetail.StylePriority.UseTextAlignment = false;
            this.nameFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.nameFieldDetail.Weight = 0.6912238823846157D;
            // 
            // detail1Row
            // 
            this.detail1Row.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.nameFieldDetail,
            this.statusFieldDetail,
            this.stepsFieldDetail});
            this.detail1Row.Dpi = 100F;
            this.detail1Row.Name = "detail1Row";
            this.detail1Row.Weight = 1D;
            // 
            // detailTable
            // 
            this.detailTable.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.detailTable.Dpi = 100F;
            this.detailTable.EvenStyleName = "evenRowStyle";
            this.detailTable.LocationFloat = new DevExpress.Utils.PointFloat(0.0002543131F, 0F);
            this.detailTable.Name = "detailTable";
            this.detailTable.OddStyleName = "oddRowStyle";
            this.detailTable.Padding = new DevExpress.XtraPrinting.PaddingInfo(1, 0, 1, 0, 100F);
            this.detailTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.detail1Row,
            this.detail2Row,
            this.detail3Row});
            this.detailTable.SizeF = new System.Drawing.SizeF(692F, 60F);
            this.detailTable.StyleName = "detailTableStyle";
            this.detailTable.StylePriority.UseBorders = false;
            this.detailTable.StylePriority.UsePadding = false;
            // 
            // detail2Row
            // 
            this.detail2Row.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.startedFieldDetail,
            this.finishedFieldDetail,
            this.runTimeFieldDetail,
            this.deployUserFieldDetail});
            this.detail2Row.Dpi = 100F;
            this.detail2Row.Name = "detail2Row";
            this.detail2Row.Weight = 1D;
            // 
            // startedFieldDetail
            // 
            this.startedFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.startedFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.Started")});
            this.startedFieldDetail.Dpi = 100F;
            this.startedFieldDetail.Name = "startedFieldDetail";
            this.startedFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.startedFieldDetail.StylePriority.UseBorders = false;
            this.startedFieldDetail.StylePriority.UsePadding = false;
            this.startedFieldDetail.StylePriority.UseTextAlignment = false;
            this.startedFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.startedFieldDetail.Weight = 0.6936421430582341D;
            // 
            // finishedFieldDetail
            // 
            this.finishedFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.finishedFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.Ended")});
            this.finishedFieldDetail.Dpi = 100F;
            this.finishedFieldDetail.Name = "finishedFieldDetail";
            this.finishedFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.finishedFieldDetail.StylePriority.UseBorders = false;
            this.finishedFieldDetail.StylePriority.UsePadding = false;
            this.finishedFieldDetail.StylePriority.UseTextAlignment = false;
            this.finishedFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.finishedFieldDetail.Weight = 0.6936421290182384D;
            // 
            // runTimeFieldDetail
            // 
            this.runTimeFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.runTimeFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.RunTime")});
            this.runTimeFieldDetail.Dpi = 100F;
            this.runTimeFieldDetail.Name = "runTimeFieldDetail";
            this.runTimeFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.runTimeFieldDetail.StylePriority.UseBorders = false;
            this.runTimeFieldDetail.StylePriority.UsePadding = false;
            this.runTimeFieldDetail.StylePriority.UseTextAlignment = false;
            this.runTimeFieldDetail.Text = "runTimeFieldDetail";
            this.runTimeFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.runTimeFieldDetail.Weight = 0.38150316268483586D;
            // 
            // detail3Row
            // 
            this.detail3Row.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.errorFieldDetail});
            this.detail3Row.Dpi = 100F;
            this.detail3Row.Name = "detail3Row";
            this.detail3Row.Weight = 1D;
            // 
            // errorFieldDetail
            // 
            this.errorFieldDetail.Borders = ((DevExpress.XtraPrinting.BorderSide)(((DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right) 
            | DevExpress.XtraPrinting.BorderSide.Bottom)));
            this.errorFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "Deployments.DeploymentComputers.ErrorMessage")});
            this.errorFieldDetail.Dpi = 100F;
            this.errorFieldDetail.Name = "errorFieldDetail";
            this.errorFieldDetail.Padding = new DevExpress.XtraPrinting.PaddingInfo(3, 3, 0, 0, 100F);
            this.errorFieldDetail.StylePriority.UseBorders = false;
            this.errorFieldDetail.StylePriority.UsePadding = false;
            this.errorFieldDetail.StylePriority.UseTextAlignment = false;
            this.errorFieldDetail.Text = "errorFieldDetail";
            this.errorFieldDetail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleLeft;
            this.errorFieldDetail.Weight = 3.0000022529669037D;
            // 
            // deploymentComputersReport
            // 
            this.deploymentComputersReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.computersDetail,
            this.GroupFooter2,
            this.GroupHeader1});
            this.deploymentComputersReport.DataMember = "Deployments.DeploymentComputers";
            this.deploymentComputersReport.DataSource = this.ds;
            this.deploymentComputersReport.Dpi = 100F;
            this.deploymentComputersReport.Level = 0;
            this.deploymentComputersReport.Name = "deploymentComputersReport";
            // 
            // computersDetail
            // 
            this.computersDetail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.detailTable});
            this.computersDetail.Dpi = 100F;
            this.computersDetail.EvenStyleName = "evenRowStyle";
            this.computersDetail.HeightF = 60F;
            this.computersDetail.Name = "computersDetail";
            this.computersDetail.OddStyleName = "oddRowStyle";
            // 
            // GroupFooter2
            // 
            this.GroupFooter2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.footerLine});
            this.GroupFooter2.Dpi = 100F;
            this.GroupFooter2.HeightF = 16F;
            this.GroupFooter2.Name = "GroupFooter2";
            this.GroupFooter2.PageBreak = DevExpress.XtraReports.UI.PageBreak.BeforeBandExceptFirstEntry;
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.detailHeaderTable});
            this.GroupHeader1.Dpi = 100F;
            this.GroupHeader1.HeightF = 75.62501F;
            this.GroupHeader1.Name = "GroupHeader1";
            this.GroupHeader1.RepeatEveryPage = true;
            // 
            // ds
            // 
            this.ds.DataSource = typeof(DeploymentsReportDataSet);
            this.ds.Name = "ds";
            // 
            // Elapsed
            // 
            this.Elapsed.DataMember = "Deployments";
            this.Elapsed.Expression = "[Finished] - [Started]";
            this.Elapsed.FieldType = DevExpress.XtraReports.UI.FieldType.TimeSpan;
            this.Elapsed.Name = "Elapsed";
            // 
            // RunTime
            // 
            this.RunTime.DataMember = "Deployments.DeploymentComputers";
            this.RunTime.Expression = "[Ended] - [Started]";
            this.RunTime.FieldType = DevExpress.XtraReports.UI.FieldType.TimeSpan;
            this.RunTime.Name = "RunTime";
            // 
            // formattingRule1
            // 
            this.formattingRule1.Name = "formattingRule1";
            // 
            // DeploymentsXtraReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.PageHeader,
            this.PageFooter,
            this.deploymentComputersReport});
            this.CalculatedFields.AddRange(new DevExpress.XtraReports.UI.CalculatedField[] {
            this.Elapsed,
            this.RunTime});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.ds});
            this.DataMember = "Deployments";
            this.DataSource = this.ds;
            this.DisplayName = "Deployments Report";
            this.FormattingRuleSheet.AddRange(new DevExpress.XtraReports.UI.FormattingRule[] {
            this.formattingRule1});
            this.Margins = new DevExpress.Drawing.DXMargins(79, 78, 79, 79);
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.footerTextParameter,
            this.headerTextParameter,
            this.statusParameter,
            this.dateTimeParameter,
            this.definitionNameParameter});
            this.StyleSheet.AddRange(this.GetAllStyles);
            this.Version = "16.2";
            ((System.ComponentModel.ISupportInitialize)(this.packageDetailsTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageHeadersTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailHeaderTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageFooterTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.detailTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        #endregion

        #region Private Data
        private System.ComponentModel.IContainer components;
        private DetailBand Detail;
        private TopMarginBand TopMargin;
        private BottomMarginBand BottomMargin;
        private PageHeaderBand PageHeader;
        private XRLine pageHeaderLine1;
        private XRLine pageHeaderLine2;
        private XRTable detailHeaderTable;
        private XRTableRow header1Row;
        private XRTableCell nameFieldHeader;
        private XRTableCell statusFieldHeader;
        private XRTableCell stepsFieldHeader;
        private XRTableCell deployUserFieldHeader;
        private XRLine footerLine;
        private PageFooterBand PageFooter;
        private XRPageInfo pageFooterPageNumberLabel;
        private XRLabel pageFooterTextLabel;
        private XRPageInfo pageFooterUserNameLabel;
        /// <summary>
        /// Hidden from the user, this parameter holds the status text written by Filter.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter statusParameter;
        private XRTableCell deployUserFieldDetail;
        private XRTableCell stepsFieldDetail;
        private XRTableCell statusFieldDetail;
        private XRTableCell nameFieldDetail;
        private XRTableRow detail1Row;
        private XRTable detailTable;
        /// <summary>
        /// This nested band repeats detailTable once per computer, with GroupHeader1 repeating the
        /// column headers on every page.
        /// </summary>
        private DetailReportBand deploymentComputersReport;
        private DetailBand computersDetail;
        private GroupFooterBand GroupFooter2;
        private GroupHeaderBand GroupHeader1;
        /// <summary>
        /// This sets the data type that the binding paths refer to, and the constructor assigns the
        /// actual DeploymentsReportDataSet.
        /// </summary>
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource ds;
        private CalculatedField Elapsed;
        private XRTableRow header2Row;
        private XRTableCell startedFieldHeader;
        private XRTableCell finishedFieldHeader;
        private XRTableCell runTimeFieldHeader;
        private XRTableRow detail2Row;
        private XRTableCell startedFieldDetail;
        private XRTableCell finishedFieldDetail;
        private XRTableCell runTimeFieldDetail;
        private CalculatedField RunTime;
        private FormattingRule formattingRule1;
        private XRTable pageFooterTable;
        private XRTableRow xrTableRow1;
        private XRTableCell pageFooterUserNameCell;
        private XRTableCell pageFooterPageNumberCell;
        private XRTable packageDetailsTable;
        private XRTableRow summaryRow1;
        private XRTableCell summaryUserLabel;
        private XRTableCell summaryUserField;
        private XRTableCell summaryStartedLabel;
        private XRTableCell summaryStartedField;
        private XRTableRow summaryRow2;
        private XRTableCell summaryScheduleLabel;
        private XRTableCell summaryScheduleField;
        private XRTableCell summaryFinishedLabel;
        private XRTableCell summaryFinishedField;
        private XRTableRow summaryRow3;
        private XRTableCell summarySuccessRateLabel;
        private XRTableCell summarySuccessRateField;
        private XRTableCell summaryElapsedLabel;
        private XRTableCell summaryElapsedField;
        private XRTable pageHeadersTable;
        private XRTableRow xrTableRow6;
        private XRTableCell xrTableCell14;
        private XRTableCell xrTableCell1;
        private XRTableRow xrTableRow7;
        private XRTableCell xrTableCell18;
        private XRTableCell pageHeaderDateTimeCell;
        private XRLabel pageHeaderTextLabel;
        private XRTableRow header3Row;
        private XRTableCell errorFieldHeader;
        private XRTableRow detail3Row;
        private XRTableCell errorFieldDetail;

        /// <summary>
        /// These are the designer weights of the four row-two detail cells, keyed by cell and
        /// filled once in the constructor.
        /// </summary>
        private readonly Dictionary<XRTableCell, double> _originalWeights = new Dictionary<XRTableCell, double>();
        #endregion
    }
}
