namespace QuabeNix.License
{
    /// <summary>
    /// The licence that a feature needs, as menus mark it.
    /// </summary>
    public enum AALicenseMode
    {
        None,
    }
}
