namespace QuabeNix
{
    using System;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;

    public static class Encryption
    {
        [NotNull]
        public static SecureString ToSecureString([CanBeNull] string value)
        {
            var result = new SecureString();
            foreach (var character in value ?? string.Empty)
            {
                result.AppendChar(character);
            }

            return result;
        }

        /// <summary>
        /// The text protected for the current user, as UnprotectForUser reads it.
        /// </summary>
        [NotNull]
        public static string ProtectForUser([NotNull] string text)
        {
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(text), null, DataProtectionScope.CurrentUser));
        }

        /// <summary>
        /// The text from its protected form: base64 of its UTF-8 bytes protected by Windows (DPAPI) for
        /// the current user, so only that user on that computer reads it.
        /// </summary>
        [NotNull]
        public static string UnprotectForUser([NotNull] string protectedText)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(protectedText), null, DataProtectionScope.CurrentUser));
        }
    }
}
