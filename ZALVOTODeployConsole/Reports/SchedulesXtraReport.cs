/*
 * Builds a printable schedule report from a collection of schedule view models, with one detail
 * block per schedule and optional sub-reports for targets (flat or expanded), packages and
 * triggers. The constructor creates a SchedulesReportDataSet, points the report and every
 * sub-report at it, subscribes to its completion event and only then starts loading. When loading
 * completes, the document is generated in the background and a one-shot timer publishes a loaded
 * notification a second later. A shared lock keeps completion handling and disposal from
 * overlapping, and a print definition can later switch sub-reports on or off.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using QuabeNix.Controls;
using QuabeNix.Output;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.Reports.DevEx;
using QuabeNix.Units;
using DevExpress.DataAccess.ObjectBinding;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;
using DevExpress.XtraReports.UI;

namespace QuabeNix.ZALVOTODeploy.Reports
{
  public class SchedulesXtraReport : AAXtraReportBase, IPrintSourceDefinitionUser
  {
    private IContainer components;
    private DetailBand Detail;
    private TopMarginBand TopMargin;
    private BottomMarginBand BottomMargin;
    /// <summary>
    /// Design-time source typed as SchedulesReportDataSet; the constructor replaces the report's
    /// DataSource with a live instance, so this one only carries the schema the bindings were
    /// designed against.
    /// </summary>
    private ObjectDataSource ds;
    private PageHeaderBand PageHeader;
    private XRLabel pageHeaderTextLabel;
    private XRTable scheduleDetailTable;
    private XRTableRow xrTableRow1;
    private XRTableCell xrTableCell1;
    private XRTableRow xrTableRow2;
    private XRTableCell xrTableCell3;
    private XRTableCell xrTableCell4;
    private XRTableRow xrTableRow3;
    private XRTableCell scheduleHeaderLineCell1;
    private XRTableRow xrTableRow4;
    private XRTableCell xrTableCell2;
    private XRTableCell xrTableCell6;
    private XRTableCell xrTableCell7;
    private XRTableCell xrTableCell8;
    private XRTableRow xrTableRow7;
    private XRTableCell scheduleHeaderLineCell2;
    private XRTableRow xrTableRow5;
    private XRTableCell xrTableCell9;
    private XRTableCell xrTableCell10;
    private XRTableCell xrTableCell11;
    private XRTableCell xrTableCell12;
    private XRLine scheduleHeaderLine1;
    private XRLine scheduleHeaderLine2;
    /// <summary>
    /// Lists targets flat as name and type rows; shown only when targets are included but not
    /// expanded.
    /// </summary>
    private DetailReportBand targetsDetailReport1;
    private DetailBand Detail1;
    private GroupHeaderBand GroupHeader1;
    private XRTable targetsHeaderTable;
    private XRTableRow xrTableRow6;
    private XRTableCell xrTableCell5;
    private XRTableCell xrTableCell13;
    private XRTable targetsDetailTable;
    private XRTableRow xrTableRow8;
    private XRTableCell xrTableCell14;
    private XRTableCell xrTableCell15;
    private PageFooterBand PageFooter;
    private XRTable pageFooterTable;
    private XRTableRow xrTableRow9;
    private XRTableCell pageFooterUserNameCell;
    private XRTableCell pageFooterPageNumberCell;
    private XRPageInfo pageFooterUserNameLabel;
    private XRPageInfo pageFooterPageNumberLabel;
    private XRLabel pageFooterTextLabel;
    /// <summary>
    /// Alternative targets view: one heading per parent with a nested list (targetsExDetailReport)
    /// of its expanded targets.
    /// </summary>
    private DetailReportBand targetsDetailReport2;
    private DetailBand Detail2;
    private DetailReportBand targetsExDetailReport;
    private DetailBand Detail3;
    private XRLabel targetsExHeaderLabel;
    private XRTable targetsExDetailTable;
    private XRTableRow xrTableRow10;
    private XRTableCell xrTableCell18;
    private GroupHeaderBand GroupHeader2;
    private XRTable targetsExHeaderTable;
    private XRTableRow xrTableRow11;
    private XRTableCell xrTableCell19;
    /// <summary>
    /// Has no data member and an empty zero-height detail; its group footer draws a separator line
    /// and it breaks the page before every entry except the first.
    /// </summary>
    private DetailReportBand DetailReport;
    private DetailBand Detail4;
    private GroupFooterBand GroupFooter2;
    private XRLine footerLine;
    private DetailReportBand packagesDetailReport;
    private DetailBand Detail6;
    private GroupHeaderBand GroupHeader3;
    private XRTable packagesHeaderTable;
    private XRTableRow xrTableRow12;
    private XRTableCell xrTableCell16;
    private XRTableCell xrTableCell17;
    private XRTable packagesDetailTable;
    private XRTableRow xrTableRow13;
    private XRTableCell xrTableCell20;
    private XRTableCell xrTableCell21;
    private XRLabel targetsHeaderLabel;
    private XRLabel packagesHeaderLabel;
    private DetailReportBand triggersDetailReport;
    private DetailBand Detail5;
    private XRTable triggersDetailTable;
    private XRTableRow xrTableRow15;
    private XRTableCell xrTableCell25;
    private XRTableCell xrTableCell26;
    private XRTableCell xrTableCell27;
    private GroupHeaderBand GroupHeader4;
    private XRLabel xrLabel1;
    private XRTable triggersHeaderTable;
    private XRTableRow xrTableRow14;
    private XRTableCell xrTableCell22;
    private XRTableCell xrTableCell24;
    private XRTableCell xrTableCell23;
    private XRTableRow xrTableRow16;
    private XRTableCell xrTableCell28;
    private XRTableCell xrTableCell29;
    private XRTable pageHeaderTable;

    /// <summary>
    /// One-shot timer that publishes _isLoadedChanged one second after the document has been
    /// generated.
    /// </summary>
    [NotNull] private readonly SafeDispatcherTimer _delayedLoading = new SafeDispatcherTimer();
    /// <summary>
    /// Shared by LoadingCompleted and OnDisposing so a completion cannot render a report that is
    /// being disposed.
    /// </summary>
    private readonly object _syncLock = new object();

    public SchedulesXtraReport(IEnumerable<ScheduleViewModel> schedules)
    {
      InitializeComponent();
      // Must precede the lines below: they copy this new DataSource into each sub-report,
      // replacing the design-time ds set in InitializeComponent.
      ReportDataSource = new SchedulesReportDataSet();
      targetsDetailReport1.DataSource = DataSource;
      targetsDetailReport2.DataSource = DataSource;
      targetsExDetailReport.DataSource = DataSource;
      packagesDetailReport.DataSource = DataSource;
      triggersDetailReport.DataSource = DataSource;
      // Subscribed before Load so the completion event cannot fire before a handler is attached.
      ReportDataSource.LoadingCompleted.Published += LoadingCompleted;

      // hide sub-reports
      HideControls(new ScheduleDetailReportDefinitionViewModel(new ScheduleDetailReportDefinition()));
      ReportDataSource.Load(schedules);

      // Tick fires a single time after one second, then stops.
      _delayedLoading.TickOnce = true;
      _delayedLoading.Interval = TimeSpan.FromSeconds(1);
      _delayedLoading.Tick.Published += (sender, args) => _isLoadedChanged.Publish(this, EventArgs.Empty);
    }

    private SchedulesReportDataSet ReportDataSource
    {
      // Null when DataSource holds anything other than a SchedulesReportDataSet.
      get { return DataSource as SchedulesReportDataSet; }
      set { DataSource = value; }
    }

    public override bool IsLoaded
    {
      // With no data set there is nothing to wait for, so the report counts as loaded.
      get { return (ReportDataSource == null) || ReportDataSource.IsLoaded; }
    }

    void IPrintSourceDefinitionUser.UseDefinition(IPrintSourceDefinition definition)
    {
      base.UseDefinition(definition);
      var scheduleDefinition = definition as ScheduleDetailReportDefinitionViewModel;
      // Definitions of other types keep the base behavior and leave sub-report visibility as it
      // was.
      if (scheduleDefinition == null)
      {
        return;
      }

      // hide sub-reports
      HideControls(scheduleDefinition);
    }

    protected override void Dispose(bool disposing)
    {
      // Disposed on both the disposing and finalizer paths; the component container only when
      // disposing.
      _delayedLoading.Dispose();

      if (disposing)
      {
        components?.Dispose();
      }

      base.Dispose(disposing);
    }

    private void HideControls(ScheduleDetailReportDefinitionViewModel scheduleDefinition)
    {
      // show or hide sub-reports accordingly
      targetsDetailReport1.Visible = scheduleDefinition.IncludeTargets && !scheduleDefinition.ExpandTargets;
      // The two target views are exclusive: IncludeTargets=true, ExpandTargets=true shows only the
      // expanded view; IncludeTargets=false hides both whatever ExpandTargets says.
      targetsDetailReport2.Visible = scheduleDefinition.IncludeTargets && scheduleDefinition.ExpandTargets;
      packagesDetailReport.Visible = scheduleDefinition.IncludePackages;
      triggersDetailReport.Visible = scheduleDefinition.ShowTriggerDetails;
    }

    private void LoadingCompleted(object sender, LoadingCompletedEventArgs loadingCompletedEventArgs)
    {
      lock (_syncLock)
      {
        // Loading may finish after the report was disposed; rendering then would use released
        // resources.
        if (IsDisposed)
        {
          return;
        }

        // Builds pages in the background, so the timer below starts before page generation is
        // necessarily finished.
        CreateDocument(true);
        _delayedLoading.Start();
      }
    }

    protected override void OnDisposing()
    {
      lock (_syncLock)
      {
        // Done under the lock so a completion already running finishes first, and any later one
        // finds IsDisposed set.
        ReportDataSource.LoadingCompleted.Published -= LoadingCompleted;
        base.OnDisposing();
      }
    }

    protected override void OnMarginOrSizeChanged(Size<DeciInch> size)
    {
      // Each full-width table and label is stretched to the new content width so columns keep
      // their proportional cell weights.
      pageHeaderTable.SetWidthSafely(size.Width);
      packagesDetailTable.SetWidthSafely(size.Width);
      packagesHeaderLabel.SetWidthSafely(size.Width);
      packagesHeaderTable.SetWidthSafely(size.Width);
      pageFooterTable.SetWidthSafely(size.Width);
      pageHeaderTextLabel.SetWidthSafely(size.Width);
      pageFooterTextLabel.SetWidthSafely(size.Width);
      scheduleDetailTable.SetWidthSafely(size.Width);
      targetsDetailTable.SetWidthSafely(size.Width);
      targetsHeaderTable.SetWidthSafely(size.Width);
      targetsHeaderLabel.SetWidthSafely(size.Width);
      targetsExDetailTable.SetWidthSafely(size.Width);
      targetsExHeaderLabel.SetWidthSafely(size.Width);
      targetsExHeaderTable.SetWidthSafely(size.Width);
      triggersDetailTable.SetWidthSafely(size.Width);
      triggersHeaderTable.SetWidthSafely(size.Width);

      // Controls embedded in table cells take their host cell's width instead of the page width.
      pageFooterPageNumberLabel.SetWidthSafely(pageFooterPageNumberCell);
      pageFooterUserNameLabel.SetWidthSafely(pageFooterUserNameCell);
      scheduleHeaderLine1.SetWidthSafely(scheduleHeaderLineCell1);
      scheduleHeaderLine2.SetWidthSafely(scheduleHeaderLineCell2);

      // Alignments come from the base class properties and are reapplied on each size or margin
      // change.
      pageHeaderTextLabel.SetTextAlignmentSafely(HeaderTextAlignment);
      pageFooterTextLabel.SetTextAlignmentSafely(FooterTextAlignment);
    }

    /// <summary>
    /// Designer layout: the Detail band repeats per schedule (DataMember "Schedules"), and the
    /// sub-reports print under it in Level order: flat targets, expanded targets, packages,
    /// triggers, then the separator report.
    /// </summary>
    private void InitializeComponent()
    {
      components = new Container();
      Detail = new DetailBand();
      scheduleDetailTable = new XRTable();
      xrTableRow1 = new XRTableRow();
      xrTableCell1 = new XRTableCell();
      xrTableRow2 = new XRTableRow();
      xrTableCell3 = new XRTableCell();
      xrTableCell4 = new XRTableCell();
      xrTableRow3 = new XRTableRow();
      scheduleHeaderLineCell1 = new XRTableCell();
      scheduleHeaderLine1 = new XRLine();
      xrTableRow4 = new XRTableRow();
      xrTableCell2 = new XRTableCell();
      xrTableCell6 = new XRTableCell();
      xrTableCell7 = new XRTableCell();
      xrTableCell8 = new XRTableCell();
      xrTableRow5 = new XRTableRow();
      xrTableCell9 = new XRTableCell();
      xrTableCell10 = new XRTableCell();
      xrTableCell11 = new XRTableCell();
      xrTableCell12 = new XRTableCell();
      xrTableRow16 = new XRTableRow();
      xrTableCell28 = new XRTableCell();
      xrTableCell29 = new XRTableCell();
      xrTableRow7 = new XRTableRow();
      scheduleHeaderLineCell2 = new XRTableCell();
      scheduleHeaderLine2 = new XRLine();
      TopMargin = new TopMarginBand();
      BottomMargin = new BottomMarginBand();
      PageHeader = new PageHeaderBand();
      pageHeaderTextLabel = new XRLabel();
      targetsDetailReport1 = new DetailReportBand();
      Detail1 = new DetailBand();
      targetsDetailTable = new XRTable();
      xrTableRow8 = new XRTableRow();
      xrTableCell14 = new XRTableCell();
      xrTableCell15 = new XRTableCell();
      GroupHeader1 = new GroupHeaderBand();
      targetsHeaderLabel = new XRLabel();
      targetsHeaderTable = new XRTable();
      xrTableRow6 = new XRTableRow();
      xrTableCell5 = new XRTableCell();
      xrTableCell13 = new XRTableCell();
      ds = new ObjectDataSource(components);
      PageFooter = new PageFooterBand();
      pageFooterTextLabel = new XRLabel();
      pageFooterTable = new XRTable();
      xrTableRow9 = new XRTableRow();
      pageFooterUserNameCell = new XRTableCell();
      pageFooterUserNameLabel = new XRPageInfo();
      pageFooterPageNumberCell = new XRTableCell();
      pageFooterPageNumberLabel = new XRPageInfo();
      targetsDetailReport2 = new DetailReportBand();
      Detail2 = new DetailBand();
      targetsExHeaderLabel = new XRLabel();
      targetsExDetailReport = new DetailReportBand();
      Detail3 = new DetailBand();
      targetsExDetailTable = new XRTable();
      xrTableRow10 = new XRTableRow();
      xrTableCell18 = new XRTableCell();
      GroupHeader2 = new GroupHeaderBand();
      targetsExHeaderTable = new XRTable();
      xrTableRow11 = new XRTableRow();
      xrTableCell19 = new XRTableCell();
      DetailReport = new DetailReportBand();
      Detail4 = new DetailBand();
      GroupFooter2 = new GroupFooterBand();
      footerLine = new XRLine();
      packagesDetailReport = new DetailReportBand();
      Detail6 = new DetailBand();
      packagesDetailTable = new XRTable();
      xrTableRow13 = new XRTableRow();
      xrTableCell20 = new XRTableCell();
      xrTableCell21 = new XRTableCell();
      GroupHeader3 = new GroupHeaderBand();
      packagesHeaderLabel = new XRLabel();
      packagesHeaderTable = new XRTable();
      xrTableRow12 = new XRTableRow();
      xrTableCell16 = new XRTableCell();
      xrTableCell17 = new XRTableCell();
      triggersDetailReport = new DetailReportBand();
      Detail5 = new DetailBand();
      triggersDetailTable = new XRTable();
      xrTableRow15 = new XRTableRow();
      xrTableCell25 = new XRTableCell();
      xrTableCell26 = new XRTableCell();
      xrTableCell27 = new XRTableCell();
      GroupHeader4 = new GroupHeaderBand();
      xrLabel1 = new XRLabel();
      triggersHeaderTable = new XRTable();
      xrTableRow14 = new XRTableRow();
      xrTableCell22 = new XRTableCell();
      xrTableCell24 = new XRTableCell();
      xrTableCell23 = new XRTableCell();
      pageHeaderTable = new XRTable();
      ((ISupportInitialize)scheduleDetailTable).BeginInit();
      ((ISupportInitialize)targetsDetailTable).BeginInit();
      ((ISupportInitialize)targetsHeaderTable).BeginInit();
      ((ISupportInitialize)ds).BeginInit();
      ((ISupportInitialize)pageFooterTable).BeginInit();
      ((ISupportInitialize)targetsExDetailTable).BeginInit();
      ((ISupportInitialize)targetsExHeaderTable).BeginInit();
      ((ISupportInitialize)packagesDetailTable).BeginInit();
      ((ISupportInitialize)packagesHeaderTable).BeginInit();
      ((ISupportInitialize)triggersDetailTable).BeginInit();
      ((ISupportInitialize)triggersHeaderTable).BeginInit();
      ((ISupportInitialize)pageHeaderTable).BeginInit();
      ((ISupportInitialize)this).BeginInit();

      // Detail
      Detail.Controls.AddRange(new XRControl[] { scheduleDetailTable });
      Detail.HeightF = 70F;
      Detail.KeepTogether = true;
      Detail.KeepTogetherWithDetailReports = true;
      Detail.Name = "Detail";
      Detail.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
      Detail.TextAlignment = TextAlignment.TopLeft;

      // scheduleDetailTable
      scheduleDetailTable.LocationFloat = new PointFloat(0F, 0F);
      scheduleDetailTable.Name = "scheduleDetailTable";
      scheduleDetailTable.Rows.AddRange(new XRTableRow[] { xrTableRow4, xrTableRow5, xrTableRow16, xrTableRow7 });
      scheduleDetailTable.SizeF = new SizeF(691.9999F, 70F);

      // xrTableRow1
      xrTableRow1.Cells.AddRange(new XRTableCell[] { xrTableCell1 });
      xrTableRow1.Name = "xrTableRow1";
      xrTableRow1.Weight = 1.2609165621597185D;

      // xrTableCell1
      xrTableCell1.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Name") });
      xrTableCell1.Name = "xrTableCell1";
      xrTableCell1.StyleName = "pageHeaderStyle";
      xrTableCell1.Text = "xrTableCell1";
      xrTableCell1.Weight = 2D;

      // xrTableRow2
      xrTableRow2.Cells.AddRange(new XRTableCell[] { xrTableCell3, xrTableCell4 });
      xrTableRow2.Name = "xrTableRow2";
      xrTableRow2.Weight = 0.735534675342782D;

      // xrTableCell3
      xrTableCell3.Name = "xrTableCell3";
      xrTableCell3.StyleName = "pageHeaderSubTitleStyle";
      xrTableCell3.Text = "Schedule Details - [Parameters.definitionNameParameter]";
      xrTableCell3.Weight = 1.3294800033093055D;
      xrTableCell3.WordWrap = false;

      // xrTableCell4
      xrTableCell4.DataBindings.AddRange(new XRBinding[] { new XRBinding(dateTimeParameter, "Text", "") });
      xrTableCell4.Name = "xrTableCell4";
      xrTableCell4.StyleName = "textRightJustifiedStyle";
      xrTableCell4.Text = "xrTableCell4";
      xrTableCell4.Weight = 0.6705199966906944D;

      // xrTableRow3
      xrTableRow3.Cells.AddRange(new XRTableCell[] { scheduleHeaderLineCell1 });
      xrTableRow3.Name = "xrTableRow3";
      xrTableRow3.Weight = 0.2626909363669951D;

      // scheduleHeaderLineCell1
      scheduleHeaderLineCell1.Controls.AddRange(new XRControl[] { scheduleHeaderLine1 });
      scheduleHeaderLineCell1.Name = "scheduleHeaderLineCell1";
      scheduleHeaderLineCell1.Text = "scheduleHeaderLineCell1";
      scheduleHeaderLineCell1.Weight = 2D;

      // scheduleHeaderLine1
      scheduleHeaderLine1.LocationFloat = new PointFloat(0F, 9.536743E-06F);
      scheduleHeaderLine1.Name = "scheduleHeaderLine1";
      scheduleHeaderLine1.SizeF = new SizeF(691.9988F, 10.00001F);
      scheduleHeaderLine1.StyleName = "lineStyle";

      // xrTableRow4
      xrTableRow4.Cells.AddRange(new XRTableCell[] { xrTableCell2, xrTableCell6, xrTableCell7, xrTableCell8 });
      xrTableRow4.Name = "xrTableRow4";
      xrTableRow4.Weight = 0.2412307725369151D;

      // xrTableCell2
      xrTableCell2.Name = "xrTableCell2";
      xrTableCell2.StyleName = "boldFieldStyle";
      xrTableCell2.Text = "Id";
      xrTableCell2.Weight = 0.26589600066186114D;
      xrTableCell2.WordWrap = false;

      // xrTableCell6
      xrTableCell6.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Id") });
      xrTableCell6.Name = "xrTableCell6";
      xrTableCell6.NullValueText = "(none)";
      xrTableCell6.StyleName = "oddRowStyle";
      xrTableCell6.Text = "xrTableCell6";
      xrTableCell6.Weight = 0.7341041757403557D;

      // xrTableCell7
      xrTableCell7.Name = "xrTableCell7";
      xrTableCell7.StyleName = "boldFieldStyle";
      xrTableCell7.Text = "Last Run";
      xrTableCell7.Weight = 0.26589600066186114D;
      xrTableCell7.WordWrap = false;

      // xrTableCell8
      xrTableCell8.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.LastRun") });
      xrTableCell8.Name = "xrTableCell8";
      xrTableCell8.NullValueText = "(never)";
      xrTableCell8.StyleName = "oddRowStyle";
      xrTableCell8.Text = "xrTableCell8";
      xrTableCell8.Weight = 0.734103822935922D;

      // xrTableRow5
      xrTableRow5.Cells.AddRange(new XRTableCell[] { xrTableCell9, xrTableCell10, xrTableCell11, xrTableCell12 });
      xrTableRow5.Name = "xrTableRow5";
      xrTableRow5.Weight = 0.24123078305374646D;

      // xrTableCell9
      xrTableCell9.Name = "xrTableCell9";
      xrTableCell9.StyleName = "boldFieldStyle";
      xrTableCell9.Text = "Trigger";
      xrTableCell9.Weight = 0.26589600066186114D;
      xrTableCell9.WordWrap = false;

      // xrTableCell10
      xrTableCell10.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Trigger") });
      xrTableCell10.Name = "xrTableCell10";
      xrTableCell10.StyleName = "oddRowStyle";
      xrTableCell10.Text = "xrTableCell10";
      xrTableCell10.Weight = 0.7341041757403557D;

      // xrTableCell11
      xrTableCell11.Name = "xrTableCell11";
      xrTableCell11.StyleName = "boldFieldStyle";
      xrTableCell11.Text = "Next Run";
      xrTableCell11.Weight = 0.26589600066186114D;
      xrTableCell11.WordWrap = false;

      // xrTableCell12
      xrTableCell12.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.NextRun") });
      xrTableCell12.Name = "xrTableCell12";
      xrTableCell12.StyleName = "oddRowStyle";
      xrTableCell12.NullValueText = "(never)";
      xrTableCell12.Weight = 0.734103822935922D;

      // xrTableRow16
      xrTableRow16.Cells.AddRange(new XRTableCell[] { xrTableCell28, xrTableCell29 });
      xrTableRow16.Name = "xrTableRow16";
      xrTableRow16.Weight = 0.24123078305374668D;

      // xrTableCell28
      xrTableCell28.Name = "xrTableCell28";
      xrTableCell28.StyleName = "boldFieldStyle";
      xrTableCell28.Text = "Last Error";
      xrTableCell28.Weight = 0.26589600066186114D;

      // xrTableCell29
      xrTableCell29.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.LastError") });
      xrTableCell29.Name = "xrTableCell29";
      xrTableCell29.StyleName = "oddRowStyle";
      xrTableCell29.Text = "xrTableCell29";
      xrTableCell29.Weight = 1.7341039993381389D;

      // xrTableRow7
      xrTableRow7.Cells.AddRange(new XRTableCell[] { scheduleHeaderLineCell2 });
      xrTableRow7.Name = "xrTableRow7";
      xrTableRow7.Weight = 0.12061535377896937D;

      // scheduleHeaderLineCell2
      scheduleHeaderLineCell2.Controls.AddRange(new XRControl[] { scheduleHeaderLine2 });
      scheduleHeaderLineCell2.Name = "scheduleHeaderLineCell2";
      scheduleHeaderLineCell2.Text = "scheduleHeaderLineCell2";
      scheduleHeaderLineCell2.Weight = 2D;

      // scheduleHeaderLine2
      scheduleHeaderLine2.LocationFloat = new PointFloat(0.0002543131F, 0F);
      scheduleHeaderLine2.Name = "scheduleHeaderLine2";
      scheduleHeaderLine2.SizeF = new SizeF(691.9999F, 10F);
      scheduleHeaderLine2.StyleName = "lineStyle";

      // TopMargin
      TopMargin.HeightF = 79F;
      TopMargin.Name = "TopMargin";
      TopMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
      TopMargin.TextAlignment = TextAlignment.TopLeft;

      // BottomMargin
      BottomMargin.HeightF = 79F;
      BottomMargin.Name = "BottomMargin";
      BottomMargin.Padding = new PaddingInfo(0, 0, 0, 0, 100F);
      BottomMargin.TextAlignment = TextAlignment.TopLeft;

      // PageHeader
      PageHeader.Controls.AddRange(new XRControl[] { pageHeaderTable, pageHeaderTextLabel });
      PageHeader.HeightF = 88F;
      PageHeader.Name = "PageHeader";

      // pageHeaderTextLabel
      pageHeaderTextLabel.DataBindings.AddRange(new XRBinding[] { new XRBinding(headerTextParameter, "Text", "") });
      pageHeaderTextLabel.LocationFloat = new PointFloat(0F, 0F);
      pageHeaderTextLabel.Name = "pageHeaderTextLabel";
      pageHeaderTextLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      pageHeaderTextLabel.SizeF = new SizeF(692F, 2F);
      pageHeaderTextLabel.StyleName = "pageHeaderTextStyle";
      pageHeaderTextLabel.StylePriority.UseTextAlignment = false;
      pageHeaderTextLabel.TextAlignment = TextAlignment.MiddleCenter;

      // targetsDetailReport1
      targetsDetailReport1.Bands.AddRange(new Band[] { Detail1, GroupHeader1 });
      targetsDetailReport1.DataMember = "Schedules.Targets";
      targetsDetailReport1.DataSource = ds;
      targetsDetailReport1.Level = 0;
      targetsDetailReport1.Name = "targetsDetailReport1";

      // Detail1
      Detail1.Controls.AddRange(new XRControl[] { targetsDetailTable });
      Detail1.HeightF = 25F;
      Detail1.Name = "Detail1";

      // targetsDetailTable
      targetsDetailTable.EvenStyleName = "evenRowStyle";
      targetsDetailTable.LocationFloat = new PointFloat(0.0002543131F, 0F);
      targetsDetailTable.Name = "targetsDetailTable";
      targetsDetailTable.OddStyleName = "oddRowStyle";
      targetsDetailTable.Rows.AddRange(new XRTableRow[] { xrTableRow8 });
      targetsDetailTable.SizeF = new SizeF(691.9996F, 25F);
      targetsDetailTable.StyleName = "detailTableStyle";

      // xrTableRow8
      xrTableRow8.Cells.AddRange(new XRTableCell[] { xrTableCell14, xrTableCell15 });
      xrTableRow8.Name = "xrTableRow8";
      xrTableRow8.Weight = 1D;

      // xrTableCell14
      xrTableCell14.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell14.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Targets.Name") });
      xrTableCell14.Name = "xrTableCell14";
      xrTableCell14.StylePriority.UseBorders = false;
      xrTableCell14.Text = "xrTableCell14";
      xrTableCell14.Weight = 4.919997558593749D;

      // xrTableCell15
      xrTableCell15.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell15.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Targets.TargetType") });
      xrTableCell15.Name = "xrTableCell15";
      xrTableCell15.StylePriority.UseBorders = false;
      xrTableCell15.Text = "xrTableCell15";
      xrTableCell15.Weight = 1.9999987792968752D;

      // GroupHeader1
      GroupHeader1.Controls.AddRange(new XRControl[] { targetsHeaderLabel, targetsHeaderTable });
      GroupHeader1.HeightF = 61F;
      GroupHeader1.KeepTogether = true;
      GroupHeader1.Name = "GroupHeader1";
      GroupHeader1.RepeatEveryPage = true;

      // targetsHeaderLabel
      targetsHeaderLabel.LocationFloat = new PointFloat(0.0007629395F, 10.00001F);
      targetsHeaderLabel.Name = "targetsHeaderLabel";
      targetsHeaderLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      targetsHeaderLabel.SizeF = new SizeF(692F, 26F);
      targetsHeaderLabel.StyleName = "groupLevel1Style";
      targetsHeaderLabel.Text = "Targets";

      // targetsHeaderTable
      targetsHeaderTable.LocationFloat = new PointFloat(0.001017253F, 36F);
      targetsHeaderTable.Name = "targetsHeaderTable";
      targetsHeaderTable.Rows.AddRange(new XRTableRow[] { xrTableRow6 });
      targetsHeaderTable.SizeF = new SizeF(691.9998F, 25F);
      targetsHeaderTable.StyleName = "headerTableStyle";

      // xrTableRow6
      xrTableRow6.Cells.AddRange(new XRTableCell[] { xrTableCell5, xrTableCell13 });
      xrTableRow6.Name = "xrTableRow6";
      xrTableRow6.Weight = 1D;

      // xrTableCell5
      xrTableCell5.Borders = BorderSide.All;
      xrTableCell5.Name = "xrTableCell5";
      xrTableCell5.StylePriority.UseBorders = false;
      xrTableCell5.Text = "Name";
      xrTableCell5.Weight = 2.1329483031717196D;

      // xrTableCell13
      xrTableCell13.Borders = BorderSide.All;
      xrTableCell13.Name = "xrTableCell13";
      xrTableCell13.StylePriority.UseBorders = false;
      xrTableCell13.Text = "Type";
      xrTableCell13.Weight = 0.8670512999233189D;

      // ds
      ds.DataSource = typeof(SchedulesReportDataSet);
      ds.Name = "ds";

      // PageFooter
      PageFooter.Controls.AddRange(new XRControl[] { pageFooterTextLabel, pageFooterTable });
      PageFooter.Expanded = false;
      PageFooter.HeightF = 32.20834F;
      PageFooter.Name = "PageFooter";

      // pageFooterTextLabel
      pageFooterTextLabel.DataBindings.AddRange(new XRBinding[] { new XRBinding(footerTextParameter, "Text", "") });
      pageFooterTextLabel.LocationFloat = new PointFloat(0.0002543131F, 30.20833F);
      pageFooterTextLabel.Name = "pageFooterTextLabel";
      pageFooterTextLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      pageFooterTextLabel.SizeF = new SizeF(692F, 2F);
      pageFooterTextLabel.StyleName = "pageFooterTextStyle";
      pageFooterTextLabel.StylePriority.UseTextAlignment = false;
      pageFooterTextLabel.TextAlignment = TextAlignment.MiddleCenter;

      // pageFooterTable
      pageFooterTable.LocationFloat = new PointFloat(0F, 0F);
      pageFooterTable.Name = "pageFooterTable";
      pageFooterTable.Rows.AddRange(new XRTableRow[] { xrTableRow9 });
      pageFooterTable.SizeF = new SizeF(691.9998F, 20F);

      // xrTableRow9
      xrTableRow9.Cells.AddRange(new XRTableCell[] { pageFooterUserNameCell, pageFooterPageNumberCell });
      xrTableRow9.Name = "xrTableRow9";
      xrTableRow9.Weight = 0.8D;

      // pageFooterUserNameCell
      pageFooterUserNameCell.Controls.AddRange(new XRControl[] { pageFooterUserNameLabel });
      pageFooterUserNameCell.Name = "pageFooterUserNameCell";
      pageFooterUserNameCell.Text = "pageFooterUserNameCell";
      pageFooterUserNameCell.Weight = 1D;

      // pageFooterUserNameLabel
      pageFooterUserNameLabel.LocationFloat = new PointFloat(0F, 0F);
      pageFooterUserNameLabel.Name = "pageFooterUserNameLabel";
      pageFooterUserNameLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      pageFooterUserNameLabel.PageInfo = PageInfo.UserName;
      pageFooterUserNameLabel.SizeF = new SizeF(346F, 20F);
      pageFooterUserNameLabel.StyleName = "textLeftJustifiedStyle";

      // pageFooterPageNumberCell
      pageFooterPageNumberCell.Controls.AddRange(new XRControl[] { pageFooterPageNumberLabel });
      pageFooterPageNumberCell.Name = "pageFooterPageNumberCell";
      pageFooterPageNumberCell.Text = "pageFooterPageNumberCell";
      pageFooterPageNumberCell.Weight = 1D;

      // pageFooterPageNumberLabel
      pageFooterPageNumberLabel.Format = "Page: {0} of {1}";
      pageFooterPageNumberLabel.LocationFloat = new PointFloat(4.000092F, 0F);
      pageFooterPageNumberLabel.Name = "pageFooterPageNumberLabel";
      pageFooterPageNumberLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      pageFooterPageNumberLabel.SizeF = new SizeF(342.0002F, 20F);
      pageFooterPageNumberLabel.StyleName = "textRightJustifiedStyle";

      // targetsDetailReport2
      targetsDetailReport2.Bands.AddRange(new Band[] { Detail2, targetsExDetailReport });
      targetsDetailReport2.DataMember = "Schedules.TargetsExpandedParent";
      targetsDetailReport2.DataSource = ds;
      targetsDetailReport2.Level = 1;
      targetsDetailReport2.Name = "targetsDetailReport2";

      // Detail2
      Detail2.Controls.AddRange(new XRControl[] { targetsExHeaderLabel });
      Detail2.HeightF = 35.99997F;
      Detail2.KeepTogether = true;
      Detail2.KeepTogetherWithDetailReports = true;
      Detail2.Name = "Detail2";

      // targetsExHeaderLabel
      targetsExHeaderLabel.LocationFloat = new PointFloat(0.002034505F, 9.999974F);
      targetsExHeaderLabel.Name = "targetsExHeaderLabel";
      targetsExHeaderLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      targetsExHeaderLabel.SizeF = new SizeF(691.9988F, 26F);
      targetsExHeaderLabel.StyleName = "groupLevel1Style";
      targetsExHeaderLabel.Text = "[TargetType]  [Name]";

      // targetsExDetailReport
      targetsExDetailReport.Bands.AddRange(new Band[] { Detail3, GroupHeader2 });
      targetsExDetailReport.DataMember = "Schedules.TargetsExpandedParent.TargetsExpanded";
      targetsExDetailReport.DataSource = ds;
      targetsExDetailReport.Level = 0;
      targetsExDetailReport.Name = "targetsExDetailReport";

      // Detail3
      Detail3.Controls.AddRange(new XRControl[] { targetsExDetailTable });
      Detail3.HeightF = 25F;
      Detail3.Name = "Detail3";

      // targetsExDetailTable
      targetsExDetailTable.EvenStyleName = "evenRowStyle";
      targetsExDetailTable.LocationFloat = new PointFloat(0.0002543131F, 0F);
      targetsExDetailTable.Name = "targetsExDetailTable";
      targetsExDetailTable.OddStyleName = "oddRowStyle";
      targetsExDetailTable.Rows.AddRange(new XRTableRow[] { xrTableRow10 });
      targetsExDetailTable.SizeF = new SizeF(691.9996F, 25F);
      targetsExDetailTable.StyleName = "detailTableStyle";

      // xrTableRow10
      xrTableRow10.Cells.AddRange(new XRTableCell[] { xrTableCell18 });
      xrTableRow10.Name = "xrTableRow10";
      xrTableRow10.Weight = 1D;

      // xrTableCell18
      xrTableCell18.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell18.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.TargetsExpandedParent.TargetsExpanded.Name") });
      xrTableCell18.Name = "xrTableCell18";
      xrTableCell18.StylePriority.UseBorders = false;
      xrTableCell18.Text = "xrTableCell18";
      xrTableCell18.Weight = 1D;

      // GroupHeader2
      GroupHeader2.Controls.AddRange(new XRControl[] { targetsExHeaderTable });
      GroupHeader2.HeightF = 25F;
      GroupHeader2.KeepTogether = true;
      GroupHeader2.Name = "GroupHeader2";
      GroupHeader2.RepeatEveryPage = true;

      // targetsExHeaderTable
      targetsExHeaderTable.LocationFloat = new PointFloat(0.0002543131F, 0F);
      targetsExHeaderTable.Name = "targetsExHeaderTable";
      targetsExHeaderTable.Rows.AddRange(new XRTableRow[] { xrTableRow11 });
      targetsExHeaderTable.SizeF = new SizeF(691.9999F, 25F);

      // xrTableRow11
      xrTableRow11.Cells.AddRange(new XRTableCell[] { xrTableCell19 });
      xrTableRow11.Name = "xrTableRow11";
      xrTableRow11.Weight = 1D;

      // xrTableCell19
      xrTableCell19.Borders = BorderSide.All;
      xrTableCell19.Name = "xrTableCell19";
      xrTableCell19.StyleName = "headerTableStyle";
      xrTableCell19.StylePriority.UseBorders = false;
      xrTableCell19.Text = "Name";
      xrTableCell19.Weight = 1D;

      // DetailReport
      DetailReport.Bands.AddRange(new Band[] { Detail4, GroupFooter2 });
      DetailReport.Level = 4;
      DetailReport.Name = "DetailReport";
      DetailReport.PageBreak = PageBreak.BeforeBandExceptFirstEntry;

      // Detail4
      Detail4.Expanded = false;
      Detail4.HeightF = 0F;
      Detail4.Name = "Detail4";

      // GroupFooter2
      GroupFooter2.Controls.AddRange(new XRControl[] { footerLine });
      GroupFooter2.Expanded = false;
      GroupFooter2.HeightF = 18.75F;
      GroupFooter2.KeepTogether = true;
      GroupFooter2.Name = "GroupFooter2";
      GroupFooter2.RepeatEveryPage = true;

      // footerLine
      footerLine.LocationFloat = new PointFloat(0F, 0F);
      footerLine.Name = "footerLine";
      footerLine.SizeF = new SizeF(692F, 5F);
      footerLine.StyleName = "lineStyle";

      // packagesDetailReport
      packagesDetailReport.Bands.AddRange(new Band[] { Detail6, GroupHeader3 });
      packagesDetailReport.DataMember = "Schedules.Packages";
      packagesDetailReport.DataSource = ds;
      packagesDetailReport.Level = 2;
      packagesDetailReport.Name = "packagesDetailReport";

      // Detail6
      Detail6.Controls.AddRange(new XRControl[] { packagesDetailTable });
      Detail6.HeightF = 25F;
      Detail6.KeepTogether = true;
      Detail6.KeepTogetherWithDetailReports = true;
      Detail6.Name = "Detail6";

      // packagesDetailTable
      packagesDetailTable.EvenStyleName = "evenRowStyle";
      packagesDetailTable.LocationFloat = new PointFloat(0.0007629395F, 0F);
      packagesDetailTable.Name = "packagesDetailTable";
      packagesDetailTable.OddStyleName = "oddRowStyle";
      packagesDetailTable.Rows.AddRange(new XRTableRow[] { xrTableRow13 });
      packagesDetailTable.SizeF = new SizeF(691.9996F, 25F);
      packagesDetailTable.StyleName = "detailTableStyle";

      // xrTableRow13
      xrTableRow13.Cells.AddRange(new XRTableCell[] { xrTableCell20, xrTableCell21 });
      xrTableRow13.Name = "xrTableRow13";
      xrTableRow13.Weight = 1D;

      // xrTableCell20
      xrTableCell20.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell20.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Packages.Name") });
      xrTableCell20.Name = "xrTableCell20";
      xrTableCell20.StylePriority.UseBorders = false;
      xrTableCell20.Text = "xrTableCell14";
      xrTableCell20.Weight = 3.4599907159522947D;

      // xrTableCell21
      xrTableCell21.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell21.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Packages.Folder") });
      xrTableCell21.Name = "xrTableCell21";
      xrTableCell21.StylePriority.UseBorders = false;
      xrTableCell21.Text = "xrTableCell15";
      xrTableCell21.Weight = 3.46000562193833D;

      // GroupHeader3
      GroupHeader3.Controls.AddRange(new XRControl[] { packagesHeaderLabel, packagesHeaderTable });
      GroupHeader3.HeightF = 61F;
      GroupHeader3.KeepTogether = true;
      GroupHeader3.Name = "GroupHeader3";
      GroupHeader3.RepeatEveryPage = true;

      // packagesHeaderLabel
      packagesHeaderLabel.LocationFloat = new PointFloat(0F, 9.999974F);
      packagesHeaderLabel.Name = "packagesHeaderLabel";
      packagesHeaderLabel.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      packagesHeaderLabel.SizeF = new SizeF(692F, 26F);
      packagesHeaderLabel.StyleName = "groupLevel1Style";
      packagesHeaderLabel.Text = "Packages";

      // packagesHeaderTable
      packagesHeaderTable.LocationFloat = new PointFloat(0.0007629395F, 36F);
      packagesHeaderTable.Name = "packagesHeaderTable";
      packagesHeaderTable.Rows.AddRange(new XRTableRow[] { xrTableRow12 });
      packagesHeaderTable.SizeF = new SizeF(691.9998F, 25F);
      packagesHeaderTable.StyleName = "headerTableStyle";

      // xrTableRow12
      xrTableRow12.Cells.AddRange(new XRTableCell[] { xrTableCell16, xrTableCell17 });
      xrTableRow12.Name = "xrTableRow12";
      xrTableRow12.Weight = 1D;

      // xrTableCell16
      xrTableCell16.Borders = BorderSide.All;
      xrTableCell16.Name = "xrTableCell16";
      xrTableCell16.StylePriority.UseBorders = false;
      xrTableCell16.Text = "Name";
      xrTableCell16.Weight = 1.4999974642182468D;

      // xrTableCell17
      xrTableCell17.Borders = BorderSide.All;
      xrTableCell17.Multiline = true;
      xrTableCell17.Name = "xrTableCell17";
      xrTableCell17.StylePriority.UseBorders = false;
      xrTableCell17.Text = "Folder";
      xrTableCell17.Weight = 1.5000021388767917D;

      // triggersDetailReport
      triggersDetailReport.Bands.AddRange(new Band[] { Detail5, GroupHeader4 });
      triggersDetailReport.DataMember = "Schedules.Triggers";
      triggersDetailReport.DataSource = ds;
      triggersDetailReport.Level = 3;
      triggersDetailReport.Name = "triggersDetailReport";

      // Detail5
      Detail5.Controls.AddRange(new XRControl[] { triggersDetailTable });
      Detail5.HeightF = 25F;
      Detail5.Name = "Detail5";

      // triggersDetailTable
      triggersDetailTable.EvenStyleName = "evenRowStyle";
      triggersDetailTable.LocationFloat = new PointFloat(0F, 0F);
      triggersDetailTable.Name = "triggersDetailTable";
      triggersDetailTable.OddStyleName = "oddRowStyle";
      triggersDetailTable.Rows.AddRange(new XRTableRow[] { xrTableRow15 });
      triggersDetailTable.SizeF = new SizeF(691.9999F, 25F);
      triggersDetailTable.StyleName = "detailTableStyle";

      // xrTableRow15
      xrTableRow15.Cells.AddRange(new XRTableCell[] { xrTableCell25, xrTableCell26, xrTableCell27 });
      xrTableRow15.Name = "xrTableRow15";
      xrTableRow15.Weight = 1D;

      // xrTableCell25
      xrTableCell25.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell25.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Triggers.Summary") });
      xrTableCell25.Name = "xrTableCell25";
      xrTableCell25.StylePriority.UseBorders = false;
      xrTableCell25.Text = "xrTableCell25";
      xrTableCell25.Weight = 1.356214420775383D;

      // xrTableCell26
      xrTableCell26.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell26.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Triggers.Description") });
      xrTableCell26.Name = "xrTableCell26";
      xrTableCell26.StylePriority.UseBorders = false;
      xrTableCell26.Text = "xrTableCell26";
      xrTableCell26.Weight = 1.3005776025986164D;

      // xrTableCell27
      xrTableCell27.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
      xrTableCell27.DataBindings.AddRange(new XRBinding[] { new XRBinding("Text", null, "Schedules.Triggers.IsEnabled") });
      xrTableCell27.Name = "xrTableCell27";
      xrTableCell27.StylePriority.UseBorders = false;
      xrTableCell27.Text = "xrTableCell27";
      xrTableCell27.Weight = 0.34320797662600067D;

      // GroupHeader4
      GroupHeader4.Controls.AddRange(new XRControl[] { xrLabel1, triggersHeaderTable });
      GroupHeader4.HeightF = 61F;
      GroupHeader4.KeepTogether = true;
      GroupHeader4.Name = "GroupHeader4";
      GroupHeader4.RepeatEveryPage = true;

      // xrLabel1
      xrLabel1.LocationFloat = new PointFloat(0F, 9.999974F);
      xrLabel1.Name = "xrLabel1";
      xrLabel1.Padding = new PaddingInfo(2, 2, 0, 0, 100F);
      xrLabel1.SizeF = new SizeF(692F, 26F);
      xrLabel1.StyleName = "groupLevel1Style";
      xrLabel1.Text = "Trigger Details";

      // triggersHeaderTable
      triggersHeaderTable.LocationFloat = new PointFloat(0F, 36F);
      triggersHeaderTable.Name = "triggersHeaderTable";
      triggersHeaderTable.Rows.AddRange(new XRTableRow[] { xrTableRow14 });
      triggersHeaderTable.SizeF = new SizeF(691.9998F, 25F);
      triggersHeaderTable.StyleName = "headerTableStyle";

      // xrTableRow14
      xrTableRow14.Cells.AddRange(new XRTableCell[] { xrTableCell22, xrTableCell24, xrTableCell23 });
      xrTableRow14.Name = "xrTableRow14";
      xrTableRow14.Weight = 1D;

      // xrTableCell22
      xrTableCell22.Borders = BorderSide.All;
      xrTableCell22.Name = "xrTableCell22";
      xrTableCell22.StylePriority.UseBorders = false;
      xrTableCell22.Text = "Summary";
      xrTableCell22.Weight = 1.3562142727644746D;

      // xrTableCell24
      xrTableCell24.Borders = BorderSide.All;
      xrTableCell24.Name = "xrTableCell24";
      xrTableCell24.StylePriority.UseBorders = false;
      xrTableCell24.Text = "Description";
      xrTableCell24.Weight = 1.300577523192155D;

      // xrTableCell23
      xrTableCell23.Borders = BorderSide.All;
      xrTableCell23.Name = "xrTableCell23";
      xrTableCell23.StylePriority.UseBorders = false;
      xrTableCell23.Text = "Is Enabled";
      xrTableCell23.Weight = 0.3432078071384088D;

      // pageHeaderTable
      pageHeaderTable.KeepTogether = true;
      pageHeaderTable.LocationFloat = new PointFloat(0.002034505F, 1.999998F);
      pageHeaderTable.Name = "pageHeaderTable";
      pageHeaderTable.Rows.AddRange(new XRTableRow[] { xrTableRow1, xrTableRow2, xrTableRow3 });
      pageHeaderTable.SizeF = new SizeF(691.9988F, 86F);

      // SchedulesXtraReport
      Bands.AddRange(new Band[] { Detail, TopMargin, BottomMargin, PageHeader, targetsDetailReport1, PageFooter, targetsDetailReport2, packagesDetailReport, DetailReport, triggersDetailReport });
      ComponentStorage.AddRange(new IComponent[] { ds });
      DataMember = "Schedules";
      DataSource = ds;
      Margins = new DXMargins(79F, 79F, 79F, 79F);
      Parameters.AddRange(new Parameter[] { definitionNameParameter, dateTimeParameter, footerTextParameter, headerTextParameter });
      StyleSheet.AddRange(GetAllStyles);
      Version = "15.2";

      ((ISupportInitialize)scheduleDetailTable).EndInit();
      ((ISupportInitialize)targetsDetailTable).EndInit();
      ((ISupportInitialize)targetsHeaderTable).EndInit();
      ((ISupportInitialize)ds).EndInit();
      ((ISupportInitialize)pageFooterTable).EndInit();
      ((ISupportInitialize)targetsExDetailTable).EndInit();
      ((ISupportInitialize)targetsExHeaderTable).EndInit();
      ((ISupportInitialize)packagesDetailTable).EndInit();
      ((ISupportInitialize)packagesHeaderTable).EndInit();
      ((ISupportInitialize)triggersDetailTable).EndInit();
      ((ISupportInitialize)triggersHeaderTable).EndInit();
      ((ISupportInitialize)pageHeaderTable).EndInit();
      ((ISupportInitialize)this).EndInit();
    }
  }
}
