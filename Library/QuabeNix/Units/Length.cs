namespace QuabeNix.Units
{
    /// <summary>
    /// A length that a report's controls take: tenths of an inch.
    /// </summary>
    public struct Length
    {
        public Length(DeciInch value)
        {
            Value = value;
        }

        public DeciInch Value { get; }

        public static explicit operator Length(DeciInch value) => new Length(value);

        public static implicit operator DeciInch(Length value) => value.Value;

        public static explicit operator double(Length value) => value.Value.Value;
    }
}
