namespace QuabeNix.Units
{
    /// <summary>
    /// A length in tenths of an inch.
    /// </summary>
    public struct DeciInch
    {
        public DeciInch(double value)
        {
            Value = value;
        }

        public double Value { get; }
    }
}
