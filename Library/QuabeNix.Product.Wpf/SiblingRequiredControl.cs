namespace QuabeNix.Integration
{
    using System.Windows.Controls;

    /// <summary>
    /// Holds a control that needs a sibling product, such as ZALVOTO Inventory.
    /// </summary>
    public class SiblingRequiredControl : ContentControl
    {
        /// <summary>
        /// What the control tells when the sibling is missing.
        /// </summary>
        [CanBeNull]
        public string RequiredText { get; set; }

        /// <summary>
        /// The licence the sibling needs.
        /// </summary>
        public License.AALicenseMode RequiredSiblingLicense { get; set; }
    }
}
