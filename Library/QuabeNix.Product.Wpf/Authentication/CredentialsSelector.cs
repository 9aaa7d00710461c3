namespace QuabeNix.Authentication
{
    using System.Windows;
    using System.Windows.Controls;
    using QuabeNix.Controls;

    /// <summary>
    /// Chooses stored credentials, from the database's Credentials table; none chosen means the default ones.
    /// </summary>
    public class CredentialsSelector : AAUserControl
    {
        [NotNull]
        public static readonly DependencyProperty CredentialsIdProperty = DependencyProperty.Register(nameof(CredentialsId), typeof(CredentialsId), typeof(CredentialsSelector), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, CredentialsIdChanged));

        [NotNull]
        private readonly ComboBox _comboBox = new ComboBox();

        private bool _isSelecting;

        public CredentialsSelector()
        {
            _comboBox.SelectionChanged += ComboBox_SelectionChanged;
            _comboBox.DropDownOpened += (sender, e) => RefreshItems();
            Loaded += (sender, e) => RefreshItems();
            Content = _comboBox;
        }

        /// <summary>
        /// The key of the chosen credentials; none means the default ones.
        /// </summary>
        [CanBeNull]
        public CredentialsId CredentialsId
        {
            get { return (CredentialsId)GetValue(CredentialsIdProperty); }
            set { SetValue(CredentialsIdProperty, value); }
        }

        /// <summary>
        /// The chosen credentials, if they are still stored.
        /// </summary>
        [CanBeNull]
        public Credentials Credentials
        {
            get { return CredentialsId == null ? null : Credentials.Open(CredentialsId.UserName); }
        }

        private static void CredentialsIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((CredentialsSelector)d).SelectCredentialsId();
        }

        private void RefreshItems()
        {
            _isSelecting = true;
            _comboBox.ItemsSource = Credentials.OpenAllIds();
            _isSelecting = false;
            SelectCredentialsId();
        }

        private void SelectCredentialsId()
        {
            _isSelecting = true;
            _comboBox.SelectedItem = CredentialsId;
            _isSelecting = false;
        }

        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_isSelecting && _comboBox.SelectedItem is CredentialsId id)
            {
                CredentialsId = id;
            }
        }
    }
}
