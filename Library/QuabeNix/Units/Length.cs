namespace QuabeNix.Units
{
    /// <summary>
    /// A length as a number of tenths of an inch.
    /// </summary>
    public struct Length
    {
        private Length(double value)
        {
            Value = value;
        }

        public double Value { get; }

        public static explicit operator Length(DeciInch value) => new Length(value.Value);

        public static explicit operator double(Length value) => value.Value;
    }
}
