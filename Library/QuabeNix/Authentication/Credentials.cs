namespace QuabeNix.Authentication
{
    using System;
    using System.Linq;
    using System.Security;
    using System.Security.Cryptography;
    using System.Text;
    using QuabeNix.Data;

    /// <summary>
    /// An account that deployments run as, from the database's Credentials table. The password is kept
    /// encrypted for this computer.
    /// </summary>
    public sealed class Credentials
    {
        public Credentials([NotNull] string userName, [NotNull] SecureString password)
        {
            UserName = userName;
            Password = password;
        }

        [NotNull]
        public string UserName { get; set; }

        [NotNull]
        public SecureString Password { get; set; }

        /// <summary>
        /// The default credentials; without any, the account this program runs as, with no password.
        /// </summary>
        [NotNull]
        public static Credentials OpenDefault()
        {
            return Open(null) ?? new Credentials(Environment.UserDomainName + @"\" + Environment.UserName, new SecureString());
        }

        /// <summary>
        /// The credentials of the user name; null gives the default ones.
        /// </summary>
        [CanBeNull]
        public static Credentials Open([CanBeNull] string userName)
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                var row = database.Query("select UserName, Password from Credentials where UserName = @0 or (@0 is null and IsDefault = 1)", userName).FirstOrDefault();
                return row == null ? null : new Credentials(row.Get<string>("UserName"), Decrypt(row.Get<string>("Password")));
            }
        }

        /// <summary>
        /// Stores the credentials under their user name, the password encrypted for this computer.
        /// </summary>
        public void Save()
        {
            var encrypted = Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(new System.Net.NetworkCredential(string.Empty, Password).Password), null, DataProtectionScope.LocalMachine));
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("insert or replace into Credentials (UserName, Password, IsDefault) values (@0, @1, (select count(*) = 0 from Credentials where UserName <> @0 and IsDefault = 1))", UserName, encrypted);
            }
        }

        /// <summary>
        /// Removes the stored credentials of the user name.
        /// </summary>
        public void Delete()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase())
            {
                database.Execute("delete from Credentials where UserName = @0", UserName);
            }
        }

        [NotNull]
        private static SecureString Decrypt([CanBeNull] string encrypted)
        {
            var password = new SecureString();
            if (encrypted.IsNotEmpty())
            {
                Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(encrypted), null, DataProtectionScope.LocalMachine)).ToList().ForEach(password.AppendChar);
            }

            password.MakeReadOnly();
            return password;
        }

        [NotNull]
        public CredentialsId CredentialsId => new CredentialsId(UserName);

        /// <summary>
        /// The keys of all stored credentials, by user name.
        /// </summary>
        [NotNull]
        public static System.Collections.Generic.List<CredentialsId> OpenAllIds()
        {
            using (var database = Assert.NotNull(DatabaseManager.Current).NewDatabase(readOnly: true))
            {
                return database.Query("select UserName from Credentials order by UserName").Select(row => new CredentialsId(row.Get<string>("UserName"))).ToList();
            }
        }
    }
}

namespace QuabeNix.Authentication
{
    /// <summary>
    /// Names stored credentials by their key, the user name.
    /// </summary>
    public sealed class CredentialsId
    {
        public CredentialsId([NotNull] string userName)
        {
            UserName = userName;
        }

        [NotNull]
        public string UserName { get; }

        public override bool Equals(object obj) => obj is CredentialsId other && other.UserName.EqualsIgnoreCase(UserName);

        public override int GetHashCode() => UserName.ToUpperInvariant().GetHashCode();

        public override string ToString() => UserName;
    }
}

namespace QuabeNix.Authentication
{
    /// <summary>
    /// The user of the program.
    /// </summary>
    public sealed class User
    {
        [NotNull]
        public static User Current { get; } = new User();

        [NotNull]
        public string ID => System.Environment.UserDomainName + "\\" + System.Environment.UserName;
    }
}
