namespace QuabeNix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;

    /// <summary>
    /// Values kept under one registry key of the current user or of the machine.
    /// </summary>
    public abstract class RegistrySettings : IDisposable
    {
        [NotNull]
        private readonly RegistryKey _key;

        protected RegistrySettings(bool isUser, [NotNull] string keyPath)
        {
            _key = (isUser ? Registry.CurrentUser : Registry.LocalMachine).CreateSubKey(keyPath);
        }

        [NotNull]
        public string ReadString([NotNull] string name, [CanBeNull] string defaultValue)
        {
            return _key.GetValue(name) as string ?? defaultValue;
        }

        public void WriteString([NotNull] string name, [CanBeNull] string value, [CanBeNull] string defaultValue = null)
        {
            if (value == null || value == defaultValue)
            {
                _key.DeleteValue(name, false);
            }
            else
            {
                _key.SetValue(name, value);
            }
        }

        public void WriteObject([NotNull] string name, [CanBeNull] object value, [CanBeNull] object defaultValue)
        {
            WriteString(name, value?.ToString(), defaultValue?.ToString());
        }

        public bool ReadBoolean([NotNull] string name, bool defaultValue)
        {
            return bool.TryParse(ReadString(name, null), out var value) ? value : defaultValue;
        }

        public void WriteBoolean([NotNull] string name, bool value, bool? defaultValue = null)
        {
            WriteString(name, value.ToString(), defaultValue?.ToString());
        }

        /// <summary>
        /// The value under the name, as WriteObject wrote it; the default when there is none or it does not parse.
        /// </summary>
        public T Read<T>([NotNull] string name, T defaultValue)
        {
            var text = ReadString(name, null);
            try
            {
                return text == null ? defaultValue : (T)Convert.ChangeType(text, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return defaultValue;
            }
        }

        [NotNull]
        public IEnumerable<string> ReadStrings([NotNull] string name)
        {
            return _key.GetValue(name) as string[] ?? new string[0];
        }

        public bool WriteStrings([NotNull] string name, [NotNull] IEnumerable<string> values)
        {
            _key.SetValue(name, values.ToArray(), RegistryValueKind.MultiString);
            return true;
        }

        protected bool IsEmpty => _key.ValueCount == 0;

        protected static void CopyTo([NotNull] RegistrySettings source, [NotNull] RegistrySettings target)
        {
            foreach (var name in source._key.GetValueNames())
            {
                target._key.SetValue(name, source._key.GetValue(name), source._key.GetValueKind(name));
            }
        }

        public void Dispose()
        {
            _key.Dispose();
        }

        /// <summary>
        /// The key that protects the secure values of these settings.
        /// </summary>
        [CanBeNull]
        protected virtual string GetSecureKey()
        {
            return null;
        }

        /// <summary>
        /// Deletes the value; false when there was none.
        /// </summary>
        public bool DeleteValue([NotNull] string name)
        {
            if (_key.GetValue(name) == null)
            {
                return false;
            }

            _key.DeleteValue(name, false);
            return true;
        }

        [NotNull]
        public string ReadString([NotNull] string name)
        {
            return ReadString(name, string.Empty);
        }

        [NotNull]
        public IEnumerable<string> GetValueNames()
        {
            return _key.GetValueNames();
        }
    }
}
