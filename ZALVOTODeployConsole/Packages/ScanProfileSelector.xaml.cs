/*
 * A combo box for choosing whether to scan after deployment, with three entries: use the default,
 * scan, or don't scan. These map to null, true and false in the two-way EditValue. SetBinding
 * builds a fresh converter from DefaultText, DefaultScan and IgnoreDefaultScan, uses its items as
 * the combo's source, and binds the combo to EditValue through it. It runs at construction, when
 * any of those three properties change, and when the license changes. The nested converter maps
 * between the nullable flag and the three display entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.DevEx;
using QuabeNix.Help;
using QuabeNix.ZALVOTODeploy.Help;
using QuabeNix.ZALVOTODeploy.Integration.ZALVOTOInventory;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.Preferences;
using QuabeNix.Resources;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;

namespace QuabeNix.ZALVOTODeploy.Packages
{
	internal partial class ScanProfileSelector
	{
		[NotNull]
		public static readonly DependencyProperty DefaultPickerTextProperty = DependencyProperty.Register(nameof(DefaultPickerText), typeof (string), typeof (ScanProfileSelector), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Changes to DefaultText, DefaultScan and IgnoreDefaultScan all call SetBinding, because
		/// the default entry's text is fixed when the converter is built.
		/// </summary>
		public static readonly DependencyProperty DefaultTextProperty = DependencyProperty.Register(nameof(DefaultText), typeof (string), typeof (ScanProfileSelector), new PropertyMetadata(null, BindingsChanged));

		public static readonly DependencyProperty DefaultScanProperty = DependencyProperty.Register(nameof(DefaultScan), typeof (bool?), typeof (ScanProfileSelector), new PropertyMetadata(null, BindingsChanged));

		/// <summary>
		/// A new default profile only refreshes the items of the post-deployment profile box; it
		/// does not rebuild the binding.
		/// </summary>
		public static readonly DependencyProperty DefaultScanProfileProperty = DependencyProperty.Register(nameof(DefaultScanProfile), typeof (InventoryScanProfileViewModel), typeof (ScanProfileSelector), new PropertyMetadata(null, DefaultScanProfileChanged));

		/// <summary>
		/// Binds two-way by default. Null means the default entry is selected.
		/// </summary>
		public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof (bool?), typeof (ScanProfileSelector), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

		public static readonly DependencyProperty HelpTopicProperty = DependencyProperty.Register("HelpTopic", typeof (HelpTopic), typeof (ScanProfileSelector), new PropertyMetadata(HelpTopics.Package_Properties_Scanning));

		[NotNull]
		public static readonly DependencyProperty IconImageSourceProperty = DependencyProperty.Register("IconImageSource", typeof (ImageSource), typeof (ScanProfileSelector), new FrameworkPropertyMetadata(StandardSVGs.Lock));

		[NotNull]
		public static readonly DependencyProperty ShowOpenPreferencesProperty = DependencyProperty.Register("ShowOpenPreferences", typeof (bool), typeof (ScanProfileSelector), new FrameworkPropertyMetadata(true));

		[NotNull]
		public static readonly DependencyProperty IgnoreDefaultScanProperty = DependencyProperty.Register("IgnoreDefaultScan", typeof (bool), typeof (ScanProfileSelector), new FrameworkPropertyMetadata(false, OnIgnoreDefaultScanChanged));

		public ComboBoxEdit ComboBoxEdit => ScanProfileComboBox;

		public ScanProfileSelector()
		{
			this.InitializeComponent();
			this.SetBinding();
			// Licence changes re-run SetBinding, which may arrive off the view-model thread and is
			// then re-queued there.
			License.ProductLicense.Current.LicenseChanged.Subscribe(this.SetBinding);
		}

		public string DefaultPickerText
		{
			get { return (string) this.GetValue(DefaultPickerTextProperty); }
			set { this.SetValue(DefaultPickerTextProperty, value); }
		}

		public bool? DefaultScan
		{
			get { return this.GetValue<bool?>(DefaultScanProperty); }
			set { this.SetValue(DefaultScanProperty, value); }
		}

		public InventoryScanProfileViewModel DefaultScanProfile
		{
			get { return (InventoryScanProfileViewModel) this.GetValue(DefaultScanProfileProperty); }
			set { this.SetValue(DefaultScanProfileProperty, value); }
		}

		public string DefaultText
		{
			get { return (string) this.GetValue(DefaultTextProperty); }
			set { this.SetValue(DefaultTextProperty, value); }
		}

		/// <summary>
		/// Each read returns a new delegate that opens the preferences window on the deployment
		/// settings page.
		/// </summary>
		public Action DeploymentPreferences
		{
			get
			{
				return () =>
				{
					PreferencesWindow.Open<DeploymentSettingsViewModel>();
				};
			}
		}

		public bool? EditValue
		{
			get { return (bool?) this.GetValue(EditValueProperty); }
			set { this.SetValue(EditValueProperty, value); }
		}

		public HelpTopic HelpTopic
		{
			get { return (HelpTopic) this.GetValue(HelpTopicProperty); }
			set { this.SetValue(HelpTopicProperty, value); }
		}

		public ImageSource IconImageSource
		{
			get { return (ImageSource) this.GetValue(IconImageSourceProperty); }
			set { this.SetValue(IconImageSourceProperty, value); }
		}

		public bool IgnoreDefaultScan
		{
			get { return this.GetValue<bool>(IgnoreDefaultScanProperty); }
			set { this.SetValue(IgnoreDefaultScanProperty, value); }
		}

		public bool ShowOpenPreferences
		{
			get { return this.GetValue<bool>(ShowOpenPreferencesProperty); }
			set { this.SetValue(ShowOpenPreferencesProperty, value); }
		}

		private static void BindingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ScanProfileSelector)?.SetBinding();
		}

		private static void DefaultScanProfileChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ScanProfileSelector)?.ScanAfterDeploymentScanProfileBox.RefreshItems();
		}

		private void Inventorylink_Click(object sender, RoutedEventArgs e)
		{
			Documentation.OpenRedirect("productinfo-pdqinventory");
		}

		private void Licenselink_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				Documentation.ShowTopic(SharedHelpTopics.Licensing);
			}
			catch (Exception ex)
			{
				Prompt.Warning(ex);
			}
		}

		private static void OnIgnoreDefaultScanChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			(d as ScanProfileSelector)?.SetBinding();
		}

		private void Popup_OnLoaded(object sender, RoutedEventArgs e)
		{
			if (!this.GetIsDesignMode())
			{
				// The style lookup is skipped in the designer.
				Popup.Style = (Style) this.FindResource("_popupStyle");
			}
		}

		private void SetBinding()
		{
			// If the current thread cannot invoke directly, the call is re-queued through
			// ViewModelThreads and this pass returns, so the combo box is only touched where
			// direct invocation is allowed.
			if (!ViewModelThreads.CanInvokeDirectly)
			{
				ViewModelThreads.InvokeOrBegin(this.SetBinding);
				return;
			}
			// A new converter and item list are created on every call, so the entries reflect the
			// property values at that moment.
			ScanProfileDisplayConverter converter = new ScanProfileDisplayConverter(this.DefaultText, this.DefaultScan, this.IgnoreDefaultScan);
			ScanProfileComboBox.ItemsSource = converter.Items;
			// The PropertyChanged trigger writes a new selection back to EditValue at once rather
			// than on focus loss.
			Binding binding = new Binding("EditValue")
			{
				Mode = BindingMode.TwoWay,
				Source = this,
				Converter = converter,
				UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
			};
			ScanProfileComboBox.SetBinding(BaseEdit.EditValueProperty, binding);
		}
	}

	/// <summary>
	/// Maps the nullable scan flag to one of three DisplayValue entries and back again.
	/// </summary>
	internal class ScanProfileDisplayConverter : IValueConverter
	{
		private readonly List<DisplayValue> _items = new List<DisplayValue>();

		/// <summary>
		/// The entry order is fixed: the default entry (null) first, then scan (true), then don't
		/// scan (false).
		/// </summary>
		internal ScanProfileDisplayConverter(string defaultText, bool? defaultScan, bool ignoreDefaultScan)
		{
			this._items.Add(DisplayValue.GetDefaultValue(defaultText, defaultScan, ignoreDefaultScan));
			this._items.Add(new DisplayValue(true));
			this._items.Add(new DisplayValue(false));
		}

		public IEnumerable<DisplayValue> Items
		{
			get { return this._items; }
		}

		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			bool? scanMode = value.Reflect().AsBool();

			// The items hold null, true and false, so every bool? result finds a match. For
			// example, null selects the default entry and false selects the don't-scan entry.
			return this._items.FirstOrDefault(item => item.Value == scanMode);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			// Anything that isn't a DisplayValue converts back to null, which selects the default.
			return (value as DisplayValue)?.Value;
		}

		/// <summary>
		/// Null gives an empty string, so a default entry with no DefaultScan starts with a lone
		/// space.
		/// </summary>
		internal static string GetDisplay(bool? scan)
		{
			if (scan.HasValue)
			{
				if (!scan.Value)
				{
					return DeployAppStrings.Scan_After_Deployment_Do_Not_Scan;
				}
				return DeployAppStrings.Scan_After_Deployment_Scan;
			}
			return string.Empty;
		}

		internal sealed class DisplayValue
		{
			private readonly string _displayText;

			/// <summary>
			/// Only true or false can be passed in here, so the null default entry can come only
			/// from GetDefaultValue.
			/// </summary>
			public DisplayValue(bool value) : this(value, GetDisplay(value))
			{
			}

			private DisplayValue(bool? value, string displayText)
			{
				this.Value = value;
				this._displayText = displayText;
			}

			public bool? Value { get; }

			public static DisplayValue GetDefaultValue(string displayText, bool? defaultScan, bool ignoreDefaultScan)
			{
				// When the default scan is not ignored, the default scan's label is placed before
				// the text. For example, with defaultScan true and displayText "(default)", the
				// result is the Scan label followed by " (default)". When it is ignored,
				// displayText is used on its own.
				return new DisplayValue((bool?) null, ignoreDefaultScan ? displayText : GetDisplay(defaultScan) + " " + displayText);
			}

			/// <summary>
			/// The entry's shown text comes from here.
			/// </summary>
			public override string ToString()
			{
				return this._displayText;
			}
		}
	}
}
