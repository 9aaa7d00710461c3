/*
 * Combo box editor for a package's AppliedCopyMode with three entries: use the default, push
 * (RemoteExe) and pull (LocalCopy). SetBinding rebuilds a CopyModeDisplayConverter and its item
 * list when the control is created, when DefaultText or DefaultCopyMode changes, and when the
 * license changes. It must rebuild because the default entry's label is fixed when the converter
 * is built. In non-free mode the combo binds two-way to EditValue; in free mode it only shows
 * PerformanceSettingsViewModel.Current.ActualCopyMode. The gear button runs GearAction, which by
 * default opens the performance preferences page.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using QuabeNix.Controls;
using QuabeNix.Help;
using QuabeNix.License;
using QuabeNix.Preferences;
using DevExpress.Xpf.Editors;

using QuabeNix.ZALVOTODeploy.Help;
using QuabeNix.ZALVOTODeploy.Preferences;

namespace QuabeNix.ZALVOTODeploy.Packages
{
  ///<summary>
	/// Control for editing the CopyMode
	///</summary>
	internal partial class CopyModeEditor : AAUserControl
	{
		#region Fields (6)

		/// <summary>
		/// The DefaultCopyModeProperty
		/// </summary>
		public static readonly DependencyProperty DefaultCopyModeProperty = DependencyProperty.Register(nameof(DefaultCopyMode), typeof(CopyMode?), typeof(CopyModeEditor), new PropertyMetadata(null, BindingsChanged));

    /// <summary>
    /// The DefaultTextProperty
    /// </summary>
    public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register(nameof(DefaultText), typeof(string), typeof(CopyModeEditor), new PropertyMetadata(null, BindingsChanged));

    /// <summary>
    /// The EditValueProperty
    /// </summary>
    public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register
		(
			nameof(EditValue),
      typeof(AppliedCopyMode),
      typeof(CopyModeEditor),
			new FrameworkPropertyMetadata(AppliedCopyMode.RemoteExe, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
		);

    /// <summary>
    /// The HelpTopicProperty
    /// </summary>
    public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.Register(nameof(HelpTopic), typeof(HelpTopic), typeof(CopyModeEditor), new PropertyMetadata(HelpTopics.Package_Properties_CopyMode));


    /// <summary>
    /// The GearActionProperty
    /// </summary>
    [NotNull]
    public static readonly DependencyProperty GearActionProperty = DependencyProperty.Register(nameof(GearAction), typeof(Action), typeof(CopyModeEditor), new FrameworkPropertyMetadata((Action)(() => PreferencesWindow.Open<PerformanceSettingsViewModel>())));

    #endregion Fields

    #region Properties (6)

    /// <summary>
    /// Gets or sets the gear action.
    /// </summary>
    /// <value>The gear action.</value>
    [CanBeNull]
    public Action GearAction
    {
			get => (Action)GetValue(GearActionProperty);
			set => SetValue(GearActionProperty, value);
		}

    /// <summary>
    /// Gets or sets the default copy mode.
    /// </summary>
    /// <value>The default copy mode.</value>
    public CopyMode? DefaultCopyMode
    {
      get => this.GetValue<CopyMode?>(DefaultCopyModeProperty);
      set => SetValue(DefaultCopyModeProperty, value);
    }

    /// <summary>
    /// Gets or sets the default copy mode prefix text.
    /// </summary>
    /// <value>The default copy mode prefix text.</value>
    public string DefaultText
    {
      get => (string)GetValue(DefaultTextProperty);
      set => SetValue(DefaultTextProperty, value);
    }

    /// <summary>
    /// Two-way by default, starting at RemoteExe; selections in the combo reach it only in non-free
    /// mode, where SetBinding targets it.
    /// </summary>
    public AppliedCopyMode EditValue
    {
      get => this.GetValue<AppliedCopyMode>(EditValueProperty);
      set => SetValue(EditValueProperty, value);
    }

    /// <summary>
    /// Gets or sets the help topic.
    /// </summary>
    /// <value>The help topic.</value>
    public HelpTopic HelpTopic
    {
      get => (HelpTopic)GetValue(HelpTopicProperty);
      set => SetValue(HelpTopicProperty, value);
    }

    /// <summary>
    /// Gets the combo box editor.
    /// </summary>
    /// <value>The combo box editor.</value>
    public ComboBoxEdit ComboBoxEdit => _comboBoxEdit;
    #endregion Properties

    #region Constructors (1)

    public CopyModeEditor()
    {
      InitializeComponent();
      SetBinding();
      // Re-binds on every license change, since free versus paid mode decides which source the
      // combo shows.
      ProductLicense.Current.LicenseChanged.Subscribe(SetBinding);
    }

		#endregion Constructors

    /// <summary>
    /// Shared change callback for DefaultCopyMode and DefaultText; either change needs a new
    /// converter because the default item's text is built in its constructor.
    /// </summary>
    private static void BindingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      (d as CopyModeEditor)?.SetBinding();
    }

    #region Methods (1)

    // Private Methods (1) 

    private void SetBinding()
    {
      // A call from a non-UI thread is re-dispatched to SetBinding, and this call returns without
      // touching the combo.
      if (!ViewModelThreads.CanInvokeDirectly)
      {
        ViewModelThreads.InvokeOrBegin(SetBinding);
        return;
      }

      var converter = new CopyModeDisplayConverter(DefaultText, DefaultCopyMode);
      // Convert returns objects from this same converter's dictionary, so the bound value matches
      // one of these items by reference.
      _comboBoxEdit.ItemsSource = converter.Items;
      Binding binding;
      if (((AAProductLicenseViewModel)ProductLicenseViewModel.Current).IsNotFreeMode)
      {
        binding = new Binding("EditValue")
        {
          Mode = BindingMode.TwoWay,
          Source = this,
          Converter = converter,
          UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
        };
      }
      else
      {
        // Free mode: one-way from the global performance setting, so the combo reflects
        // ActualCopyMode and selections are not written to EditValue.
        binding = new Binding("ActualCopyMode")
        {
          Source = PerformanceSettingsViewModel.Current,
          Converter = converter,
          UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
          Mode = BindingMode.OneWay,
        };
      }
      // Replaces any earlier binding on the combo's EditValue.
      _comboBoxEdit.SetBinding(BaseEdit.EditValueProperty, binding);
    }

    private void GearButton_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        // A null GearAction does nothing; an exception from it is shown as a warning instead of
        // escaping the click handler.
        GearAction?.Invoke();
      }
      catch (Exception exception)
      {
        Prompt.Warning(exception);
      }
    }

    #endregion Methods
	}

  #region CopyModeDisplayConverter (3)

  /// <summary>
  /// Wraps a CopyMode value as an object where its ToString() is
  /// the CopyMode's display value.
  /// </summary>
  class CopyModeDisplayConverter : IValueConverter
  {
    #region Fields (1)

    /// <summary>
    /// Maps each AppliedCopyMode to the one DisplayValue that represents it; Convert looks up here,
    /// so all three keys must exist.
    /// </summary>
    private readonly Dictionary<AppliedCopyMode, DisplayValue> _dict = new Dictionary<AppliedCopyMode, DisplayValue>();
    private readonly List<DisplayValue> _items = new List<DisplayValue>();

    #endregion

    #region Constructors (1)

    /// <summary>
    /// Initializes a new instance of the <see cref="CopyModeDisplayConverter"/> class.
    /// </summary>
    internal CopyModeDisplayConverter(string defaultText, CopyMode? defaultCopyMode)
    {
      _dict.Add(AppliedCopyMode.UseField, DisplayValue.GetDefaultValue(defaultText, defaultCopyMode));
      _dict.Add(AppliedCopyMode.RemoteExe, new DisplayValue(CopyMode.Push));
      _dict.Add(AppliedCopyMode.LocalCopy, new DisplayValue(CopyMode.Pull));
      // Items exposes this list, so the combo offers the same objects that Convert returns.
      _dict.Values.ForEach(item => _items.Add(item));
    }

    #endregion

    #region Properties (1)

    /// <summary>
    /// Gets the items.
    /// </summary>
    /// <value>The items.</value>
    public IEnumerable<DisplayValue> Items => _items;

    #endregion Properties

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Anything unrecognised, including null or a CopyMode other than Push or Pull, falls back to
      // the UseField entry. Example: CopyMode.Pull becomes LocalCopy; AppliedCopyMode.RemoteExe
      // passes through unchanged.
      var copyMode = AppliedCopyMode.UseField;
      if (value is CopyMode)
      {
        switch (value.Reflect().AsEnum<CopyMode>())
        {
          case CopyMode.Push:
            copyMode = AppliedCopyMode.RemoteExe;
            break;
          case CopyMode.Pull:
            copyMode = AppliedCopyMode.LocalCopy;
            break;
        }
      }

      if (value is AppliedCopyMode)
      {
        copyMode = value.Reflect().AsEnum<AppliedCopyMode>();
      }

      return _dict[copyMode];
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // Unwraps the selected item back to its AppliedCopyMode; anything that is not a DisplayValue
      // yields null.
      return (value as DisplayValue)?.Value;
    }

    internal static string GetDisplay(CopyMode copyMode)
    {
      return copyMode.GetDisplay();
    }

    internal sealed class DisplayValue
    {
      private readonly string _displayText;

      /// <summary>
      /// Pull maps to LocalCopy and every other CopyMode to RemoteExe, labelled with that mode's
      /// display text.
      /// </summary>
      public DisplayValue(CopyMode value)
				: this(value == CopyMode.Pull ? AppliedCopyMode.LocalCopy : AppliedCopyMode.RemoteExe, GetDisplay(value))
      {
      }

      private DisplayValue(AppliedCopyMode value, string displayText)
      {
        Value = value;
        _displayText = displayText;
      }

      public AppliedCopyMode Value { get; }

      public static DisplayValue GetDefaultValue(string displayText, CopyMode? defaultCopyMode)
      {
        // The label is the default mode's name, a space, then the given text; for example, a Push
        // default with text "(default)" reads "Push (default)". A null mode adds nothing, leaving
        // only the space and the text.
        return new DisplayValue(AppliedCopyMode.UseField, defaultCopyMode + " " + displayText);
      }

      public override string ToString()
      {
        // The combo shows each item through this text.
        return _displayText;
      }
    }
  }

  #endregion
}
