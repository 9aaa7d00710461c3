namespace QuabeNix.Authentication
{
    using System.Security;

    /// <summary>
    /// Stored credentials, as the console shows and uses them.
    /// </summary>
    public sealed class CredentialsViewModel : NotifyObject
    {
        [NotNull]
        private readonly Credentials _model;

        private CredentialsViewModel([NotNull] Credentials model)
        {
            _model = model;
        }

        [NotNull]
        public CredentialsId Id => new CredentialsId(_model.UserName);

        [NotNull]
        public string UserName => _model.UserName;

        [NotNull]
        public SecureString Password => _model.Password;

        [CanBeNull]
        public static CredentialsViewModel Get([CanBeNull] CredentialsId id)
        {
            var model = id == null ? null : Credentials.Open(id.UserName);
            return model == null ? null : new CredentialsViewModel(model);
        }

        /// <summary>
        /// The default credentials.
        /// </summary>
        public static class Default
        {
            [NotNull]
            public static CredentialsViewModel Current => new CredentialsViewModel(Credentials.OpenDefault());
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
