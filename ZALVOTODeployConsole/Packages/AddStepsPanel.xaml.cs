using System.Linq;
using System.Windows;
using System.Windows.Controls;
using QuabeNix.Help;

using QuabeNix.ZALVOTODeploy.Help;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  /// <summary>
  /// Interaction logic for AddStepsPanel.xaml
  /// </summary>
  public partial class AddStepsPanel : UserControl, IHelpTopicProvider
  {
    #region Properties (1)

    /// <summary>
    /// Gets the help topic.
    /// </summary>
    /// <value>The help topic.</value>
    public HelpTopic HelpTopic => HelpTopics.Package_Step_Properties;

    #endregion Properties

    #region Constructors (1)

    public AddStepsPanel()
    {
      InitializeComponent();
      // Sorted by Group, then by SortOrder within each group; OrderBy is stable, so ties keep the
      // order of StepTypeInfo.All.
      _newStepsList.ItemsSource = StepTypeInfo.All.OrderBy(item => item.Group).ThenBy(item => item.SortOrder);
    }

    #endregion
  }
}
