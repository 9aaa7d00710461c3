namespace QuabeNix.Integration
{
    using System.Windows.Controls;

    /// <summary>
    /// Holds a control that needs a sibling product, such as ZALVOTO Inventory.
    /// </summary>
    public class SiblingRequiredControl : ContentControl
    {
    }
}
