namespace QuabeNix.Reports.DevEx
{
    using System;
    using System.Globalization;
    using System.Linq;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraReports.Parameters;
    using DevExpress.XtraReports.UI;
    using QuabeNix.Output;
    using QuabeNix.Units;

    /// <summary>
    /// The base of the programs' reports: the parameters that their page headers and footers show, the styles that
    /// their controls name, and the layout of the controls across the width between the page's margins.
    /// </summary>
    public class AAXtraReportBase : XtraReport
    {
        [NotNull]
        private static readonly string[] StyleNames =
        {
            "boldFieldStyle",
            "detailTableStyle",
            "evenRowStyle",
            "groupLevel1Style",
            "headerTableStyle",
            "lineStyle",
            "oddRowStyle",
            "pageFooterTextStyle",
            "pageHeaderStyle",
            "pageHeaderSubTitleStyle",
            "pageHeaderTextStyle",
            "textLeftJustifiedStyle",
            "textRightJustifiedStyle",
        };

        public AAXtraReportBase()
        {
            dateTimeParameter.Value = DateTime.Now.ToString("g", CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Each style that the reports' controls name, new for this report.
        /// </summary>
        [NotNull]
        protected XRControlStyle[] GetAllStyles => StyleNames.Select(name => new XRControlStyle { Name = name }).ToArray();

        /// <summary>
        /// Where the text above each page stands.
        /// </summary>
        protected TextAlignment HeaderTextAlignment { get; set; } = TextAlignment.MiddleCenter;

        /// <summary>
        /// Where the text below each page stands.
        /// </summary>
        protected TextAlignment FooterTextAlignment { get; set; } = TextAlignment.MiddleCenter;

        /// <summary>
        /// Takes the name and the page texts of the definition, none without one, and lays the report out on its page.
        /// </summary>
        public virtual void UseDefinition([CanBeNull] IPrintSourceDefinition definition)
        {
            definitionNameParameter.Value = definition?.Name;
            headerTextParameter.Value = definition?.HeaderText;
            footerTextParameter.Value = definition?.FooterText;

            // The page's size and margins are in hundredths of an inch.
            var left = Margins?.Left ?? 0;
            var right = Margins?.Right ?? 0;
            var top = Margins?.Top ?? 0;
            var bottom = Margins?.Bottom ?? 0;
            OnMarginOrSizeChanged(new Size<DeciInch>(new DeciInch((PageWidth - left - right) / 10d), new DeciInch((PageHeight - top - bottom) / 10d)));
        }

        /// <summary>
        /// Fits the controls to the size between the page's margins.
        /// </summary>
        protected virtual void OnMarginOrSizeChanged(Size<DeciInch> size)
        {
        }

        [NotNull]
        protected readonly Parameter dateTimeParameter = new Parameter { Name = "dateTimeParameter", Description = "Printed", Visible = false };

        [NotNull]
        protected readonly Parameter definitionNameParameter = new Parameter { Name = "definitionNameParameter", Description = "Definition", Visible = false };

        [NotNull]
        protected readonly Parameter footerTextParameter = new Parameter { Name = "footerTextParameter", Description = "Footer", Visible = false };

        [NotNull]
        protected readonly Parameter headerTextParameter = new Parameter { Name = "headerTextParameter", Description = "Header", Visible = false };

        /// <summary>
        /// Published when the report's data has been loaded.
        /// </summary>
        [NotNull]
        protected readonly QuabeNix.Containers.NotifyEvent<EventArgs> _isLoadedChanged = new QuabeNix.Containers.NotifyEvent<EventArgs>();

        [NotNull]
        public QuabeNix.Containers.NotifyEvent<EventArgs> IsLoadedChanged => _isLoadedChanged;

        /// <summary>
        /// Whether the report's data is loaded, so that its document can be made.
        /// </summary>
        public virtual bool IsLoaded => true;

        /// <summary>
        /// Called once as the report is disposed of.
        /// </summary>
        protected virtual void OnDisposing()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                OnDisposing();
            }

            base.Dispose(disposing);
        }
    }
}
