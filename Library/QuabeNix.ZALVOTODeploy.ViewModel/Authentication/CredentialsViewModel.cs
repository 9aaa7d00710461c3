namespace QuabeNix.Authentication
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Net;
    using System.Security;

    /// <summary>
    /// Stored credentials, as the console shows and uses them.
    /// </summary>
    public sealed class CredentialsViewModel : NotifyObject
    {
        [NotNull]
        private readonly Credentials _model;

        /// <summary>
        /// The user name they are stored under; null until they are stored.
        /// </summary>
        [CanBeNull]
        private string _storedUserName;

        private CredentialsViewModel([NotNull] Credentials model)
        {
            _model = model;
        }

        public CredentialsViewModel() : this(new Credentials(string.Empty, new SecureString()))
        {
        }

        [NotNull]
        public CredentialsId Id => new CredentialsId(_model.UserName);

        [NotNull]
        public string UserName { get => _model.UserName; set => _model.UserName = value; }

        [NotNull]
        public SecureString Password { get => _model.Password; set => _model.Password = value; }

        /// <summary>
        /// Logs the user on to Windows with the password (as a network logon, or an interactive one), and
        /// throws when Windows refuses them.
        /// </summary>
        public void TestCredentials(bool interactive)
        {
            var domain = UserName.Contains("\\") ? UserName.Substring(0, UserName.IndexOf('\\')) : ".";
            if (!Win32.LogonUser(UserName.Substring(UserName.IndexOf('\\') + 1), domain, new NetworkCredential(string.Empty, Password).Password, interactive ? 2 : 3, 0, out var token))
            {
                throw new Win32Exception();
            }

            Win32.CloseHandle(token);
        }

        /// <summary>
        /// Stores the credentials; when the user name was changed, in place of those stored under the old one.
        /// </summary>
        public void AcceptChanges()
        {
            if (_storedUserName != null && !_storedUserName.EqualsIgnoreCase(UserName))
            {
                new Credentials(_storedUserName, Password).Delete();
            }

            _model.Save();
            _storedUserName = UserName;
        }

        /// <summary>
        /// Removes the stored credentials.
        /// </summary>
        public void Delete() => new Credentials(_storedUserName ?? UserName, Password).Delete();

        /// <summary>
        /// All stored credentials, by user name.
        /// </summary>
        [NotNull]
        public static IEnumerable<CredentialsViewModel> AllCredentials => Credentials.OpenAllIds().Select(Get).Where(item => item != null).ToList();

        [CanBeNull]
        public static CredentialsViewModel Get([CanBeNull] CredentialsId id)
        {
            var model = id == null ? null : Credentials.Open(id.UserName);
            return model == null ? null : new CredentialsViewModel(model) { _storedUserName = model.UserName };
        }

        /// <summary>
        /// The default credentials.
        /// </summary>
        public static class Default
        {
            [NotNull]
            public static CredentialsViewModel Current => new CredentialsViewModel(Credentials.OpenDefault());
        }

        /// <summary>
        /// Tests the credentials with Windows, stores them and has the service run as them, as the startup wizard's
        /// credentials panel saves them; throws at the first step that fails.
        /// </summary>
        public void SaveAsServiceAccount()
        {
            TestCredentials(false);
            AcceptChanges();
            QuabeNix.Services.ServerService.Current.SetUserName(UserName);
        }
    }

    /// <summary>
    /// Reads the stored credentials.
    /// </summary>
    public sealed class CredentialsClient
    {
        [NotNull]
        public static CredentialsClient Current { get; } = new CredentialsClient();

        [CanBeNull]
        public CredentialsViewModel OpenByName([CanBeNull] string userName) => userName.IsEmpty() ? null : CredentialsViewModel.Get(new CredentialsId(userName));
    }
}
