namespace QuabeNix.UI
{
    /// <summary>
    /// A window that its view-model closes.
    /// </summary>
    public interface ICloseable
    {
        void Close();
    }
}
