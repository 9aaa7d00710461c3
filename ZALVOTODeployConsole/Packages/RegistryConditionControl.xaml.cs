using System.Windows;
using System.Windows.Controls;
using QuabeNix.Help;

using QuabeNix.ZALVOTODeploy.Help;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  /// <summary>
  /// Interaction logic for RegistryConditionControl.xaml
  /// </summary>
  public partial class RegistryConditionControl
  {
		/// <summary>
		/// The HelpTopicProperty
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.Register(nameof(HelpTopic), typeof(HelpTopic), typeof(RegistryConditionControl), new FrameworkPropertyMetadata(HelpTopics.Package_Properties_Registry));

		/// <summary>
		/// The IsNotReadOnlyProperty property
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty IsNotReadOnlyProperty = DependencyProperty.Register(nameof(IsNotReadOnly), typeof(bool), typeof(RegistryConditionControl), new FrameworkPropertyMetadata(false));


    /// <summary>
    /// Gets the registry condition.
    /// </summary>
    /// <value>The registry condition.</value>
    private RegistryConditionViewModel RegistryCondition => DataContext as RegistryConditionViewModel;


    public HelpTopic HelpTopic
    {
      get => (HelpTopic)GetValue(HelpTopicProperty);
      set => SetValue(HelpTopicProperty, value);
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is not read only.
    /// </summary>
    /// <value><c>true</c> if this instance is not read only; otherwise, <c>false</c>.</value>
    public bool IsNotReadOnly
    {
      get => this.GetValue<bool>(IsNotReadOnlyProperty);
      set => SetValue(IsNotReadOnlyProperty, value);
    }

    public RegistryConditionControl()
    {
      InitializeComponent();
    }


    private void RadioButton_OnClick(object sender, RoutedEventArgs e)
    {
      _expander.IsExpanded = RegistryCondition != null && RegistryCondition.ConditionMode.IsOneOf(FileConditionMode.Exists, FileConditionMode.DoesNotExist);
    }
  }
}
