namespace QuabeNix.Units
{
    /// <summary>
    /// A width and height in one unit.
    /// </summary>
    public struct Size<T>
    {
        public Size(T width, T height)
        {
            Width = width;
            Height = height;
        }

        public T Width { get; }

        public T Height { get; }
    }
}
