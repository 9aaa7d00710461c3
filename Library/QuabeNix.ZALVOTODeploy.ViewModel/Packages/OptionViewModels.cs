namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The retry queue settings of a package or deployment, as its window edits them.
    /// </summary>
    public sealed class RetryQueueSettingsViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty IsInheritedProperty = new NotifyProperty(nameof(IsInherited));

        [NotNull]
        public static readonly NotifyProperty IsRetryEnabledProperty = new NotifyProperty(nameof(IsRetryEnabled));

        [NotNull]
        public static readonly NotifyProperty RetryMaxTriesProperty = new NotifyProperty(nameof(RetryMaxTries));

        [NotNull]
        private readonly RetryQueueSettings _model;

        public RetryQueueSettingsViewModel([NotNull] RetryQueueSettings model)
        {
            _model = model;
        }

        [NotNull]
        public RetryQueueSettings Model => _model;

        public bool IsInherited
        {
            get => _model.IsInherited;
            set => SetModel(() => _model.IsInherited = value, _model.IsInherited != value, IsInheritedProperty);
        }

        public bool IsRetryEnabled
        {
            get => _model.IsRetryEnabled;
            set => SetModel(() => _model.IsRetryEnabled = value, _model.IsRetryEnabled != value, IsRetryEnabledProperty);
        }

        public int RetryMaxTries
        {
            get => _model.RetryMaxTries;
            set => SetModel(() => _model.RetryMaxTries = value, _model.RetryMaxTries != value, RetryMaxTriesProperty);
        }
    }

    /// <summary>
    /// The offline settings of a package or deployment, as its window edits them.
    /// </summary>
    public sealed class OfflineStatusViewModel : NotifyObject
    {
        [NotNull]
        public static readonly NotifyProperty IsInheritedProperty = new NotifyProperty(nameof(IsInherited));

        [NotNull]
        public static readonly NotifyProperty UsePingProperty = new NotifyProperty(nameof(UsePing));

        [NotNull]
        public static readonly NotifyProperty TryWolProperty = new NotifyProperty(nameof(TryWol));

        [NotNull]
        private readonly OfflineStatus _model;

        public OfflineStatusViewModel([NotNull] OfflineStatus model)
        {
            _model = model;
        }

        public bool IsInherited
        {
            get => _model.IsInherited;
            set => SetModel(() => _model.IsInherited = value, _model.IsInherited != value, IsInheritedProperty);
        }

        public bool UsePing
        {
            get => _model.UsePing;
            set => SetModel(() => _model.UsePing = value, _model.UsePing != value, UsePingProperty);
        }

        public bool TryWol
        {
            get => _model.TryWol;
            set => SetModel(() => _model.TryWol = value, _model.TryWol != value, TryWolProperty);
        }

        /// <summary>
        /// UsePing and TryWol as the schedule lists' columns show them.
        /// </summary>
        [NotNull]
        public string UsePing_Display => UsePing ? "Yes" : "No";

        [NotNull]
        public string TryWol_Display => TryWol ? "Yes" : "No";
    }
}
