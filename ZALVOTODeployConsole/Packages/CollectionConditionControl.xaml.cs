/*
 * Code-behind for a collection condition editor that reads its CollectionConditionViewModel from
 * DataContext. It exposes HelpTopic and IsNotReadOnly dependency properties for XAML to bind. It
 * lets the user browse for an inventory collection, whose name and id are copied into the
 * condition. It opens the detail expander only when the chosen mode needs a collection.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using QuabeNix.Help;

using QuabeNix.ZALVOTODeploy.Help;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  public partial class CollectionConditionControl
  {
    #region Properties (5)

		/// <summary>
		/// The HelpTopicProperty
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.Register(nameof(HelpTopic), typeof(HelpTopic), typeof(CollectionConditionControl), new FrameworkPropertyMetadata(HelpTopics.Package_Properties_CollectionCondition));

		/// <summary>
		/// The IsNotReadOnlyProperty property
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty IsNotReadOnlyProperty = DependencyProperty.Register(nameof(IsNotReadOnly), typeof(bool), typeof(CollectionConditionControl), new FrameworkPropertyMetadata(false));

    /// <summary>
    /// Gets the collection condition.
    /// </summary>
    /// <value>The collection condition.</value>
    private CollectionConditionViewModel CollectionCondition => DataContext as CollectionConditionViewModel;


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
      // Defaults to false, so editing stays disabled until a binding or caller sets it.
      get => this.GetValue<bool>(IsNotReadOnlyProperty);
      set => SetValue(IsNotReadOnlyProperty, value);
    }
    #endregion Properties

    #region Constructors (1)

    public CollectionConditionControl()
    {
      InitializeComponent();
    }

    #endregion Constructors

    #region Methods (2)

    // Private Methods (2) 

    private void OpenCommand_OnExecuted(object sender, ExecutedRoutedEventArgs e)
    {
      // Only a non-null result changes the condition; otherwise the previous collection name and
      // id stay as they were.
      var viewModel = ZALVOTOInventoryIntegration.BrowseCollectionViewModel();
      if (viewModel != null)
      {
        CollectionCondition.InventoryCollectionName = viewModel.Name;
        CollectionCondition.InventoryCollectionId = viewModel.Model.Id;
      }
    }

    private void RadioButton_OnClick(object sender, RoutedEventArgs e)
    {
      // Expanded only for If and IfNot; any other mode, or a DataContext that is not a
      // CollectionConditionViewModel, collapses it.
      _expander.IsExpanded = CollectionCondition != null && CollectionCondition.ConditionMode.IsOneOf(CollectionConditionMode.If, CollectionConditionMode.IfNot);
    }

    #endregion Methods
  }
}
