namespace QuabeNix.Services
{
    /// <summary>
    /// The ZALVOTO Deploy service on this computer, as the Server/Service preferences show it.
    /// </summary>
    public sealed class ServerServiceViewModel : NotifyObject
    {
        [NotNull]
        public static ServerServiceViewModel Current { get; } = new ServerServiceViewModel();

        /// <summary>
        /// The changes of the properties, as the preferences panel subscribes to them.
        /// </summary>
        [NotNull]
        public new NotifyPublisher<ViewModelPropertyChangedEventArgs> PropertyChanged { get; } = new NotifyPublisher<ViewModelPropertyChangedEventArgs>();

        /// <summary>
        /// The account the service runs as.
        /// </summary>
        [CanBeNull]
        public string UserName => ServerService.Current.UserName;

        /// <summary>
        /// Makes the service run as the stored credentials of the user name.
        /// </summary>
        public void SetUserName([NotNull] string userName)
        {
            ServerService.Current.SetUserName(userName);
            NotifyPropertyChanged(nameof(UserName));
            PropertyChanged.Publish(new ViewModelPropertyChangedEventArgs(nameof(UserName)));
        }
    }
}
