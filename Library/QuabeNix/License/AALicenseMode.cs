namespace QuabeNix.License
{
    /// <summary>
    /// The licence mode that a sibling product needs.
    /// </summary>
    public enum AALicenseMode
    {
        None,
    }
}
