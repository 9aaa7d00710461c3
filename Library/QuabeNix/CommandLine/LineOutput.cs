namespace QuabeNix.CommandLine
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Command output as lines of "Key: value", the values aligned, or of bare values.
    /// </summary>
    public sealed class LineOutput
    {
        private readonly List<KeyValuePair<string, string>> _lines = new List<KeyValuePair<string, string>>();

        public void AddLine([NotNull] string key, [CanBeNull] string value, bool skipIfEmpty)
        {
            if (!(skipIfEmpty && value.IsEmpty()))
            {
                _lines.Add(new KeyValuePair<string, string>(key, value));
            }
        }

        public void AddLineValue([CanBeNull] string value)
        {
            _lines.Add(new KeyValuePair<string, string>(null, value));
        }

        public override string ToString()
        {
            var width = _lines.Select(line => (line.Key ?? string.Empty).Length).DefaultIfEmpty().Max() + 2;
            return _lines.Select(line => line.Key == null ? line.Value : (line.Key + ":").PadRight(width) + line.Value).JoinLines();
        }
    }
}
