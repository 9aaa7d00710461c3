/*
 * Builds a DevExpress report for one deployed schedule: a schedule summary, then a group per
 * deployment with its package summary, then a nested band listing each computer in that
 * deployment. The constructor binds one data set to the report and to both nested detail bands,
 * saves the designer widths of the computer cells, applies a default column layout and sort, and
 * hooks BeforePrint handlers on the deployment summary rows. UseDefinition then reshapes the
 * layout from notification settings: schedule fields, deployment fields, computer columns, sort,
 * then status filter. The summary rows of deploymentDetailsTable and pageDetailTable are rebuilt
 * by UpdateXRTableRows, which packs the visible label/field pairs into two columns and hides rows
 * left empty. The BeforePrint handlers share a per-row map of the last package printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.Output;
using QuabeNix.Reports.DevEx;
using QuabeNix.Units;
using DevExpress.XtraReports.UI;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    public class ScheduleDeploymentsXtraReport :
        AAXtraReportBase
    {
        public ScheduleDeploymentsXtraReport(
            ScheduleViewModel schedule,
            IEnumerable<DeploymentReportModel> deployments)
        {
            // Must run first, because it creates every control the following lines read or change.
            InitializeComponent();

            // The same data set object is given to both detail bands, so their DataMember paths
            // are resolved against it rather than against the designer's typed ObjectDataSource.
            DataSource = new ScheduleDeploymentsReportDataSet(schedule, deployments);
            deploymentDetailsReport.DataSource = DataSource;
            deploymentComputersReport.DataSource = DataSource;

            // These designer weights are saved before HideFields runs, because HideFields
            // overwrites errorFieldDetail.Weight. Later calls can then rebuild the error width
            // from the originals instead of adding to a width that was already widened.
            _originalWeights[errorFieldDetail] = errorFieldDetail.Weight;
            _originalWeights[startedFieldDetail] = startedFieldDetail.Weight;
            _originalWeights[finishedFieldDetail] = finishedFieldDetail.Weight;
            _originalWeights[runTimeFieldDetail] = runTimeFieldDetail.Weight;

            // Sets the computer columns and sort that apply until UseDefinition receives settings
            // of the expected type.
            HideFields(DeploymentDetailReportComputerColumns.All);
            SortFields(DeploymentDetailReportComputerSort.None, true);

            // The full summary rows print the first time a package is seen. Row 1 uses the
            // opposite handler, so a repeated group header shows only that single package row.
            deploymentSummaryRow2.BeforePrint += DeploymentSummaryOnBeforePrintShow;
            deploymentSummaryRow3.BeforePrint += DeploymentSummaryOnBeforePrintShow;
            deploymentSummaryRow4.BeforePrint += DeploymentSummaryOnBeforePrintShow;
            deploymentSummaryRow4a.BeforePrint += DeploymentSummaryOnBeforePrintShow;

            deploymentSummaryRow1.BeforePrint += DeploymentSummaryOnBeforePrintHide;
        }

        /// <summary>
        /// Cancels printing of deploymentSummaryRow1 whenever the current package differs from the
        /// last one this row saw, or the row has no entry yet. Example: the header for package P
        /// prints first, so row 1 is hidden and P is stored. When the header repeats on the next
        /// page, P is already stored, so row 1 prints.
        /// </summary>
        private void DeploymentSummaryOnBeforePrintHide(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Reads Package from the deployment record currently being printed by the deployment
            // detail band.
            var package = deploymentDetailsReport.GetCurrentColumnValue("Package").AsString();

            // The map is keyed by the row object (sender), so each hooked row tracks its own last
            // package.
            if (!_senderToPackageDictionary.ContainsKey(sender) ||
                _senderToPackageDictionary[sender] != package)
            {
                _senderToPackageDictionary[sender] = package;

                e.Cancel = true; // Hide if first package or new package.
            }
        }

        /// <summary>
        /// The inverse of the hide handler. Each of rows 2, 3, 4 and 4a prints for a new package
        /// and is cancelled when the same package comes up again. Together with row 1 this swaps
        /// the full summary for the short one on repeated headers.
        /// </summary>
        private void DeploymentSummaryOnBeforePrintShow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var package = deploymentDetailsReport.GetCurrentColumnValue("Package").AsString();

            if (!_senderToPackageDictionary.ContainsKey(sender) ||
                _senderToPackageDictionary[sender] != package)
            {
                _senderToPackageDictionary[sender] = package;
            }
            else
            {
                e.Cancel = true; // Hide if duplicate.
            }
        }

        /// <summary>
        /// None hides the computers band completely. All removes the filter. Any other value keeps
        /// only computers whose Status begins with the filter's display text. statusParameter
        /// receives that text in every case.
        /// </summary>
        private void Filter(DeploymentDetailReportComputerFilter filter)
        {
            var statusText = filter.GetDisplay();

            // Cleared first, so a filter set by an earlier call does not stay in place when All is
            // chosen.
            deploymentComputersReport.FilterString = string.Empty;

            if (filter != DeploymentDetailReportComputerFilter.All)
            {
                deploymentComputersReport.FilterString = $"StartsWith([Status], '{statusText}')";
            }

            deploymentComputersReport.Visible = filter != DeploymentDetailReportComputerFilter.None;
            statusParameter.Value = statusText;
        }

        /// <summary>
        /// Package and Version are always visible in the left column, followed by User and Success
        /// Rate as flagged. Started, Finished and Elapsed fill the right column. offset 1 leaves
        /// deploymentSummaryRow1 alone, because its visibility is driven by the BeforePrint
        /// handlers.
        /// </summary>
        private void HideDeploymentSummaryFields(DeploymentDetailReportSummaryOptions options)
        {
            var left = new XRTableCellVisibilityController();
            var right = new XRTableCellVisibilityController();

            left.Control(true, deploymentPackageLabel, deploymentPackageField);
            left.Control(true, deploymentPackageVersionLabel, deploymentPackageVersionField);
            left.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.User), deploymentUserLabel, deploymentUserField);
            left.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.SuccessRate), deploymentSuccessRateLabel, deploymentSuccessRateField);

            right.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Started), deploymentStartedLabel, deploymentStartedField);
            right.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Finished), deploymentFinishedLabel, deploymentFinishedField);
            right.Control(options.HasFlag(DeploymentDetailReportSummaryOptions.Elapsed), deploymentElapsedLabel, deploymentElapsedField);

            UpdateXRTableRows(deploymentDetailsTable, left, right, offset: 1);
        }

        /// <summary>
        /// Rebuilds the second row of the computer header and detail tables. None hides both rows
        /// and returns, leaving their cells unchanged. Otherwise the flagged Started, Finished and
        /// Run Time cells are re-added in that order, and Error is added last.
        /// </summary>
        private void HideFields(DeploymentDetailReportComputerColumns columns)
        {
            computerDetailRow2.Visible = computerHeaderRow2.Visible = columns != DeploymentDetailReportComputerColumns.None;

            if (!computerDetailRow2.Visible)
            {
                return;
            }

            var controller = new XRTableCellVisibilityController();

            // Each call pairs a header cell (Key) with its detail cell (Value). This keeps the
            // header and detail columns the same in number and order.
            controller.Control(columns.HasFlag(DeploymentDetailReportComputerColumns.Started), startedFieldHeader, startedFieldDetail);
            controller.Control(columns.HasFlag(DeploymentDetailReportComputerColumns.Finished), finishedFieldHeader, finishedFieldDetail);
            controller.Control(columns.HasFlag(DeploymentDetailReportComputerColumns.RunTime), runTimeFieldHeader, runTimeFieldDetail);

            // Error is not passed to the controller, so it never counts among the hidden cells
            // whose width it absorbs.
            errorFieldHeader.Visible = errorFieldDetail.Visible = columns.HasFlag(DeploymentDetailReportComputerColumns.Error);

            if (errorFieldDetail.Visible)
            {
                var weight = _originalWeights[errorFieldDetail];

                // Example: if Started and Finished are hidden, the Error width becomes 1.2349 +
                // 0.6957 + 0.6957 ≈ 2.6264, so the row keeps its total width. The sum starts from
                // the saved weight, so repeated calls give the same result.
                controller.HiddenCells.ForEach(pair => { weight += _originalWeights[pair.Value]; });

                errorFieldHeader.Weight = errorFieldDetail.Weight = weight;
            }

            // The cells are removed and re-added, not just hidden, so that hidden columns leave no
            // gap in the row.
            computerHeaderRow2.Cells.Clear();
            computerDetailRow2.Cells.Clear();

            computerHeaderRow2.Cells.AddRange(controller.VisibleCells.Select(item => item.Key).ToArray());
            computerDetailRow2.Cells.AddRange(controller.VisibleCells.Select(item => item.Value).ToArray());

            if (errorFieldDetail.Visible)
            {
                computerHeaderRow2.Cells.Add(errorFieldHeader);
                computerDetailRow2.Cells.Add(errorFieldDetail);
            }
        }

        /// <summary>
        /// Fills the three rows of pageDetailTable. No offset is passed, so every row is rebuilt.
        /// Schedule and Success Rate go in the left column; Started, Finished and Elapsed go in the
        /// right.
        /// </summary>
        private void HideScheduleSummaryFields(ScheduleDeploymentsDetailReportSummaryOptions options)
        {
            var left = new XRTableCellVisibilityController();
            var right = new XRTableCellVisibilityController();

            left.Control(options.HasFlag(ScheduleDeploymentsDetailReportSummaryOptions.Schedule), scheduleNameLabel, scheduleNameField);
            left.Control(options.HasFlag(ScheduleDeploymentsDetailReportSummaryOptions.SuccessRate), scheduleSuccessRateLabel, scheduleSuccessRateField);
            left.Control(false, xrTableCell25, xrTableCell26); // User isn't supported yet on a schedule level

            right.Control(options.HasFlag(ScheduleDeploymentsDetailReportSummaryOptions.Started), scheduleStartedLabel, scheduleStartedField);
            right.Control(options.HasFlag(ScheduleDeploymentsDetailReportSummaryOptions.Finished), scheduleFinishedLabel, scheduleFinishedField);
            right.Control(options.HasFlag(ScheduleDeploymentsDetailReportSummaryOptions.Elapsed), scheduleElapsedLabel, scheduleElapsedField);

            UpdateXRTableRows(pageDetailTable, left, right);
        }

        /// <summary>
        /// Stretches the tables and labels to the new printable width. The lines take their width
        /// from the table or cell that holds them. The header and footer text alignment is applied
        /// again after the resize.
        /// </summary>
        protected override void OnMarginOrSizeChanged(Size<DeciInch> size)
        {
            pageHeaderTable.SetWidthSafely(size.Width);
            pageDetailTable.SetWidthSafely(size.Width);
            deploymentDetailsTable.SetWidthSafely(size.Width);
            computersHeaderTable.SetWidthSafely(size.Width);
            computerDetailsTable.SetWidthSafely(size.Width);
            pageFooterTable.SetWidthSafely(size.Width);
            pageHeaderTextLabel.SetWidthSafely(size.Width);
            pageFooterTextLabel.SetWidthSafely(size.Width);
            footerLine.SetWidthSafely(size.Width);
            deploymentDetailsLine.SetWidthSafely(deploymentDetailsTable);
            pageHeaderLine1.SetWidthSafely(pageHeaderTable);
            pageHeaderLine2.SetWidthSafely(pageDetailTable);
            pageFooterPageNumberLabel.SetWidthSafely(pageFooterPageNumberCell);
            pageHeaderTextLabel.SetTextAlignmentSafely(HeaderTextAlignment);
            pageFooterTextLabel.SetTextAlignmentSafely(FooterTextAlignment);
        }

        /// <summary>
        /// Replaces any existing sort with a single field. The short display text of the enum value
        /// is used as the field name in the computer data.
        /// </summary>
        private void SortFields(DeploymentDetailReportComputerSort field, bool ascending)
        {
            computersDetail.SortFields.Clear();
            computersDetail.SortFields.Add(new GroupField(field.GetDisplayShort(), ascending ? XRColumnSortOrder.Ascending : XRColumnSortOrder.Descending));
        }

        /// <summary>
        /// Packs visible label/field pairs into table rows. If the left column is empty, the two
        /// columns swap. If the right column is then empty and the left has two or more pairs, the
        /// last left pair moves right and one hidden pair moves the other way. Example: only
        /// Schedule and Success Rate enabled gives one row holding both pairs, and the rest of the
        /// rows are hidden.
        /// </summary>
        private static void UpdateXRTableRows(XRTable table, XRTableCellVisibilityController left, XRTableCellVisibilityController right, int offset = 0)
        {
            if (!left.VisibleCells.Any())
            {
                var temp = left;
                left = right;
                right = temp;
            }

            if (!right.VisibleCells.Any() &&
                left.VisibleCells.Count > 1)
            {
                right.VisibleCells.Add(left.VisibleCells.Last());
                left.VisibleCells.Remove(left.VisibleCells.Last());

                left.HiddenCells.Add(right.HiddenCells.Last());
                right.HiddenCells.Remove(right.HiddenCells.Last());
            }

            // i walks the table rows; j is the index within the controlled rows. Row i receives
            // the j-th pair of each column. A row is hidden when neither column has a j-th pair.
            for (int i = offset; i < table.Rows.Count; i++)
            {
                var j = i - offset;
                
                // Cleared first, so cells from an earlier layout do not stay in the row.
                table.Rows[i].Controls.Clear();

                if (left.VisibleCells.Count > j ||
                    right.VisibleCells.Count > j)
                {
                    table.Rows[i].Visible = true;
                    table.Rows[i].Controls.AddRange(left.GetCells(j).Union(right.GetCells(j)).ToArray());
                }
                else
                {
                    table.Rows[i].Visible = false;
                }
            }
        }

        /// <summary>
        /// The base definition is applied first. For any other definition type, the constructor's
        /// default layout remains. The schedule and deployment summaries are rebuilt before the
        /// computer columns, sort and filter.
        /// </summary>
        public override void UseDefinition(IPrintSourceDefinition definition)
        {
            base.UseDefinition(definition);

            if (!(definition is ScheduleDeploymentsDetailReportNotificationDefinitionViewModel settings))
            {
                return;
            }

            HideScheduleSummaryFields(settings.ScheduleSummaryOptions);
            HideDeploymentSummaryFields(settings.SummaryOptions);
            HideFields(settings.ComputerColumns);
            SortFields(settings.ComputerSort, settings.ComputerSortAscending);
            Filter(settings.ComputerFilter);
        }

        #region Designer Code

        /// <summary>
        /// Maps each summary row to the last package it printed. Both BeforePrint handlers read and
        /// write this map.
        /// </summary>
        private readonly IDictionary<object, string> _senderToPackageDictionary = new Dictionary<object, string>();
        /// <summary>
        /// Designer weights of the four computer detail cells, keyed by cell, as captured in the
        /// constructor.
        /// </summary>
        private readonly IDictionary<XRTableCell, double> _originalWeights = new Dictionary<XRTableCell, double>();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only components owned by the designer container are released here. Everything else
            // is passed to the base Dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The report binds to DeployedSchedule. deploymentDetailsReport iterates
        /// DeployedSchedule.ScheduleDeployments, and deploymentComputersReport is nested inside it
        /// over DeploymentComputers. GroupHeader2 groups by DeploymentId and repeats on every page,
        /// which the BeforePrint handlers rely on to tell first and repeated headers apart.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.pageDetailTable = new DevExpress.XtraReports.UI.XRTable();
            this.scheduleSummaryRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.scheduleNameLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleNameField = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleStartedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleStartedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleSummaryRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.scheduleSuccessRateLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleSuccessRateField = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleFinishedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleFinishedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleSummaryRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell25 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell26 = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleElapsedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.scheduleElapsedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageHeaderLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.PageHeader = new DevExpress.XtraReports.UI.PageHeaderBand();
            this.pageHeaderTable = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell1 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell3 = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageHeaderDateTimeCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell2 = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageHeaderLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.pageHeaderTextLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.ds = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource(this.components);
            this.deploymentDetailsReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.Detail2 = new DevExpress.XtraReports.UI.DetailBand();
            this.deploymentComputersReport = new DevExpress.XtraReports.UI.DetailReportBand();
            this.computersDetail = new DevExpress.XtraReports.UI.DetailBand();
            this.computerDetailsTable = new DevExpress.XtraReports.UI.XRTable();
            this.computerDetailRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell33 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell38 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell39 = new DevExpress.XtraReports.UI.XRTableCell();
            this.computerDetailRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.startedFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.finishedFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.runTimeFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.errorFieldDetail = new DevExpress.XtraReports.UI.XRTableCell();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.computersHeaderTable = new DevExpress.XtraReports.UI.XRTable();
            this.computerHeaderRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell30 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell31 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell32 = new DevExpress.XtraReports.UI.XRTableCell();
            this.computerHeaderRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.startedFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.finishedFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.runTimeFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.errorFieldHeader = new DevExpress.XtraReports.UI.XRTableCell();
            this.GroupFooter1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.footerLine = new DevExpress.XtraReports.UI.XRLine();
            this.GroupHeader2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.deploymentDetailsTable = new DevExpress.XtraReports.UI.XRTable();
            this.deploymentSummaryRow1 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell4 = new DevExpress.XtraReports.UI.XRTableCell();
            this.xrTableCell5 = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentSummaryRow2 = new DevExpress.XtraReports.UI.XRTableRow();
            this.deploymentPackageLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentPackageField = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentUserLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentUserField = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentSummaryRow3 = new DevExpress.XtraReports.UI.XRTableRow();
            this.deploymentStartedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentStartedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentFinishedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentFinishedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentSummaryRow4 = new DevExpress.XtraReports.UI.XRTableRow();
            this.deploymentSuccessRateLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentSuccessRateField = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentElapsedLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentElapsedField = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentSummaryRow5 = new DevExpress.XtraReports.UI.XRTableRow();
            this.xrTableCell12 = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentDetailsLine = new DevExpress.XtraReports.UI.XRLine();
            this.PageFooter = new DevExpress.XtraReports.UI.PageFooterBand();
            this.pageFooterTextLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.pageFooterTable = new DevExpress.XtraReports.UI.XRTable();
            this.xrTableRow16 = new DevExpress.XtraReports.UI.XRTableRow();
            this.pageFooterUserNameCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageFooterUserNameLabel = new DevExpress.XtraReports.UI.XRPageInfo();
            this.pageFooterPageNumberCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.pageFooterPageNumberLabel = new DevExpress.XtraReports.UI.XRPageInfo();
            this.statusParameter = new DevExpress.XtraReports.Parameters.Parameter();
            this.deploymentSummaryRow4a = new DevExpress.XtraReports.UI.XRTableRow();
            this.deploymentPackageVersionLabel = new DevExpress.XtraReports.UI.XRTableCell();
            this.deploymentPackageVersionField = new DevExpress.XtraReports.UI.XRTableCell();
            ((System.ComponentModel.ISupportInitialize)(this.pageDetailTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageHeaderTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.computerDetailsTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.computersHeaderTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.deploymentDetailsTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageFooterTable)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageDetailTable,
            this.pageHeaderLine2});
            this.Detail.Dpi = 100F;
            this.Detail.HeightF = 70F;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // pageDetailTable
            // 
            this.pageDetailTable.Dpi = 100F;
            this.pageDetailTable.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.pageDetailTable.Name = "pageDetailTable";
            this.pageDetailTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.scheduleSummaryRow1,
            this.scheduleSummaryRow2,
            this.scheduleSummaryRow3});
            this.pageDetailTable.SizeF = new System.Drawing.SizeF(692.0001F, 60F);
            // 
            // scheduleSummaryRow1
            // 
            this.scheduleSummaryRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.scheduleNameLabel,
            this.scheduleNameField,
            this.scheduleStartedLabel,
            this.scheduleStartedField});
            this.scheduleSummaryRow1.Dpi = 100F;
            this.scheduleSummaryRow1.Name = "scheduleSummaryRow1";
            this.scheduleSummaryRow1.Weight = 0.8D;
            // 
            // scheduleNameLabel
            // 
            this.scheduleNameLabel.Dpi = 100F;
            this.scheduleNameLabel.Name = "scheduleNameLabel";
            this.scheduleNameLabel.StyleName = "boldFieldStyle";
            this.scheduleNameLabel.Text = "Schedule";
            this.scheduleNameLabel.Weight = 0.57803458011436165D;
            // 
            // scheduleNameField
            // 
            this.scheduleNameField.Dpi = 100F;
            this.scheduleNameField.Name = "scheduleNameField";
            this.scheduleNameField.StyleName = "oddRowStyle";
            this.scheduleNameField.Text = "[Id] - [Schedule]";
            this.scheduleNameField.Weight = 1.4219654198856384D;
            // 
            // scheduleStartedLabel
            // 
            this.scheduleStartedLabel.Dpi = 100F;
            this.scheduleStartedLabel.Name = "scheduleStartedLabel";
            this.scheduleStartedLabel.StyleName = "boldFieldStyle";
            this.scheduleStartedLabel.Text = "Started";
            this.scheduleStartedLabel.Weight = 0.57803458011436165D;
            // 
            // scheduleStartedField
            // 
            this.scheduleStartedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.Started")});
            this.scheduleStartedField.Dpi = 100F;
            this.scheduleStartedField.Name = "scheduleStartedField";
            this.scheduleStartedField.StyleName = "oddRowStyle";
            this.scheduleStartedField.Text = "scheduleStartedField";
            this.scheduleStartedField.Weight = 1.4219654198856384D;
            // 
            // scheduleSummaryRow2
            // 
            this.scheduleSummaryRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.scheduleSuccessRateLabel,
            this.scheduleSuccessRateField,
            this.scheduleFinishedLabel,
            this.scheduleFinishedField});
            this.scheduleSummaryRow2.Dpi = 100F;
            this.scheduleSummaryRow2.Name = "scheduleSummaryRow2";
            this.scheduleSummaryRow2.Weight = 0.8D;
            // 
            // scheduleSuccessRateLabel
            // 
            this.scheduleSuccessRateLabel.Dpi = 100F;
            this.scheduleSuccessRateLabel.Name = "scheduleSuccessRateLabel";
            this.scheduleSuccessRateLabel.StyleName = "boldFieldStyle";
            this.scheduleSuccessRateLabel.Text = "Success Rate";
            this.scheduleSuccessRateLabel.Weight = 0.57803458011436165D;
            // 
            // scheduleSuccessRateField
            // 
            this.scheduleSuccessRateField.Dpi = 100F;
            this.scheduleSuccessRateField.Name = "scheduleSuccessRateField";
            this.scheduleSuccessRateField.StyleName = "oddRowStyle";
            this.scheduleSuccessRateField.Text = "[SuccessRate] ([SuccessCount] of [ComputerCount])";
            this.scheduleSuccessRateField.Weight = 1.4219654198856384D;
            // 
            // scheduleFinishedLabel
            // 
            this.scheduleFinishedLabel.Dpi = 100F;
            this.scheduleFinishedLabel.Name = "scheduleFinishedLabel";
            this.scheduleFinishedLabel.StyleName = "boldFieldStyle";
            this.scheduleFinishedLabel.Text = "Finished";
            this.scheduleFinishedLabel.Weight = 0.57803458011436165D;
            // 
            // scheduleFinishedField
            // 
            this.scheduleFinishedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.Finished")});
            this.scheduleFinishedField.Dpi = 100F;
            this.scheduleFinishedField.Name = "scheduleFinishedField";
            this.scheduleFinishedField.StyleName = "oddRowStyle";
            this.scheduleFinishedField.Text = "scheduleFinishedField";
            this.scheduleFinishedField.Weight = 1.4219654198856384D;
            // 
            // scheduleSummaryRow3
            // 
            this.scheduleSummaryRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell25,
            this.xrTableCell26,
            this.scheduleElapsedLabel,
            this.scheduleElapsedField});
            this.scheduleSummaryRow3.Dpi = 100F;
            this.scheduleSummaryRow3.Name = "scheduleSummaryRow3";
            this.scheduleSummaryRow3.Weight = 0.8D;
            // 
            // xrTableCell25
            // 
            this.xrTableCell25.Dpi = 100F;
            this.xrTableCell25.Name = "xrTableCell25";
            this.xrTableCell25.StyleName = "boldFieldStyle";
            this.xrTableCell25.Visible = false;
            this.xrTableCell25.Weight = 0.57803458011436165D;
            // 
            // xrTableCell26
            // 
            this.xrTableCell26.Dpi = 100F;
            this.xrTableCell26.Name = "xrTableCell26";
            this.xrTableCell26.StyleName = "oddRowStyle";
            this.xrTableCell26.Visible = false;
            this.xrTableCell26.Weight = 1.4219654198856384D;
            // 
            // scheduleElapsedLabel
            // 
            this.scheduleElapsedLabel.Dpi = 100F;
            this.scheduleElapsedLabel.Name = "scheduleElapsedLabel";
            this.scheduleElapsedLabel.StyleName = "boldFieldStyle";
            this.scheduleElapsedLabel.Text = "Elapsed";
            this.scheduleElapsedLabel.Weight = 0.57803458011436165D;
            // 
            // scheduleElapsedField
            // 
            this.scheduleElapsedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.Elapsed")});
            this.scheduleElapsedField.Dpi = 100F;
            this.scheduleElapsedField.Name = "scheduleElapsedField";
            this.scheduleElapsedField.StyleName = "oddRowStyle";
            this.scheduleElapsedField.Text = "scheduleElapsedField";
            this.scheduleElapsedField.Weight = 1.4219654198856384D;
            // 
            // pageHeaderLine2
            // 
            this.pageHeaderLine2.Dpi = 100F;
            this.pageHeaderLine2.LocationFloat = new DevExpress.Utils.PointFloat(0F, 60.00001F);
            this.pageHeaderLine2.Name = "pageHeaderLine2";
            this.pageHeaderLine2.SizeF = new System.Drawing.SizeF(692.0001F, 9.999992F);
            this.pageHeaderLine2.StyleName = "lineStyle";
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 100F;
            this.TopMargin.HeightF = 100F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 100F;
            this.BottomMargin.HeightF = 100F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // PageHeader
            // 
            this.PageHeader.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageHeaderTable,
            this.pageHeaderTextLabel});
            this.PageHeader.Dpi = 100F;
            this.PageHeader.HeightF = 88.00002F;
            this.PageHeader.Name = "PageHeader";
            // 
            // pageHeaderTable
            // 
            this.pageHeaderTable.Dpi = 100F;
            this.pageHeaderTable.LocationFloat = new DevExpress.Utils.PointFloat(0F, 2.000014F);
            this.pageHeaderTable.Name = "pageHeaderTable";
            this.pageHeaderTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow1,
            this.xrTableRow2,
            this.xrTableRow3});
            this.pageHeaderTable.SizeF = new System.Drawing.SizeF(692F, 86F);
            // 
            // xrTableRow1
            // 
            this.xrTableRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell1});
            this.xrTableRow1.Dpi = 100F;
            this.xrTableRow1.Name = "xrTableRow1";
            this.xrTableRow1.Weight = 1.0909093746469778D;
            // 
            // xrTableCell1
            // 
            this.xrTableCell1.Dpi = 100F;
            this.xrTableCell1.Name = "xrTableCell1";
            this.xrTableCell1.StyleName = "pageHeaderStyle";
            this.xrTableCell1.Text = "[DeployedSchedule.Id] - [DeployedSchedule.Schedule]";
            this.xrTableCell1.Weight = 2.9783549732483378D;
            // 
            // xrTableRow2
            // 
            this.xrTableRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell3,
            this.pageHeaderDateTimeCell});
            this.xrTableRow2.Dpi = 100F;
            this.xrTableRow2.Name = "xrTableRow2";
            this.xrTableRow2.Weight = 0.6363638018774038D;
            // 
            // xrTableCell3
            // 
            this.xrTableCell3.Dpi = 100F;
            this.xrTableCell3.Name = "xrTableCell3";
            this.xrTableCell3.StyleName = "pageHeaderSubTitleStyle";
            this.xrTableCell3.Text = "Schedule Details - [Parameters.definitionNameParameter]";
            this.xrTableCell3.Weight = 1.9913420409779314D;
            // 
            // pageHeaderDateTimeCell
            // 
            this.pageHeaderDateTimeCell.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding(this.dateTimeParameter, "Text", "")});
            this.pageHeaderDateTimeCell.Dpi = 100F;
            this.pageHeaderDateTimeCell.Name = "pageHeaderDateTimeCell";
            this.pageHeaderDateTimeCell.StyleName = "textRightJustifiedStyle";
            this.pageHeaderDateTimeCell.Text = "pageHeaderDateTimeCell";
            this.pageHeaderDateTimeCell.Weight = 0.9870129322704067D;
            // 
            // xrTableRow3
            // 
            this.xrTableRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell2});
            this.xrTableRow3.Dpi = 100F;
            this.xrTableRow3.Name = "xrTableRow3";
            this.xrTableRow3.Weight = 0.22727278638478715D;
            // 
            // xrTableCell2
            // 
            this.xrTableCell2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageHeaderLine1});
            this.xrTableCell2.Dpi = 100F;
            this.xrTableCell2.Name = "xrTableCell2";
            this.xrTableCell2.Text = "xrTableCell2";
            this.xrTableCell2.Weight = 2.9783549732483383D;
            // 
            // pageHeaderLine1
            // 
            this.pageHeaderLine1.Dpi = 100F;
            this.pageHeaderLine1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.pageHeaderLine1.Name = "pageHeaderLine1";
            this.pageHeaderLine1.SizeF = new System.Drawing.SizeF(692.0001F, 9.999992F);
            this.pageHeaderLine1.StyleName = "lineStyle";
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
            this.pageHeaderTextLabel.StylePriority.UseTextAlignment = false;
            this.pageHeaderTextLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // ds
            // 
            this.ds.DataSource = typeof(QuabeNix.ZALVOTODeploy.Reports.ScheduleDeploymentsReportDataSet);
            this.ds.Name = "ds";
            // 
            // deploymentDetailsReport
            // 
            this.deploymentDetailsReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail2,
            this.deploymentComputersReport,
            this.GroupHeader2});
            this.deploymentDetailsReport.DataMember = "DeployedSchedule.ScheduleDeployments";
            this.deploymentDetailsReport.DataSource = this.ds;
            this.deploymentDetailsReport.Dpi = 100F;
            this.deploymentDetailsReport.Level = 0;
            this.deploymentDetailsReport.Name = "deploymentDetailsReport";
            // 
            // Detail2
            // 
            this.Detail2.Dpi = 100F;
            this.Detail2.HeightF = 0F;
            this.Detail2.KeepTogether = true;
            this.Detail2.KeepTogetherWithDetailReports = true;
            this.Detail2.Name = "Detail2";
            // 
            // deploymentComputersReport
            // 
            this.deploymentComputersReport.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.computersDetail,
            this.GroupHeader1,
            this.GroupFooter1});
            this.deploymentComputersReport.DataMember = "DeployedSchedule.ScheduleDeployments.DeploymentComputers";
            this.deploymentComputersReport.DataSource = this.ds;
            this.deploymentComputersReport.Dpi = 100F;
            this.deploymentComputersReport.Level = 0;
            this.deploymentComputersReport.Name = "deploymentComputersReport";
            // 
            // computersDetail
            // 
            this.computersDetail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.computerDetailsTable});
            this.computersDetail.Dpi = 100F;
            this.computersDetail.HeightF = 40F;
            this.computersDetail.KeepTogether = true;
            this.computersDetail.Name = "computersDetail";
            // 
            // computerDetailsTable
            // 
            this.computerDetailsTable.Dpi = 100F;
            this.computerDetailsTable.EvenStyleName = "evenRowStyle";
            this.computerDetailsTable.LocationFloat = new DevExpress.Utils.PointFloat(25F, 0F);
            this.computerDetailsTable.Name = "computerDetailsTable";
            this.computerDetailsTable.OddStyleName = "oddRowStyle";
            this.computerDetailsTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.computerDetailRow1,
            this.computerDetailRow2});
            this.computerDetailsTable.SizeF = new System.Drawing.SizeF(667F, 40F);
            this.computerDetailsTable.StyleName = "detailTableStyle";
            // 
            // computerDetailRow1
            // 
            this.computerDetailRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell33,
            this.xrTableCell38,
            this.xrTableCell39});
            this.computerDetailRow1.Dpi = 100F;
            this.computerDetailRow1.Name = "computerDetailRow1";
            this.computerDetailRow1.Weight = 0.8D;
            // 
            // xrTableCell33
            // 
            this.xrTableCell33.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCell33.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.Name")});
            this.xrTableCell33.Dpi = 100F;
            this.xrTableCell33.Name = "xrTableCell33";
            this.xrTableCell33.StylePriority.UseBorders = false;
            this.xrTableCell33.Text = "xrTableCell33";
            this.xrTableCell33.Weight = 2.763005448445628D;
            // 
            // xrTableCell38
            // 
            this.xrTableCell38.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCell38.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.Status")});
            this.xrTableCell38.Dpi = 100F;
            this.xrTableCell38.Name = "xrTableCell38";
            this.xrTableCell38.StylePriority.UseBorders = false;
            this.xrTableCell38.Text = "xrTableCell38";
            this.xrTableCell38.Weight = 0.5780346310976386D;
            // 
            // xrTableCell39
            // 
            this.xrTableCell39.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCell39.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.Steps")});
            this.xrTableCell39.Dpi = 100F;
            this.xrTableCell39.Name = "xrTableCell39";
            this.xrTableCell39.StylePriority.UseBorders = false;
            this.xrTableCell39.Text = "xrTableCell39";
            this.xrTableCell39.Weight = 0.6589599204567336D;
            // 
            // computerDetailRow2
            // 
            this.computerDetailRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.startedFieldDetail,
            this.finishedFieldDetail,
            this.runTimeFieldDetail,
            this.errorFieldDetail});
            this.computerDetailRow2.Dpi = 100F;
            this.computerDetailRow2.Name = "computerDetailRow2";
            this.computerDetailRow2.Weight = 1D;
            // 
            // startedFieldDetail
            // 
            this.startedFieldDetail.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.startedFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.Started")});
            this.startedFieldDetail.Dpi = 100F;
            this.startedFieldDetail.Name = "startedFieldDetail";
            this.startedFieldDetail.StylePriority.UseBorders = false;
            this.startedFieldDetail.Text = "startedFieldDetail";
            this.startedFieldDetail.Weight = 0.6957399247839939D;
            // 
            // finishedFieldDetail
            // 
            this.finishedFieldDetail.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.finishedFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.Finished")});
            this.finishedFieldDetail.Dpi = 100F;
            this.finishedFieldDetail.Name = "finishedFieldDetail";
            this.finishedFieldDetail.StylePriority.UseBorders = false;
            this.finishedFieldDetail.Text = "finishedFieldDetail";
            this.finishedFieldDetail.Weight = 0.6957399247839939D;
            // 
            // runTimeFieldDetail
            // 
            this.runTimeFieldDetail.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.runTimeFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.ElapsedTime")});
            this.runTimeFieldDetail.Dpi = 100F;
            this.runTimeFieldDetail.Name = "runTimeFieldDetail";
            this.runTimeFieldDetail.StylePriority.UseBorders = false;
            this.runTimeFieldDetail.Text = "runTimeFieldDetail";
            this.runTimeFieldDetail.Weight = 0.3826569012938783D;
            // 
            // errorFieldDetail
            // 
            this.errorFieldDetail.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.errorFieldDetail.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.DeploymentComputers.Error")});
            this.errorFieldDetail.Dpi = 100F;
            this.errorFieldDetail.Name = "errorFieldDetail";
            this.errorFieldDetail.StylePriority.UseBorders = false;
            this.errorFieldDetail.Text = "errorFieldDetail";
            this.errorFieldDetail.Weight = 1.2349383371981046D;
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.computersHeaderTable});
            this.GroupHeader1.Dpi = 100F;
            this.GroupHeader1.HeightF = 50F;
            this.GroupHeader1.KeepTogether = true;
            this.GroupHeader1.Name = "GroupHeader1";
            this.GroupHeader1.RepeatEveryPage = true;
            // 
            // computersHeaderTable
            // 
            this.computersHeaderTable.Dpi = 100F;
            this.computersHeaderTable.LocationFloat = new DevExpress.Utils.PointFloat(25F, 0F);
            this.computersHeaderTable.Name = "computersHeaderTable";
            this.computersHeaderTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.computerHeaderRow1,
            this.computerHeaderRow2});
            this.computersHeaderTable.SizeF = new System.Drawing.SizeF(667F, 50F);
            this.computersHeaderTable.StyleName = "headerTableStyle";
            // 
            // computerHeaderRow1
            // 
            this.computerHeaderRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell30,
            this.xrTableCell31,
            this.xrTableCell32});
            this.computerHeaderRow1.Dpi = 100F;
            this.computerHeaderRow1.Name = "computerHeaderRow1";
            this.computerHeaderRow1.Weight = 1D;
            // 
            // xrTableCell30
            // 
            this.xrTableCell30.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCell30.Dpi = 100F;
            this.xrTableCell30.Name = "xrTableCell30";
            this.xrTableCell30.StylePriority.UseBorders = false;
            this.xrTableCell30.Text = "Name";
            this.xrTableCell30.Weight = 2.0785229002772456D;
            // 
            // xrTableCell31
            // 
            this.xrTableCell31.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCell31.Dpi = 100F;
            this.xrTableCell31.Name = "xrTableCell31";
            this.xrTableCell31.StylePriority.UseBorders = false;
            this.xrTableCell31.Text = "Status";
            this.xrTableCell31.Weight = 0.43483743008001596D;
            // 
            // xrTableCell32
            // 
            this.xrTableCell32.Borders = DevExpress.XtraPrinting.BorderSide.All;
            this.xrTableCell32.Dpi = 100F;
            this.xrTableCell32.Name = "xrTableCell32";
            this.xrTableCell32.StylePriority.UseBorders = false;
            this.xrTableCell32.Text = "Steps";
            this.xrTableCell32.Weight = 0.4957147577027097D;
            // 
            // computerHeaderRow2
            // 
            this.computerHeaderRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.startedFieldHeader,
            this.finishedFieldHeader,
            this.runTimeFieldHeader,
            this.errorFieldHeader});
            this.computerHeaderRow2.Dpi = 100F;
            this.computerHeaderRow2.Name = "computerHeaderRow2";
            this.computerHeaderRow2.Weight = 1D;
            // 
            // startedFieldHeader
            // 
            this.startedFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.startedFieldHeader.Dpi = 100F;
            this.startedFieldHeader.Name = "startedFieldHeader";
            this.startedFieldHeader.StylePriority.UseBorders = false;
            this.startedFieldHeader.Text = "Started";
            this.startedFieldHeader.Weight = 0.6957399247839939D;
            // 
            // finishedFieldHeader
            // 
            this.finishedFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.finishedFieldHeader.Dpi = 100F;
            this.finishedFieldHeader.Name = "finishedFieldHeader";
            this.finishedFieldHeader.StylePriority.UseBorders = false;
            this.finishedFieldHeader.Text = "Finished";
            this.finishedFieldHeader.Weight = 0.6957399247839938D;
            // 
            // runTimeFieldHeader
            // 
            this.runTimeFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.runTimeFieldHeader.Dpi = 100F;
            this.runTimeFieldHeader.Name = "runTimeFieldHeader";
            this.runTimeFieldHeader.StylePriority.UseBorders = false;
            this.runTimeFieldHeader.Text = "Elapsed Time";
            this.runTimeFieldHeader.Weight = 0.3826569012938783D;
            // 
            // errorFieldHeader
            // 
            this.errorFieldHeader.Borders = DevExpress.XtraPrinting.BorderSide.Left | DevExpress.XtraPrinting.BorderSide.Right | DevExpress.XtraPrinting.BorderSide.Bottom;
            this.errorFieldHeader.Dpi = 100F;
            this.errorFieldHeader.Name = "errorFieldHeader";
            this.errorFieldHeader.StylePriority.UseBorders = false;
            this.errorFieldHeader.Text = "Error";
            this.errorFieldHeader.Weight = 1.2349383371981046D;
            // 
            // GroupFooter1
            // 
            this.GroupFooter1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.footerLine});
            this.GroupFooter1.Dpi = 100F;
            this.GroupFooter1.HeightF = 16F;
            this.GroupFooter1.KeepTogether = true;
            this.GroupFooter1.Name = "GroupFooter1";
            // 
            // footerLine
            // 
            this.footerLine.Dpi = 100F;
            this.footerLine.LocationFloat = new DevExpress.Utils.PointFloat(25F, 0F);
            this.footerLine.Name = "footerLine";
            this.footerLine.SizeF = new System.Drawing.SizeF(667F, 5F);
            this.footerLine.StyleName = "lineStyle";
            // 
            // GroupHeader2
            // 
            this.GroupHeader2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.deploymentDetailsTable});
            this.GroupHeader2.Dpi = 100F;
            this.GroupHeader2.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("DeploymentId", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.GroupHeader2.HeightF = 90F;
            this.GroupHeader2.KeepTogether = true;
            this.GroupHeader2.Name = "GroupHeader2";
            this.GroupHeader2.PageBreak = DevExpress.XtraReports.UI.PageBreak.AfterBand;
            this.GroupHeader2.RepeatEveryPage = true;
            // 
            // deploymentDetailsTable
            // 
            this.deploymentDetailsTable.Dpi = 100F;
            this.deploymentDetailsTable.LocationFloat = new DevExpress.Utils.PointFloat(25F, 0F);
            this.deploymentDetailsTable.Name = "deploymentDetailsTable";
            this.deploymentDetailsTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.deploymentSummaryRow1,
            this.deploymentSummaryRow2,
            this.deploymentSummaryRow3,
            this.deploymentSummaryRow4,
            this.deploymentSummaryRow4a,
            this.deploymentSummaryRow5});
            this.deploymentDetailsTable.SizeF = new System.Drawing.SizeF(667F, 90F);
            // 
            // deploymentSummaryRow1
            // 
            this.deploymentSummaryRow1.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell4,
            this.xrTableCell5});
            this.deploymentSummaryRow1.Dpi = 100F;
            this.deploymentSummaryRow1.Name = "deploymentSummaryRow1";
            this.deploymentSummaryRow1.Weight = 0.8D;
            // 
            // xrTableCell4
            // 
            this.xrTableCell4.Dpi = 100F;
            this.xrTableCell4.Name = "xrTableCell4";
            this.xrTableCell4.StyleName = "boldFieldStyle";
            this.xrTableCell4.Text = "Package";
            this.xrTableCell4.Weight = 0.43352597332322906D;
            // 
            // xrTableCell5
            // 
            this.xrTableCell5.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.Package")});
            this.xrTableCell5.Dpi = 100F;
            this.xrTableCell5.Name = "xrTableCell5";
            this.xrTableCell5.StyleName = "oddRowStyle";
            this.xrTableCell5.Text = "xrTableCell5";
            this.xrTableCell5.Weight = 2.5664737620735156D;
            // 
            // deploymentSummaryRow2
            // 
            this.deploymentSummaryRow2.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.deploymentPackageLabel,
            this.deploymentPackageField,
            this.deploymentUserLabel,
            this.deploymentUserField});
            this.deploymentSummaryRow2.Dpi = 100F;
            this.deploymentSummaryRow2.Name = "deploymentSummaryRow2";
            this.deploymentSummaryRow2.Weight = 0.8D;
            // 
            // deploymentPackageLabel
            // 
            this.deploymentPackageLabel.Dpi = 100F;
            this.deploymentPackageLabel.Name = "deploymentPackageLabel";
            this.deploymentPackageLabel.StyleName = "boldFieldStyle";
            this.deploymentPackageLabel.Text = "Package";
            this.deploymentPackageLabel.Weight = 0.43352597332322906D;
            // 
            // deploymentPackageField
            // 
            this.deploymentPackageField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.Package")});
            this.deploymentPackageField.Dpi = 100F;
            this.deploymentPackageField.Name = "deploymentPackageField";
            this.deploymentPackageField.StyleName = "oddRowStyle";
            this.deploymentPackageField.Text = "deploymentPackageField";
            this.deploymentPackageField.Weight = 1.0664738943751433D;
            // 
            // deploymentUserLabel
            // 
            this.deploymentUserLabel.Dpi = 100F;
            this.deploymentUserLabel.Name = "deploymentUserLabel";
            this.deploymentUserLabel.StyleName = "boldFieldStyle";
            this.deploymentUserLabel.Text = "User";
            this.deploymentUserLabel.Weight = 0.433525973323229D;
            // 
            // deploymentUserField
            // 
            this.deploymentUserField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.User")});
            this.deploymentUserField.Dpi = 100F;
            this.deploymentUserField.Name = "deploymentUserField";
            this.deploymentUserField.StyleName = "oddRowStyle";
            this.deploymentUserField.Text = "deploymentUserField";
            this.deploymentUserField.Weight = 1.0664738943751433D;
            // 
            // deploymentSummaryRow4a
            // 
            this.deploymentSummaryRow4a.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.deploymentPackageVersionLabel,
            this.deploymentPackageVersionField});
            this.deploymentSummaryRow4a.Dpi = 100F;
            this.deploymentSummaryRow4a.Name = "deploymentSummaryRow4a";
            this.deploymentSummaryRow4a.Weight = 0.8D;
            // 
            // deploymentPackageVersionLabel
            // 
            this.deploymentPackageVersionLabel.Dpi = 100F;
            this.deploymentPackageVersionLabel.Name = "deploymentPackageVersionLabel";
            this.deploymentPackageVersionLabel.StyleName = "boldFieldStyle";
            this.deploymentPackageVersionLabel.Text = "Version";
            this.deploymentPackageVersionLabel.Weight = 0.43352597332322906D;
            // 
            // deploymentPackageVersionField
            // 
            this.deploymentPackageVersionField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.PackageVersion")});
            this.deploymentPackageVersionField.Dpi = 100F;
            this.deploymentPackageVersionField.Name = "deploymentPackageVersionField";
            this.deploymentPackageVersionField.StyleName = "oddRowStyle";
            this.deploymentPackageVersionField.Text = "deploymentPackageVersionField";
            this.deploymentPackageVersionField.Weight = 1.0664738943751433D;
            // 
            // deploymentSummaryRow3
            // 
            this.deploymentSummaryRow3.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.deploymentStartedLabel,
            this.deploymentStartedField,
            this.deploymentFinishedLabel,
            this.deploymentFinishedField});
            this.deploymentSummaryRow3.Dpi = 100F;
            this.deploymentSummaryRow3.Name = "deploymentSummaryRow3";
            this.deploymentSummaryRow3.Weight = 0.8D;
            // 
            // deploymentStartedLabel
            // 
            this.deploymentStartedLabel.Dpi = 100F;
            this.deploymentStartedLabel.Name = "deploymentStartedLabel";
            this.deploymentStartedLabel.StyleName = "boldFieldStyle";
            this.deploymentStartedLabel.Text = "Started";
            this.deploymentStartedLabel.Weight = 0.43352597332322906D;
            // 
            // deploymentStartedField
            // 
            this.deploymentStartedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.Started")});
            this.deploymentStartedField.Dpi = 100F;
            this.deploymentStartedField.Name = "deploymentStartedField";
            this.deploymentStartedField.StyleName = "oddRowStyle";
            this.deploymentStartedField.Text = "deploymentStartedField";
            this.deploymentStartedField.Weight = 1.0664738943751433D;
            // 
            // deploymentFinishedLabel
            // 
            this.deploymentFinishedLabel.Dpi = 100F;
            this.deploymentFinishedLabel.Name = "deploymentFinishedLabel";
            this.deploymentFinishedLabel.StyleName = "boldFieldStyle";
            this.deploymentFinishedLabel.Text = "Finished";
            this.deploymentFinishedLabel.Weight = 0.43352597332322906D;
            // 
            // deploymentFinishedField
            // 
            this.deploymentFinishedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.Finished")});
            this.deploymentFinishedField.Dpi = 100F;
            this.deploymentFinishedField.Name = "deploymentFinishedField";
            this.deploymentFinishedField.StyleName = "oddRowStyle";
            this.deploymentFinishedField.Text = "deploymentFinishedField";
            this.deploymentFinishedField.Weight = 1.0664738943751435D;
            // 
            // deploymentSummaryRow4
            // 
            this.deploymentSummaryRow4.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.deploymentSuccessRateLabel,
            this.deploymentSuccessRateField,
            this.deploymentElapsedLabel,
            this.deploymentElapsedField});
            this.deploymentSummaryRow4.Dpi = 100F;
            this.deploymentSummaryRow4.Name = "deploymentSummaryRow4";
            this.deploymentSummaryRow4.Weight = 0.8D;
            // 
            // deploymentSuccessRateLabel
            // 
            this.deploymentSuccessRateLabel.Dpi = 100F;
            this.deploymentSuccessRateLabel.Name = "deploymentSuccessRateLabel";
            this.deploymentSuccessRateLabel.StyleName = "boldFieldStyle";
            this.deploymentSuccessRateLabel.Text = "Success Rate";
            this.deploymentSuccessRateLabel.Weight = 0.43352597332322906D;
            // 
            // deploymentSuccessRateField
            // 
            this.deploymentSuccessRateField.Dpi = 100F;
            this.deploymentSuccessRateField.Name = "deploymentSuccessRateField";
            this.deploymentSuccessRateField.StyleName = "oddRowStyle";
            this.deploymentSuccessRateField.Text = "[SuccessRate] ([SuccessCount] / [ComputerCount])";
            this.deploymentSuccessRateField.Weight = 1.0664738943751433D;
            // 
            // deploymentElapsedLabel
            // 
            this.deploymentElapsedLabel.Dpi = 100F;
            this.deploymentElapsedLabel.Name = "deploymentElapsedLabel";
            this.deploymentElapsedLabel.StyleName = "boldFieldStyle";
            this.deploymentElapsedLabel.Text = "Elapsed";
            this.deploymentElapsedLabel.Weight = 0.43352597332322906D;
            // 
            // deploymentElapsedField
            // 
            this.deploymentElapsedField.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding("Text", null, "DeployedSchedule.ScheduleDeployments.Elapsed")});
            this.deploymentElapsedField.Dpi = 100F;
            this.deploymentElapsedField.Name = "deploymentElapsedField";
            this.deploymentElapsedField.StyleName = "oddRowStyle";
            this.deploymentElapsedField.Text = "deploymentElapsedField";
            this.deploymentElapsedField.Weight = 1.0664738943751435D;
            // 
            // deploymentSummaryRow5
            // 
            this.deploymentSummaryRow5.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.xrTableCell12});
            this.deploymentSummaryRow5.Dpi = 100F;
            this.deploymentSummaryRow5.Name = "deploymentSummaryRow5";
            this.deploymentSummaryRow5.Weight = 0.4D;
            // 
            // xrTableCell12
            // 
            this.xrTableCell12.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.deploymentDetailsLine});
            this.xrTableCell12.Dpi = 100F;
            this.xrTableCell12.Name = "xrTableCell12";
            this.xrTableCell12.Text = "xrTableCell12";
            this.xrTableCell12.Weight = 2.9999997353967447D;
            // 
            // deploymentDetailsLine
            // 
            this.deploymentDetailsLine.Dpi = 100F;
            this.deploymentDetailsLine.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.deploymentDetailsLine.Name = "deploymentDetailsLine";
            this.deploymentDetailsLine.SizeF = new System.Drawing.SizeF(667F, 10F);
            this.deploymentDetailsLine.StyleName = "lineStyle";
            // 
            // PageFooter
            // 
            this.PageFooter.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageFooterTextLabel,
            this.pageFooterTable});
            this.PageFooter.Dpi = 100F;
            this.PageFooter.HeightF = 32.2F;
            this.PageFooter.Name = "PageFooter";
            // 
            // pageFooterTextLabel
            // 
            this.pageFooterTextLabel.DataBindings.AddRange(new DevExpress.XtraReports.UI.XRBinding[] {
            new DevExpress.XtraReports.UI.XRBinding(this.footerTextParameter, "Text", "")});
            this.pageFooterTextLabel.Dpi = 100F;
            this.pageFooterTextLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 30.2F);
            this.pageFooterTextLabel.Name = "pageFooterTextLabel";
            this.pageFooterTextLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.pageFooterTextLabel.SizeF = new System.Drawing.SizeF(692F, 2F);
            this.pageFooterTextLabel.StyleName = "pageFooterTextStyle";
            this.pageFooterTextLabel.StylePriority.UseTextAlignment = false;
            this.pageFooterTextLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // pageFooterTable
            // 
            this.pageFooterTable.Dpi = 100F;
            this.pageFooterTable.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.pageFooterTable.Name = "pageFooterTable";
            this.pageFooterTable.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.xrTableRow16});
            this.pageFooterTable.SizeF = new System.Drawing.SizeF(691.9998F, 20F);
            // 
            // xrTableRow16
            // 
            this.xrTableRow16.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.pageFooterUserNameCell,
            this.pageFooterPageNumberCell});
            this.xrTableRow16.Dpi = 100F;
            this.xrTableRow16.Name = "xrTableRow16";
            this.xrTableRow16.Weight = 0.8D;
            // 
            // pageFooterUserNameCell
            // 
            this.pageFooterUserNameCell.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageFooterUserNameLabel});
            this.pageFooterUserNameCell.Dpi = 100F;
            this.pageFooterUserNameCell.Name = "pageFooterUserNameCell";
            this.pageFooterUserNameCell.Text = "pageFooterUserNameCell";
            this.pageFooterUserNameCell.Weight = 1D;
            // 
            // pageFooterUserNameLabel
            // 
            this.pageFooterUserNameLabel.Dpi = 100F;
            this.pageFooterUserNameLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.pageFooterUserNameLabel.Name = "pageFooterUserNameLabel";
            this.pageFooterUserNameLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.pageFooterUserNameLabel.PageInfo = DevExpress.XtraPrinting.PageInfo.UserName;
            this.pageFooterUserNameLabel.SizeF = new System.Drawing.SizeF(345.9995F, 20F);
            this.pageFooterUserNameLabel.StyleName = "textLeftJustifiedStyle";
            // 
            // pageFooterPageNumberCell
            // 
            this.pageFooterPageNumberCell.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.pageFooterPageNumberLabel});
            this.pageFooterPageNumberCell.Dpi = 100F;
            this.pageFooterPageNumberCell.Name = "pageFooterPageNumberCell";
            this.pageFooterPageNumberCell.Text = "pageFooterPageNumberCell";
            this.pageFooterPageNumberCell.Weight = 1D;
            // 
            // pageFooterPageNumberLabel
            // 
            this.pageFooterPageNumberLabel.Dpi = 100F;
            this.pageFooterPageNumberLabel.Format = "Page: {0} of {1}";
            this.pageFooterPageNumberLabel.LocationFloat = new DevExpress.Utils.PointFloat(3.999064F, 0F);
            this.pageFooterPageNumberLabel.Name = "pageFooterPageNumberLabel";
            this.pageFooterPageNumberLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(5, 5, 0, 0, 100F);
            this.pageFooterPageNumberLabel.SizeF = new System.Drawing.SizeF(342.0002F, 20F);
            this.pageFooterPageNumberLabel.StyleName = "textRightJustifiedStyle";
            this.pageFooterPageNumberLabel.StylePriority.UsePadding = false;
            // 
            // statusParameter
            // 
            this.statusParameter.Description = "Status";
            this.statusParameter.Name = "statusParameter";
            this.statusParameter.ValueInfo = "Successful and Failed";
            this.statusParameter.Visible = false;
            // 
            // ScheduleDeploymentsXtraReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.PageHeader,
            this.deploymentDetailsReport,
            this.PageFooter});
            this.ComponentStorage.AddRange(new System.ComponentModel.IComponent[] {
            this.ds});
            this.DataMember = "DeployedSchedule";
            this.DataSource = this.ds;
            this.Margins = new DevExpress.Drawing.DXMargins(79, 79, 100, 100);
            this.Parameters.AddRange(new DevExpress.XtraReports.Parameters.Parameter[] {
            this.footerTextParameter,
            this.headerTextParameter,
            this.dateTimeParameter,
            this.definitionNameParameter,
            this.statusParameter});
            this.StyleSheet.AddRange(this.GetAllStyles);
            this.Version = "15.2";
            ((System.ComponentModel.ISupportInitialize)(this.pageDetailTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageHeaderTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ds)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.computerDetailsTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.computersHeaderTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.deploymentDetailsTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pageFooterTable)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
        private DevExpress.DataAccess.ObjectBinding.ObjectDataSource ds;
        private DevExpress.XtraReports.UI.XRLabel pageHeaderTextLabel;
        private DevExpress.XtraReports.UI.XRTable pageHeaderTable;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
        private DevExpress.XtraReports.UI.XRTableCell pageHeaderDateTimeCell;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
        private DevExpress.XtraReports.UI.XRLine pageHeaderLine1;
        /// <summary>
        /// The per-deployment band. The constructor replaces its designer DataSource, and its
        /// current Package value drives the summary-row handlers.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand deploymentDetailsReport;
        private DevExpress.XtraReports.UI.DetailBand Detail2;
        private DevExpress.XtraReports.UI.XRTable deploymentDetailsTable;
        private DevExpress.XtraReports.UI.XRTableRow deploymentSummaryRow2;
        private DevExpress.XtraReports.UI.XRTableCell deploymentPackageLabel;
        private DevExpress.XtraReports.UI.XRTableCell deploymentUserField;
        private DevExpress.XtraReports.UI.XRTableRow deploymentSummaryRow3;
        private DevExpress.XtraReports.UI.XRTableCell deploymentStartedLabel;
        private DevExpress.XtraReports.UI.XRTableCell deploymentStartedField;
        private DevExpress.XtraReports.UI.XRTableCell deploymentFinishedLabel;
        private DevExpress.XtraReports.UI.XRTableCell deploymentFinishedField;
        private DevExpress.XtraReports.UI.XRTableRow deploymentSummaryRow4;
        private DevExpress.XtraReports.UI.XRTableCell deploymentSuccessRateLabel;
        private DevExpress.XtraReports.UI.XRTableCell deploymentSuccessRateField;
        private DevExpress.XtraReports.UI.XRTableCell deploymentElapsedLabel;
        private DevExpress.XtraReports.UI.XRTableCell deploymentElapsedField;
        private DevExpress.XtraReports.UI.XRTableCell deploymentPackageField;
        private DevExpress.XtraReports.UI.XRTableRow deploymentSummaryRow5;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell12;
        private DevExpress.XtraReports.UI.XRLine deploymentDetailsLine;
        private DevExpress.XtraReports.UI.XRTableCell deploymentUserLabel;
        private DevExpress.XtraReports.UI.XRTable pageDetailTable;
        private DevExpress.XtraReports.UI.XRTableRow scheduleSummaryRow1;
        private DevExpress.XtraReports.UI.XRTableCell scheduleNameLabel;
        private DevExpress.XtraReports.UI.XRTableCell scheduleNameField;
        private DevExpress.XtraReports.UI.XRTableCell scheduleStartedLabel;
        private DevExpress.XtraReports.UI.XRTableCell scheduleStartedField;
        private DevExpress.XtraReports.UI.XRTableRow scheduleSummaryRow2;
        private DevExpress.XtraReports.UI.XRTableCell scheduleSuccessRateLabel;
        private DevExpress.XtraReports.UI.XRTableCell scheduleSuccessRateField;
        private DevExpress.XtraReports.UI.XRTableCell scheduleFinishedLabel;
        private DevExpress.XtraReports.UI.XRTableCell scheduleFinishedField;
        private DevExpress.XtraReports.UI.XRTableRow scheduleSummaryRow3;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell25;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell26;
        private DevExpress.XtraReports.UI.XRTableCell scheduleElapsedLabel;
        private DevExpress.XtraReports.UI.XRTableCell scheduleElapsedField;
        private DevExpress.XtraReports.UI.XRLine pageHeaderLine2;
        /// <summary>
        /// The nested per-computer band. Filter sets its FilterString and its visibility.
        /// </summary>
        private DevExpress.XtraReports.UI.DetailReportBand deploymentComputersReport;
        private DevExpress.XtraReports.UI.DetailBand computersDetail;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;
        private DevExpress.XtraReports.UI.XRTable computersHeaderTable;
        private DevExpress.XtraReports.UI.XRTableRow computerHeaderRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell30;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell31;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell32;
        private DevExpress.XtraReports.UI.XRTable computerDetailsTable;
        private DevExpress.XtraReports.UI.XRTableRow computerDetailRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell33;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell38;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell39;
        private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
        private DevExpress.XtraReports.UI.XRLine footerLine;
        private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
        private DevExpress.XtraReports.UI.XRTable pageFooterTable;
        private DevExpress.XtraReports.UI.XRTableRow xrTableRow16;
        private DevExpress.XtraReports.UI.XRTableCell pageFooterUserNameCell;
        private DevExpress.XtraReports.UI.XRPageInfo pageFooterUserNameLabel;
        private DevExpress.XtraReports.UI.XRTableCell pageFooterPageNumberCell;
        private DevExpress.XtraReports.UI.XRPageInfo pageFooterPageNumberLabel;
        private DevExpress.XtraReports.UI.XRLabel pageFooterTextLabel;
        /// <summary>
        /// Filter sets this parameter to the display text of the status filter in use.
        /// </summary>
        private DevExpress.XtraReports.Parameters.Parameter statusParameter;
        private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader2;
        /// <summary>
        /// HideFields rebuilds the cells of this row and of computerDetailRow2 together.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow computerHeaderRow2;
        private DevExpress.XtraReports.UI.XRTableCell startedFieldHeader;
        private DevExpress.XtraReports.UI.XRTableCell finishedFieldHeader;
        private DevExpress.XtraReports.UI.XRTableCell runTimeFieldHeader;
        private DevExpress.XtraReports.UI.XRTableCell errorFieldHeader;
        private DevExpress.XtraReports.UI.XRTableRow computerDetailRow2;
        private DevExpress.XtraReports.UI.XRTableCell startedFieldDetail;
        private DevExpress.XtraReports.UI.XRTableCell finishedFieldDetail;
        private DevExpress.XtraReports.UI.XRTableCell runTimeFieldDetail;
        private DevExpress.XtraReports.UI.XRTableCell errorFieldDetail;
        /// <summary>
        /// The compact package row. The hide handler prints it only when the same package comes up
        /// again.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow deploymentSummaryRow1;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
        private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
        /// <summary>
        /// The version row. It uses the show handler and sits between row 4 and row 5, so it counts
        /// as the fourth controlled row in UpdateXRTableRows.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTableRow deploymentSummaryRow4a;
        private DevExpress.XtraReports.UI.XRTableCell deploymentPackageVersionLabel;
        private DevExpress.XtraReports.UI.XRTableCell deploymentPackageVersionField;

        #endregion
    }
}
