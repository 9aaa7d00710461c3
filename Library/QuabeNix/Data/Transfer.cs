namespace QuabeNix.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// Data on its way out of the program (or in), independent of the format it is written in.
    /// </summary>
    public abstract class Transfer
    {
        [NotNull]
        internal abstract XElement ToXml();

        [NotNull]
        internal abstract JToken ToJson();
    }

    /// <summary>
    /// A named set of text values, in the order they were added.
    /// </summary>
    public sealed class TransferMap : Transfer
    {
        private readonly List<KeyValuePair<string, string>> _values = new List<KeyValuePair<string, string>>();

        public TransferMap([NotNull] string name)
        {
            Name = name;
        }

        [NotNull]
        public string Name { get; }

        public void Add([NotNull] string key, [CanBeNull] string value, bool skipIfEmpty)
        {
            if (!(skipIfEmpty && value.IsEmpty()))
            {
                _values.Add(new KeyValuePair<string, string>(key, value));
            }
        }

        internal override XElement ToXml()
        {
            return new XElement(Name, _values.Select(pair => new XElement(pair.Key, pair.Value)));
        }

        internal override JToken ToJson()
        {
            return new JObject(_values.Select(pair => new JProperty(pair.Key, pair.Value)));
        }

        /// <summary>
        /// The first value added under the key, or null.
        /// </summary>
        [CanBeNull]
        public string this[[NotNull] string key]
        {
            get { return _values.FirstOrDefault(pair => pair.Key == key).Value; }
        }

        /// <summary>
        /// The keys and values, in the order they were added.
        /// </summary>
        [NotNull]
        public IEnumerable<KeyValuePair<string, string>> Pairs => _values;
    }

    /// <summary>
    /// Transfers written one after the other, as a copy of several items is; in JSON each map is written under its name.
    /// </summary>
    public sealed class TransferList : Transfer
    {
        [NotNull]
        public List<Transfer> ListItems { get; } = new List<Transfer>();

        public void Add([NotNull] Transfer item)
        {
            ListItems.Add(item);
        }

        internal override XElement ToXml()
        {
            return new XElement("List", ListItems.Select(item => item.ToXml()));
        }

        internal override JToken ToJson()
        {
            return new JArray(ListItems.Select(item => item is TransferMap map ? new JObject(new JProperty(map.Name, map.ToJson())) : item.ToJson()));
        }
    }

    public abstract class TransferFormat
    {
        [NotNull]
        public static readonly TransferFormat Xml = new XmlTransferFormat();

        [NotNull]
        public static readonly TransferFormat Json = new JsonTransferFormat();

        [NotNull]
        public abstract string ToString([NotNull] Transfer transfer);

        /// <summary>
        /// The map (or, in JSON, the list of maps) that text written in this format holds, or null when the text holds neither.
        /// </summary>
        [CanBeNull]
        public abstract Transfer ParseOrDefault([CanBeNull] string text);

        private sealed class XmlTransferFormat : TransferFormat
        {
            public override string ToString(Transfer transfer)
            {
                return transfer.ToXml().ToString();
            }

            public override Transfer ParseOrDefault(string text)
            {
                try
                {
                    return Parse(XElement.Parse(text));
                }
                catch (System.Xml.XmlException)
                {
                    return null;
                }
            }
        }

        private sealed class JsonTransferFormat : TransferFormat
        {
            public override string ToString(Transfer transfer)
            {
                return transfer.ToJson().ToString(Formatting.Indented);
            }

            public override Transfer ParseOrDefault(string text)
            {
                JToken token;
                try
                {
                    token = JToken.Parse(text);
                }
                catch (JsonException)
                {
                    return null;
                }

                return FromToken(token, string.Empty);
            }

            [CanBeNull]
            private static Transfer FromToken([NotNull] JToken token, [NotNull] string name)
            {
                if (token is JArray array)
                {
                    var list = new TransferList();
                    array.Select(item => item is JObject named && named.Count == 1 && named.First is JProperty { Value: JContainer value } property ? FromToken(value, property.Name) : FromToken(item, string.Empty))
                        .Where(item => item != null).ForEach(list.Add);
                    return list;
                }

                if (!(token is JObject json))
                {
                    return null;
                }

                var map = new TransferMap(name);
                foreach (var property in json.Properties())
                {
                    map.Add(property.Name, property.Value.Type == JTokenType.Null ? null : property.Value.ToString(), false);
                }

                return map;
            }
        }

        /// <summary>
        /// The map that an element written as XML holds: its name and the text of each of its child elements.
        /// </summary>
        [NotNull]
        public TransferMap Parse([NotNull] XElement element)
        {
            var map = new TransferMap(element.Name.LocalName);
            foreach (var child in element.Elements())
            {
                map.Add(child.Name.LocalName, child.Value, false);
            }

            return map;
        }
    }

    public static class TransferExtensions
    {
        /// <summary>
        /// The transfer written as JSON text.
        /// </summary>
        [NotNull]
        public static string ToJson([NotNull] this Transfer transfer)
        {
            return TransferFormat.Json.ToString(transfer);
        }
    }
}
