/*
 * Builds a printable target-list report: the page header shows the list name, a "Target List"
 * subtitle and a date-time parameter, the main detail band shows the description plus created and
 * modified values, and a nested detail report prints one name/type row per target. The constructor
 * runs the layout in InitializeComponent and then swaps the design-time object source for a data
 * set wrapping the supplied view model. OnMarginOrSizeChanged stretches the tables, lines and
 * labels to the printable width whenever margins or paper size change.
 */
using System.ComponentModel;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using QuabeNix.Library;
using QuabeNix.Reports.DevEx;
using QuabeNix.Units;

namespace QuabeNix.ZALVOTODeploy.Reports
{
	public class TargetListXtraReport : AAXtraReportBase 
	{
		public TargetListXtraReport( TargetListViewModel targetList )
		{
			StyleSheet.AddRange( GetAllStyles );
			InitializeComponent();
			// InitializeComponent bound both the report and DetailReport to ds, which holds only a
			// type; this replaces it with real data exposing the "TargetList" and
			// "TargetList.Targets" members the bindings name.
			DataSource = new TargetListReportDataSet( targetList );
			// DetailReport keeps its own DataSource, so without this line the target rows would
			// still read from ds.
			DetailReport.DataSource = DataSource;
		}

		/// <summary>
		/// Cells take their width from the table width times their weight share, e.g. detailTable's
		/// weights 2.133 and 0.867 give Name about 492 and Type about 200 at width 692.
		/// </summary>
		protected override void OnMarginOrSizeChanged( Size<DeciInch> size )
		{
			#region Control Widths
			pageHeaderTable.SetWidthSafely( size.Width );
			pageDetailTable.SetWidthSafely( size.Width );
			detailHeaderTable.SetWidthSafely( size.Width );
			detailTable.SetWidthSafely( size.Width );
			detailFooterTable.SetWidthSafely( size.Width );
			pageHeaderTextLabel.SetWidthSafely( size.Width );
			pageFooterTextLabel.SetWidthSafely( size.Width );
			footerLine.SetWidthSafely( size.Width );
			#endregion

			#region Control Width Bindings
			// These run after the tables are widened, because each line or label copies the width
			// of the cell that holds it.
			pageHeaderLine1.SetWidthSafely( pageHeaderLineCell1 );
			pageHeaderLine2.SetWidthSafely( pageHeaderLineCell2 );
			pageFooterUserNameLabel.SetWidthSafely( pageFooterUserNameCell );
			pageFooterPageNumberLabel.SetWidthSafely( pageFooterPageNumberCell );
			#endregion

			pageHeaderTextLabel.SetTextAlignmentSafely( HeaderTextAlignment );
			pageFooterTextLabel.SetTextAlignmentSafely( FooterTextAlignment );
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components owns ds, which was constructed with it, so disposing it also releases
				// the data source.
				components?.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		private IContainer components;
		private DevExpress.XtraReports.UI.DetailBand Detail;
		private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
		private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
		private DevExpress.XtraReports.UI.XRLabel pageHeaderTextLabel;
		private DevExpress.XtraReports.UI.XRTable detailHeaderTable;
		private DevExpress.XtraReports.UI.XRTableRow header1Row;
		private DevExpress.XtraReports.UI.XRTableCell nameFieldHeader;
		private DevExpress.XtraReports.UI.XRTableCell typeFieldHeader;
		private DevExpress.XtraReports.UI.XRLine pageHeaderLine1;
		private DevExpress.XtraReports.UI.XRTable detailTable;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow1;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell1;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell2;
		private DevExpress.XtraReports.UI.GroupFooterBand GroupFooter1;
		private DevExpress.XtraReports.UI.XRLabel pageFooterTextLabel;
		private DevExpress.XtraReports.UI.XRPageInfo pageFooterUserNameLabel;
		private DevExpress.XtraReports.UI.XRPageInfo pageFooterPageNumberLabel;
		/// <summary>
		/// Registered in ComponentStorage and components; its DataSource is only the
		/// TargetListReportDataSet type, giving the designer a schema.
		/// </summary>
		private DevExpress.DataAccess.ObjectBinding.ObjectDataSource ds;
		/// <summary>
		/// Level 0 band iterating "TargetList.Targets": Detail1 prints one row per target and
		/// GroupHeader1 repeats the Name/Type column headings on every page.
		/// </summary>
		private DevExpress.XtraReports.UI.DetailReportBand DetailReport;
		private DevExpress.XtraReports.UI.DetailBand Detail1;
		private DevExpress.XtraReports.UI.XRTable pageDetailTable;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow2;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell3;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow3;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell6;
		private DevExpress.XtraReports.UI.XRTableCell pageHeaderDateTimeCell;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow4;
		private DevExpress.XtraReports.UI.XRTableCell pageHeaderLineCell1;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow5;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell8;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell10;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell9;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell4;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow6;
		private DevExpress.XtraReports.UI.XRTableCell pageHeaderLineCell2;
		private DevExpress.XtraReports.UI.XRLine pageHeaderLine2;
		private DevExpress.XtraReports.UI.PageHeaderBand PageHeader;
		private DevExpress.XtraReports.UI.XRTable detailFooterTable;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow7;
		private DevExpress.XtraReports.UI.XRTableCell pageFooterUserNameCell;
		private DevExpress.XtraReports.UI.XRTableCell pageFooterPageNumberCell;
		private DevExpress.XtraReports.UI.PageFooterBand PageFooter;
		private DevExpress.XtraReports.UI.XRLine footerLine;
		private DevExpress.XtraReports.UI.XRTableRow xrTableRow8;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell5;
		private DevExpress.XtraReports.UI.XRTableCell xrTableCell7;
		private DevExpress.XtraReports.UI.XRTable pageHeaderTable;
		private DevExpress.XtraReports.UI.GroupHeaderBand GroupHeader1;

		/// <summary>
		/// Each BeginInit on a table, ds and the report is matched by an EndInit after all
		/// properties, rows and bands are set.
		/// </summary>
		private void InitializeComponent()
		{
			components = new Container();
			Detail = new DetailBand();
			pageDetailTable = new XRTable();
			xrTableRow8 = new XRTableRow();
			xrTableCell5 = new XRTableCell();
			xrTableCell7 = new XRTableCell();
			xrTableRow5 = new XRTableRow();
			xrTableCell8 = new XRTableCell();
			xrTableCell10 = new XRTableCell();
			xrTableCell9 = new XRTableCell();
			xrTableCell4 = new XRTableCell();
			xrTableRow6 = new XRTableRow();
			pageHeaderLineCell2 = new XRTableCell();
			pageHeaderLine2 = new XRLine();
			detailHeaderTable = new XRTable();
			header1Row = new XRTableRow();
			nameFieldHeader = new XRTableCell();
			typeFieldHeader = new XRTableCell();
			xrTableRow2 = new XRTableRow();
			xrTableCell3 = new XRTableCell();
			xrTableRow3 = new XRTableRow();
			xrTableCell6 = new XRTableCell();
			pageHeaderDateTimeCell = new XRTableCell();
			xrTableRow4 = new XRTableRow();
			pageHeaderLineCell1 = new XRTableCell();
			pageHeaderLine1 = new XRLine();
			detailTable = new XRTable();
			xrTableRow1 = new XRTableRow();
			xrTableCell1 = new XRTableCell();
			xrTableCell2 = new XRTableCell();
			TopMargin = new TopMarginBand();
			BottomMargin = new BottomMarginBand();
			pageHeaderTextLabel = new XRLabel();
			ds = new DevExpress.DataAccess.ObjectBinding.ObjectDataSource (components);
			GroupFooter1 = new GroupFooterBand();
			footerLine = new XRLine();
			detailFooterTable = new XRTable();
			xrTableRow7 = new XRTableRow();
			pageFooterUserNameCell = new XRTableCell();
			pageFooterUserNameLabel = new XRPageInfo();
			pageFooterPageNumberCell = new XRTableCell();
			pageFooterPageNumberLabel = new XRPageInfo();
			pageFooterTextLabel = new XRLabel();
			DetailReport = new DetailReportBand();
			Detail1 = new DetailBand();
			GroupHeader1 = new GroupHeaderBand();
			PageHeader = new PageHeaderBand();
			pageHeaderTable = new XRTable();
			PageFooter = new PageFooterBand();
			((ISupportInitialize) (pageDetailTable)).BeginInit();
			((ISupportInitialize) (detailHeaderTable)).BeginInit();
			((ISupportInitialize) (detailTable)).BeginInit();
			((ISupportInitialize) (ds)).BeginInit();
			((ISupportInitialize) (detailFooterTable)).BeginInit();
			((ISupportInitialize) (pageHeaderTable)).BeginInit();
			((ISupportInitialize) (this)).BeginInit();
			//
			// Detail
			//
			Detail.Controls.AddRange( new XRControl[] { pageDetailTable } );
			Detail.HeightF = 50f;
			Detail.Name = "Detail";
			Detail.Padding = new PaddingInfo( 0, 0, 0, 0, 100F );
			Detail.TextAlignment = TextAlignment.TopLeft;
			//
			// pageDetailTable
			//
			pageDetailTable.KeepTogether = true;
			pageDetailTable.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			pageDetailTable.Name = "pageDetailTable";
			pageDetailTable.Rows.AddRange( new XRTableRow[] { xrTableRow8, xrTableRow5, xrTableRow6 } );
			pageDetailTable.SizeF = new System.Drawing.SizeF( 692.0001F, 50F );
			//
			// xrTableRow8
			//
			xrTableRow8.Cells.AddRange( new XRTableCell[] { xrTableCell5, xrTableCell7 } );
			xrTableRow8.Name = "xrTableRow8";
			xrTableRow8.Weight = 0.26108331673628227;
			//
			// xrTableCell5
			//
			xrTableCell5.BorderWidth = 0f;
			xrTableCell5.Font = new System.Drawing.Font( "Trebuchet MS", 10F, System.Drawing.FontStyle.Bold );
			xrTableCell5.Name = "xrTableCell5";
			xrTableCell5.Padding = new PaddingInfo( 5, 5, 0, 0, 100F );
			xrTableCell5.StylePriority.UseBorderWidth = false;
			xrTableCell5.StylePriority.UseFont = false;
			xrTableCell5.StylePriority.UsePadding = false;
			xrTableCell5.Text = "Description";
			xrTableCell5.Weight = 0.27637278361717915;
			xrTableCell5.WordWrap = false;
			//
			// xrTableCell7
			//
			xrTableCell7.DataBindings.AddRange( new XRBinding[] { new XRBinding( "Text", null, "TargetList.Description" ) } );
			xrTableCell7.Font = new System.Drawing.Font( "Trebuchet MS", 10F );
			xrTableCell7.Name = "xrTableCell7";
			xrTableCell7.Padding = new PaddingInfo( 5, 5, 0, 0, 100F );
			xrTableCell7.StylePriority.UseFont = false;
			xrTableCell7.StylePriority.UsePadding = false;
			xrTableCell7.Weight = 1.723627216382821;
			//
			// xrTableRow5
			//
			xrTableRow5.Cells.AddRange( new XRTableCell[] { xrTableCell8, xrTableCell10, xrTableCell9, xrTableCell4 } );
			xrTableRow5.Name = "xrTableRow5";
			xrTableRow5.Weight = 0.26108331673628227;
			//
			// xrTableCell8
			//
			xrTableCell8.Name = "xrTableCell8";
			xrTableCell8.StyleName = "boldFieldStyle";
			xrTableCell8.Text = "Created";
			xrTableCell8.Weight = 0.27637278361717915;
			xrTableCell8.WordWrap = false;
			//
			// xrTableCell10
			//
			xrTableCell10.DataBindings.AddRange( new XRBinding[] { new XRBinding( "Text", null, "TargetList.Created" ) } );
			xrTableCell10.Name = "xrTableCell10";
			xrTableCell10.StyleName = "oddRowStyle";
			xrTableCell10.Text = "xrTableCell10";
			xrTableCell10.Weight = 0.7326596241046488;
			//
			// xrTableCell9
			//
			xrTableCell9.Name = "xrTableCell9";
			xrTableCell9.StyleName = "boldFieldStyle";
			xrTableCell9.Text = "Modified";
			xrTableCell9.Weight = 0.23121356744251276;
			xrTableCell9.WordWrap = false;
			//
			// xrTableCell4
			//
			xrTableCell4.DataBindings.AddRange( new XRBinding[] { new XRBinding( "Text", null, "TargetList.Modified" ) } );
			xrTableCell4.Name = "xrTableCell4";
			xrTableCell4.StyleName = "oddRowStyle";
			xrTableCell4.Text = "xrTableCell4";
			xrTableCell4.Weight = 0.7597540248356593;
			//
			// xrTableRow6
			//
			xrTableRow6.Cells.AddRange( new XRTableCell[] { pageHeaderLineCell2 } );
			xrTableRow6.Name = "xrTableRow6";
			xrTableRow6.Weight = 0.13054167405907013;
			//
			// pageHeaderLineCell2
			//
			pageHeaderLineCell2.Controls.AddRange( new XRControl[] { pageHeaderLine2 } );
			pageHeaderLineCell2.Name = "pageHeaderLineCell2";
			pageHeaderLineCell2.Text = "pageHeaderLineCell2";
			pageHeaderLineCell2.Weight = 2;
			//
			// pageHeaderLine2
			//
			pageHeaderLine2.LocationFloat = new DevExpress.Utils.PointFloat( 0.0005086263F, 0F );
			pageHeaderLine2.Name = "pageHeaderLine2";
			pageHeaderLine2.SizeF = new System.Drawing.SizeF( 691.9995F, 2.083336F );
			pageHeaderLine2.StyleName = "lineStyle";
			//
			// detailHeaderTable
			//
			detailHeaderTable.KeepTogether = true;
			detailHeaderTable.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			detailHeaderTable.Name = "detailHeaderTable";
			detailHeaderTable.Rows.AddRange( new XRTableRow[] { header1Row } );
			detailHeaderTable.SizeF = new System.Drawing.SizeF( 692F, 25F );
			detailHeaderTable.StyleName = "headerTableStyle";
			//
			// header1Row
			//
			header1Row.Cells.AddRange( new XRTableCell[] { nameFieldHeader, typeFieldHeader } );
			header1Row.Name = "header1Row";
			header1Row.Weight = 1;
			//
			// nameFieldHeader
			//
			nameFieldHeader.Borders = BorderSide.All;
			nameFieldHeader.Name = "nameFieldHeader";
			nameFieldHeader.Padding = new PaddingInfo( 3, 0, 0, 0, 100F );
			nameFieldHeader.StylePriority.UseBorders = false;
			nameFieldHeader.StylePriority.UsePadding = false;
			nameFieldHeader.StylePriority.UseTextAlignment = false;
			nameFieldHeader.Text = "Name";
			nameFieldHeader.TextAlignment = TextAlignment.MiddleLeft;
			nameFieldHeader.Weight = 1.4228204862439489;
			//
			// typeFieldHeader
			//
			typeFieldHeader.Borders = BorderSide.All;
			typeFieldHeader.Name = "typeFieldHeader";
			typeFieldHeader.Padding = new PaddingInfo( 3, 0, 0, 0, 100F );
			typeFieldHeader.StylePriority.UseBorders = false;
			typeFieldHeader.StylePriority.UsePadding = false;
			typeFieldHeader.StylePriority.UseTextAlignment = false;
			typeFieldHeader.Text = "Type";
			typeFieldHeader.TextAlignment = TextAlignment.MiddleLeft;
			typeFieldHeader.Weight = 0.5783838132498202;
			//
			// xrTableRow2
			//
			xrTableRow2.Cells.AddRange( new XRTableCell[] { xrTableCell3 } );
			xrTableRow2.Name = "xrTableRow2";
			xrTableRow2.Weight = 46.79028873752804;
			//
			// xrTableCell3
			//
			xrTableCell3.DataBindings.AddRange( new XRBinding[] { new XRBinding( "Text", null, "TargetList.Name" ) } );
			xrTableCell3.Name = "xrTableCell3";
			xrTableCell3.StyleName = "pageHeaderStyle";
			xrTableCell3.Text = "xrTableCell3";
			xrTableCell3.Weight = 3;
			//
			// xrTableRow3
			//
			xrTableRow3.Cells.AddRange( new XRTableCell[] { xrTableCell6, pageHeaderDateTimeCell } );
			xrTableRow3.Name = "xrTableRow3";
			xrTableRow3.Weight = 27.294337332719085;
			//
			// xrTableCell6
			//
			xrTableCell6.Name = "xrTableCell6";
			xrTableCell6.StyleName = "pageHeaderSubTitleStyle";
			xrTableCell6.Text = "Target List";
			xrTableCell6.Weight = 1;
			//
			// pageHeaderDateTimeCell
			//
			pageHeaderDateTimeCell.DataBindings.AddRange( new XRBinding[] { new XRBinding( dateTimeParameter, "Text", "" ) } );
			pageHeaderDateTimeCell.Name = "pageHeaderDateTimeCell";
			pageHeaderDateTimeCell.StyleName = "textRightJustifiedStyle";
			pageHeaderDateTimeCell.Text = "pageHeaderDateTimeCell";
			pageHeaderDateTimeCell.Weight = 1;
			//
			// xrTableRow4
			//
			xrTableRow4.Cells.AddRange( new XRTableCell[] { pageHeaderLineCell1 } );
			xrTableRow4.Name = "xrTableRow4";
			xrTableRow4.Weight = 9.747976452094104;
			//
			// pageHeaderLineCell1
			//
			pageHeaderLineCell1.Controls.AddRange( new XRControl[] { pageHeaderLine1 } );
			pageHeaderLineCell1.Name = "pageHeaderLineCell1";
			pageHeaderLineCell1.Text = "pageHeaderLineCell1";
			pageHeaderLineCell1.Weight = 2;
			//
			// pageHeaderLine1
			//
			pageHeaderLine1.LocationFloat = new DevExpress.Utils.PointFloat( 0.0005086263F, 1.525879E-05F );
			pageHeaderLine1.Name = "pageHeaderLine1";
			pageHeaderLine1.SizeF = new System.Drawing.SizeF( 691.9995F, 10F );
			pageHeaderLine1.StyleName = "lineStyle";
			//
			// detailTable
			//
			detailTable.EvenStyleName = "evenRowStyle";
			detailTable.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			detailTable.Name = "detailTable";
			detailTable.OddStyleName = "oddRowStyle";
			detailTable.Rows.AddRange( new XRTableRow[] { xrTableRow1 } );
			detailTable.SizeF = new System.Drawing.SizeF( 692.0003F, 20F );
			detailTable.StyleName = "detailTableStyle";
			//
			// xrTableRow1
			//
			xrTableRow1.Cells.AddRange( new XRTableCell[] { xrTableCell1, xrTableCell2 } );
			xrTableRow1.Name = "xrTableRow1";
			xrTableRow1.Weight = 0.8;
			//
			// xrTableCell1
			//
			xrTableCell1.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
			xrTableCell1.DataBindings.AddRange( new XRBinding[] { new XRBinding( "Text", null, "TargetList.Targets.Name" ) } );
			xrTableCell1.Name = "xrTableCell1";
			xrTableCell1.StylePriority.UseBorders = false;
			xrTableCell1.Text = "xrTableCell1";
			xrTableCell1.Weight = 2.1329481033171778;
			//
			// xrTableCell2
			//
			xrTableCell2.Borders = BorderSide.Left | BorderSide.Right | BorderSide.Bottom;
			xrTableCell2.DataBindings.AddRange( new XRBinding[] { new XRBinding( "Text", null, "TargetList.Targets.TargetType" ) } );
			xrTableCell2.Name = "xrTableCell2";
			xrTableCell2.StylePriority.UseBorders = false;
			xrTableCell2.Text = "xrTableCell2";
			xrTableCell2.Weight = 0.8670530873975493;
			//
			// TopMargin
			//
			TopMargin.HeightF = 79f;
			TopMargin.Name = "TopMargin";
			TopMargin.Padding = new PaddingInfo( 0, 0, 0, 0, 100F );
			TopMargin.TextAlignment = TextAlignment.TopLeft;
			//
			// BottomMargin
			//
			BottomMargin.HeightF = 79f;
			BottomMargin.Name = "BottomMargin";
			BottomMargin.Padding = new PaddingInfo( 0, 0, 0, 0, 100F );
			BottomMargin.TextAlignment = TextAlignment.TopLeft;
			//
			// pageHeaderTextLabel
			//
			pageHeaderTextLabel.DataBindings.AddRange( new XRBinding[] { new XRBinding( headerTextParameter, "Text", "" ) } );
			pageHeaderTextLabel.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			pageHeaderTextLabel.Name = "pageHeaderTextLabel";
			pageHeaderTextLabel.Padding = new PaddingInfo( 2, 2, 0, 0, 100F );
			pageHeaderTextLabel.SizeF = new System.Drawing.SizeF( 692F, 2F );
			pageHeaderTextLabel.StyleName = "pageHeaderTextStyle";
			pageHeaderTextLabel.StylePriority.UseTextAlignment = false;
			pageHeaderTextLabel.TextAlignment = TextAlignment.MiddleCenter;
			//
			// ds
			//
			this.ds.DataSource = typeof( TargetListReportDataSet );
			this.ds.Name = "ds";
			//
			// GroupFooter1
			//
			GroupFooter1.Controls.AddRange( new XRControl[] { footerLine } );
			GroupFooter1.HeightF = 16f;
			GroupFooter1.Name = "GroupFooter1";
			GroupFooter1.RepeatEveryPage = true;
			//
			// footerLine
			//
			footerLine.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			footerLine.Name = "footerLine";
			footerLine.SizeF = new System.Drawing.SizeF( 692F, 5F );
			footerLine.StyleName = "lineStyle";
			//
			// detailFooterTable
			//
			detailFooterTable.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			detailFooterTable.Name = "detailFooterTable";
			detailFooterTable.Rows.AddRange( new XRTableRow[] { xrTableRow7 } );
			detailFooterTable.SizeF = new System.Drawing.SizeF( 691.9995F, 20F );
			//
			// xrTableRow7
			//
			xrTableRow7.Cells.AddRange( new XRTableCell[] { pageFooterUserNameCell, pageFooterPageNumberCell } );
			xrTableRow7.Name = "xrTableRow7";
			xrTableRow7.Weight = 0.8000001220703311;
			//
			// pageFooterUserNameCell
			//
			pageFooterUserNameCell.Controls.AddRange( new XRControl[] { pageFooterUserNameLabel } );
			pageFooterUserNameCell.Name = "pageFooterUserNameCell";
			pageFooterUserNameCell.Text = "pageFooterUserNameCell";
			pageFooterUserNameCell.Weight = 1;
			//
			// pageFooterUserNameLabel
			//
			pageFooterUserNameLabel.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 0F );
			pageFooterUserNameLabel.Name = "pageFooterUserNameLabel";
			pageFooterUserNameLabel.Padding = new PaddingInfo( 2, 2, 0, 0, 100F );
			pageFooterUserNameLabel.PageInfo = PageInfo.UserName;
			pageFooterUserNameLabel.SizeF = new System.Drawing.SizeF( 345.9995F, 20F );
			pageFooterUserNameLabel.StyleName = "textLeftJustifiedStyle";
			//
			// pageFooterPageNumberCell
			//
			pageFooterPageNumberCell.Controls.AddRange( new XRControl[] { pageFooterPageNumberLabel } );
			pageFooterPageNumberCell.Name = "pageFooterPageNumberCell";
			pageFooterPageNumberCell.Text = "pageFooterPageNumberCell";
			pageFooterPageNumberCell.Weight = 1;
			//
			// pageFooterPageNumberLabel
			//
			pageFooterPageNumberLabel.Format = "Page: {0} of {1}";
			pageFooterPageNumberLabel.LocationFloat = new DevExpress.Utils.PointFloat( 0.0001424154F, 0F );
			pageFooterPageNumberLabel.Name = "pageFooterPageNumberLabel";
			pageFooterPageNumberLabel.Padding = new PaddingInfo( 2, 2, 0, 0, 100F );
			pageFooterPageNumberLabel.SizeF = new System.Drawing.SizeF( 345.9991F, 20F );
			pageFooterPageNumberLabel.StyleName = "textRightJustifiedStyle";
			//
			// pageFooterTextLabel
			//
			pageFooterTextLabel.DataBindings.AddRange( new XRBinding[] { new XRBinding( footerTextParameter, "Text", "" ) } );
			pageFooterTextLabel.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 31.25F );
			pageFooterTextLabel.Name = "pageFooterTextLabel";
			pageFooterTextLabel.Padding = new PaddingInfo( 2, 2, 0, 0, 100F );
			pageFooterTextLabel.SizeF = new System.Drawing.SizeF( 692F, 2F );
			pageFooterTextLabel.StyleName = "pageFooterTextStyle";
			pageFooterTextLabel.StylePriority.UseTextAlignment = false;
			pageFooterTextLabel.TextAlignment = TextAlignment.MiddleCenter;
			//
			// DetailReport
			//
			DetailReport.Bands.AddRange( new Band[] { Detail1, GroupHeader1 } );
			DetailReport.DataMember = "TargetList.Targets";
			DetailReport.DataSource = this.ds;
			DetailReport.Level = 0;
			DetailReport.Name = "DetailReport";
			//
			// Detail1
			//
			Detail1.Controls.AddRange( new XRControl[] { detailTable } );
			Detail1.HeightF = 20f;
			Detail1.Name = "Detail1";
			//
			// GroupHeader1
			//
			GroupHeader1.Controls.AddRange( new XRControl[] { detailHeaderTable } );
			GroupHeader1.HeightF = 25f;
			GroupHeader1.KeepTogether = true;
			GroupHeader1.Name = "GroupHeader1";
			GroupHeader1.RepeatEveryPage = true;
			//
			// PageHeader
			//
			PageHeader.Controls.AddRange( new XRControl[] { pageHeaderTable, pageHeaderTextLabel } );
			PageHeader.HeightF = 88f;
			PageHeader.Name = "PageHeader";
			//
			// pageHeaderTable
			//
			pageHeaderTable.LocationFloat = new DevExpress.Utils.PointFloat( 0F, 1.999998F );
			pageHeaderTable.Name = "pageHeaderTable";
			pageHeaderTable.Rows.AddRange( new XRTableRow[] { xrTableRow2, xrTableRow3, xrTableRow4 } );
			pageHeaderTable.SizeF = new System.Drawing.SizeF( 692.0004F, 86F );
			//
			// PageFooter
			//
			PageFooter.Controls.AddRange( new XRControl[] { pageFooterTextLabel, detailFooterTable } );
			PageFooter.HeightF = 33.25f;
			PageFooter.Name = "PageFooter";
			//
			// TargetListXtraReport
			//
			Bands.AddRange( new Band[] { Detail, TopMargin, BottomMargin, GroupFooter1, DetailReport, PageHeader, PageFooter } );
			ComponentStorage.AddRange( new IComponent[] { this.ds } );
			DataMember = "TargetList";
			DataSource = this.ds;
			DisplayName = "Target List Report";
			Margins = new System.Drawing.Printing.Margins( 79, 79, 79, 79 );
			Parameters.AddRange( new DevExpress.XtraReports.Parameters.Parameter[] { footerTextParameter, headerTextParameter, dateTimeParameter } );
			StyleSheet.AddRange( GetAllStyles );
			Version = "15.2";
			((ISupportInitialize) (pageDetailTable)).EndInit();
			((ISupportInitialize) (detailHeaderTable)).EndInit();
			((ISupportInitialize) (detailTable)).EndInit();
			((ISupportInitialize) (ds)).EndInit();
			((ISupportInitialize) (detailFooterTable)).EndInit();
			((ISupportInitialize) (pageHeaderTable)).EndInit();
			((ISupportInitialize) (this)).EndInit();

		}

		#endregion
	}
}
