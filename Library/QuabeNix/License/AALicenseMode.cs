namespace QuabeNix.License
{
    /// <summary>
    /// The licence that a feature or a sibling product needs, as menus mark it.
    /// </summary>
    public enum AALicenseMode
    {
        None,
    }
}
