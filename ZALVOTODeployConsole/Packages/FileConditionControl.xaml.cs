using System.Windows;
using System.Windows.Controls;
using QuabeNix.Help;

using QuabeNix.ZALVOTODeploy.Help;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  /// <summary>
  /// Interaction logic for FileConditionControl.xaml
  /// </summary>
  public partial class FileConditionControl
  {
		/// <summary>
		/// The HelpTopicProperty
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.Register(nameof(HelpTopic), typeof(HelpTopic), typeof(FileConditionControl), new FrameworkPropertyMetadata(HelpTopics.Package_Properties_File));

		/// <summary>
		/// The IsNotReadOnlyProperty property
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty IsNotReadOnlyProperty = DependencyProperty.Register(nameof(IsNotReadOnly), typeof(bool), typeof(FileConditionControl), new FrameworkPropertyMetadata(false));

    /// <summary>
    /// Gets the file condition.
    /// </summary>
    /// <value>The file condition.</value>
    private FileConditionViewModel FileCondition => DataContext as FileConditionViewModel;


    /// <summary>
    /// Defaults to Package_Properties_File through the registered metadata.
    /// </summary>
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
      // Defaults to false until a binding or caller sets it.
      get => this.GetValue<bool>(IsNotReadOnlyProperty);
      set => SetValue(IsNotReadOnlyProperty, value);
    }

    public FileConditionControl()
    {
      InitializeComponent();
    }


    private void RadioButton_OnClick(object sender, RoutedEventArgs e)
    {
      // Expands only for the Exists and DoesNotExist modes. It collapses otherwise, including when
      // DataContext is not a FileConditionViewModel.
      _expander.IsExpanded = FileCondition != null && FileCondition.FileConditionMode.IsOneOf(FileConditionMode.Exists, FileConditionMode.DoesNotExist);
    }
  }
}
