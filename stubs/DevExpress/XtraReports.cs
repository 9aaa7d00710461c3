// Stand-in for DevExpress, a commercial UI suite not available here. Holds only what the console's
// code names from DevExpress.XtraReports.UI, DevExpress.XtraReports.Parameters and
// DevExpress.DataAccess.ObjectBinding. A report is not rendered: it holds its data, bands and controls,
// building its document does nothing, and each export writes an empty file.

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using DevExpress.Drawing;
using DevExpress.Utils;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.Parameters;

namespace DevExpress.XtraReports.UI
{
    public class XRControl : Component
    {
        public string Name { get; set; }

        public float Dpi { get; set; }

        public PointFloat LocationFloat { get; set; }

        public SizeF SizeF { get; set; }

        public float HeightF
        {
            get { return SizeF.Height; }
            set { SizeF = new SizeF(SizeF.Width, value); }
        }

        public string Text { get; set; }

        public Font Font { get; set; }

        public PaddingInfo Padding { get; set; }

        public TextAlignment TextAlignment { get; set; }

        public BorderSide Borders { get; set; }

        public float BorderWidth { get; set; }

        public string StyleName { get; set; }

        public string EvenStyleName { get; set; }

        public string OddStyleName { get; set; }

        public StylePriority StylePriority { get; } = new StylePriority();

        public bool Visible { get; set; } = true;

        public bool KeepTogether { get; set; }

        public List<XRControl> Controls { get; } = new List<XRControl>();

        public List<XRBinding> DataBindings { get; } = new List<XRBinding>();

        public event EventHandler<CancelEventArgs> BeforePrint;
    }

    public class StylePriority
    {
        public bool UseBorders { get; set; } = true;

        public bool UseBorderWidth { get; set; } = true;

        public bool UseFont { get; set; } = true;

        public bool UsePadding { get; set; } = true;

        public bool UseTextAlignment { get; set; } = true;
    }

    public class XRControlStyle
    {
        public string Name { get; set; }
    }

    public class XRBinding
    {
        public XRBinding(string propertyName, object dataSource, string dataMember)
        {
            PropertyName = propertyName;
            DataSource = dataSource;
            DataMember = dataMember;
        }

        public XRBinding(Parameter parameter, string propertyName, string formatString)
        {
            Parameter = parameter;
            PropertyName = propertyName;
            FormatString = formatString;
        }

        public string PropertyName { get; }

        public object DataSource { get; }

        public string DataMember { get; }

        public Parameter Parameter { get; }

        public string FormatString { get; }
    }

    public class XRFieldEmbeddableControl : XRControl
    {
    }

    public class XRLabel : XRFieldEmbeddableControl
    {
        public string NullValueText { get; set; }

        public bool Multiline { get; set; }

        public bool WordWrap { get; set; } = true;
    }

    public class XRPageInfo : XRLabel
    {
        public PageInfo PageInfo { get; set; }

        public string Format { get; set; }
    }

    public class XRLine : XRControl
    {
    }

    public class XRTable : XRControl, ISupportInitialize
    {
        public List<XRTableRow> Rows { get; } = new List<XRTableRow>();

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    public class XRTableRow : XRControl
    {
        public List<XRTableCell> Cells { get; } = new List<XRTableCell>();

        public double Weight { get; set; }
    }

    public class XRTableCell : XRLabel
    {
        public double Weight { get; set; }
    }

    public enum PageBreak
    {
        None,
        BeforeBandExceptFirstEntry,
        AfterBand
    }

    public enum XRColumnSortOrder
    {
        Ascending,
        Descending
    }

    public class GroupField
    {
        public GroupField(string fieldName, XRColumnSortOrder sortOrder)
        {
            FieldName = fieldName;
            SortOrder = sortOrder;
        }

        public string FieldName { get; }

        public XRColumnSortOrder SortOrder { get; }
    }

    public enum FieldType
    {
        TimeSpan
    }

    public class CalculatedField
    {
        public string Name { get; set; }

        public string DataMember { get; set; }

        public string Expression { get; set; }

        public FieldType FieldType { get; set; }
    }

    public class FormattingRule
    {
        public string Name { get; set; }
    }

    public abstract class Band : XRControl
    {
        public PageBreak PageBreak { get; set; }

        public bool Expanded { get; set; } = true;
    }

    public class DetailBand : Band
    {
        public List<GroupField> SortFields { get; } = new List<GroupField>();

        public bool KeepTogetherWithDetailReports { get; set; }
    }

    public class TopMarginBand : Band
    {
    }

    public class BottomMarginBand : Band
    {
    }

    public class PageHeaderBand : Band
    {
    }

    public class PageFooterBand : Band
    {
    }

    public abstract class GroupBand : Band
    {
        public bool RepeatEveryPage { get; set; }
    }

    public class GroupHeaderBand : GroupBand
    {
        public List<GroupField> GroupFields { get; } = new List<GroupField>();
    }

    public class GroupFooterBand : GroupBand
    {
    }

    public class XtraReportBase : Band
    {
        public List<Band> Bands { get; } = new List<Band>();

        public object DataSource { get; set; }

        public string DataMember { get; set; }

        public string FilterString { get; set; }

        // No document is built, so there is no current row.
        public object GetCurrentColumnValue(string columnName)
        {
            return null;
        }
    }

    public class DetailReportBand : XtraReportBase
    {
        public int Level { get; set; }
    }

    public class XtraReport : XtraReportBase, ISupportInitialize
    {
        public List<IComponent> ComponentStorage { get; } = new List<IComponent>();

        public List<Parameter> Parameters { get; } = new List<Parameter>();

        public List<XRControlStyle> StyleSheet { get; } = new List<XRControlStyle>();

        public List<CalculatedField> CalculatedFields { get; } = new List<CalculatedField>();

        public List<FormattingRule> FormattingRuleSheet { get; } = new List<FormattingRule>();

        public DXMargins Margins { get; set; }

        // In hundredths of an inch, as the margins; a Letter page by default.
        public int PageWidth { get; set; } = 850;

        public int PageHeight { get; set; } = 1100;

        public string Version { get; set; }

        public string DisplayName { get; set; }

        public bool IsDisposed { get; private set; }

        public void CreateDocument(bool buildPagesInBackground)
        {
        }

        public void ExportToCsv(string path)
        {
            WriteNothing(path);
        }

        public void ExportToHtml(string path)
        {
            WriteNothing(path);
        }

        public void ExportToImage(string path)
        {
            WriteNothing(path);
        }

        public void ExportToMht(string path)
        {
            WriteNothing(path);
        }

        public void ExportToPdf(string path, PdfExportOptions options)
        {
            WriteNothing(path);
        }

        public void ExportToRtf(string path)
        {
            WriteNothing(path);
        }

        public void ExportToText(string path)
        {
            WriteNothing(path);
        }

        public void ExportToXls(string path, XlsExportOptions options)
        {
            WriteNothing(path);
        }

        public void ExportToXlsx(string path, XlsxExportOptions options)
        {
            WriteNothing(path);
        }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        private static void WriteNothing(string path)
        {
            File.WriteAllBytes(path, new byte[0]);
        }
    }
}

namespace DevExpress.XtraReports.Parameters
{
    public class Parameter
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public string ValueInfo { get; set; }

        public object Value { get; set; }

        public bool Visible { get; set; } = true;
    }
}

namespace DevExpress.DataAccess.ObjectBinding
{
    public class ObjectDataSource : Component, ISupportInitialize
    {
        public ObjectDataSource(IContainer container)
        {
            container?.Add(this);
        }

        public string Name { get; set; }

        public object DataSource { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }
}
