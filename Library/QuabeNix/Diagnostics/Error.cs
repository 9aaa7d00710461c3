namespace QuabeNix.Diagnostics
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    /// <summary>
    /// What is kept of an exception: its type, message and data. It is stored in the database as XML.
    /// </summary>
    public sealed class Error
    {
        private Error()
        {
        }

        /// <summary>
        /// A new error that records no failure.
        /// </summary>
        [NotNull]
        public static Error Empty
        {
            get { return new Error(); }
        }

        [NotNull]
        public string TypeName { get; private set; } = string.Empty;

        [NotNull]
        public string Message { get; private set; } = string.Empty;

        [NotNull]
        public Dictionary<string, string> Data { get; } = new Dictionary<string, string>();

        public bool IsEmpty
        {
            get { return TypeName.IsEmpty() && Message.IsEmpty(); }
        }

        [NotNull]
        public static Error Create([CanBeNull] Exception exception)
        {
            var error = new Error();
            if (exception != null)
            {
                error.TypeName = exception.GetType().Name;
                error.Message = exception.Message;
                foreach (DictionaryEntry entry in exception.Data)
                {
                    error.Data[entry.Key.AsString()] = entry.Value.AsString();
                }
            }

            return error;
        }

        /// <summary>
        /// The value as an error: itself, the record of an exception, or an empty error.
        /// </summary>
        [NotNull]
        public static Error AsError([CanBeNull] object value)
        {
            return value as Error ?? (value is Exception exception ? Create(exception) : Empty);
        }

        [NotNull]
        public static Error Deserialize([CanBeNull] string text)
        {
            var error = new Error();
            if (text.IsNotEmpty())
            {
                var element = XElement.Parse(text);
                error.TypeName = (string)element.Attribute("Type") ?? string.Empty;
                error.Message = (string)element.Attribute("Message") ?? string.Empty;
                foreach (var data in element.Elements("Data"))
                {
                    error.Data[(string)data.Attribute("Name") ?? string.Empty] = data.Value;
                }
            }

            return error;
        }

        [CanBeNull]
        public string Serialize()
        {
            if (IsEmpty && Data.Count == 0)
            {
                return null;
            }

            return new XElement(
                "Error",
                new XAttribute("Type", TypeName),
                new XAttribute("Message", Message),
                Data.Select(pair => new XElement("Data", new XAttribute("Name", pair.Key), pair.Value))).ToString(SaveOptions.DisableFormatting);
        }

        public override string ToString()
        {
            return Message;
        }
    }
}
