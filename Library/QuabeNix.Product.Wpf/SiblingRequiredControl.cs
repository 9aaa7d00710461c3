namespace QuabeNix.Integration
{
    using System.Windows.Controls;

    /// <summary>
    /// Holds a control that needs a sibling product, such as ZALVOTO Inventory. While it is disabled, its tooltip
    /// tells why (RequiredText).
    /// </summary>
    public class SiblingRequiredControl : ContentControl
    {
        [CanBeNull]
        private string _requiredText;

        public SiblingRequiredControl()
        {
            ToolTipService.SetShowOnDisabled(this, true);
            IsEnabledChanged += (sender, e) => ShowRequiredText();
        }

        /// <summary>
        /// What the control tells when the sibling is missing.
        /// </summary>
        [CanBeNull]
        public string RequiredText
        {
            get => _requiredText;
            set
            {
                _requiredText = value;
                ShowRequiredText();
            }
        }

        /// <summary>
        /// The licence the sibling needs.
        /// </summary>
        public License.AALicenseMode RequiredSiblingLicense { get; set; }

        private void ShowRequiredText() => ToolTip = IsEnabled ? null : RequiredText;
    }
}
