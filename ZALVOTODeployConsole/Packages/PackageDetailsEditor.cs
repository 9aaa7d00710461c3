/*
 * A user control that edits a package's details in tabs, exposing the package, its definition and
 * a caption for the default post-deployment scan as dependency properties. The constructor
 * subscribes to the current deployment settings, so the scan caption is rebuilt whenever
 * scan-after-deployment or the inventory scan profile changes. On the tab control's first load it
 * picks a tab. A new package (one with no Id) gets the first visible tab, and an existing one gets
 * the tab index saved in the tab control's UI settings. Each later selection change writes that
 * index back. The help topic comes from the selected tab, with a package-properties topic as the
 * fallback.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;

using QuabeNix.Help;
using QuabeNix.Controls;
using QuabeNix.General;
using QuabeNix.ZALVOTODeploy.Preferences;
using QuabeNix.ZALVOTODeploy.Help;
using QuabeNix.Preferences;

namespace QuabeNix.ZALVOTODeploy.Packages
{
    /// <summary>
    /// Interaction logic for PackageDetailsEditor.xaml
    /// </summary>
    internal sealed partial class PackageDetailsEditor : AAUserControl, IHelpTopicProvider
    {
        #region Fields

        /// <summary>
        /// Package may be null and defaults to null; Tabs_OnLoaded treats a package whose Id is
        /// null as new.
        /// </summary>
        public static readonly DependencyProperty PackageProperty = DependencyProperty.Register("Package", typeof(PackageViewModel),
                                            typeof(PackageDetailsEditor), new PropertyMetadata(null));
        public static readonly DependencyProperty DefinitionProperty = DependencyProperty.Register("Definition", typeof(PackageDefinitionViewModel),
                                            typeof(PackageDetailsEditor), new PropertyMetadata(null));

        /// <summary>
        /// Bound caption text; UpdateDefaultScanCaption is the only code here that sets it.
        /// </summary>
        [NotNull] public static readonly DependencyProperty DefaultScanCaptionProperty = DependencyProperty.Register("DefaultScanCaption",
                                                                    typeof (string), typeof (PackageDetailsEditor), new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Settings key for the tab index, read once in Tabs_OnLoaded and rewritten on every
        /// selection change after load.
        /// </summary>
        const string LastTabSettingsKey = "Last Tab";

        /// <summary>
        /// Guards the tab restore so it runs only on the first load, even if the tab control's
        /// Loaded event fires again.
        /// </summary>
        bool _isInitialized;  // True if the package details control has been shown and a content tab is selected.
        #endregion


        public string DefaultScanCaption
        {
            get { return (string) GetValue(DefaultScanCaptionProperty); }
            set { SetValue(DefaultScanCaptionProperty, value); }
        }

        [NotNull] public PackageDefinitionViewModel Definition
        {
            get { return GetValue<PackageDefinitionViewModel>(DefinitionProperty); }
            set { SetValue(DefinitionProperty, value); }
        }

        /// <summary>
        /// Each read returns a new delegate that opens the preferences window on the deployment
        /// settings page; the preferences link click handler invokes it.
        /// </summary>
        public Action GotoDeploymentPreferences
        {
            get { return () => PreferencesWindow.Open<DeploymentSettingsViewModel>(); }
        }

        [CanBeNull]
        public PackageViewModel Package
        {
            get { return (PackageViewModel) GetValue(PackageProperty); }
            set { SetValue(PackageProperty, value); }
        }

        public HelpTopic HelpTopic
        {
            get
            {
                // Help is resolved in order: a tab content that provides its own topic, then the
                // topic registered for the content element, then the topic registered for the tab
                // itself.
                DXTabItem tab = _tabControl.SelectedItem as DXTabItem;
                if (tab != null)
                {
                    var content = tab.Content as IHelpTopicProvider;
                    if (content != null)
                        return content.HelpTopic;
                    var ui = tab.Content as UIElement;
                    if (ui != null)
                        return Application.Documentation.GetHelpTopic(ui);
                    return Application.Documentation.GetHelpTopic(tab);
                }
                // Reached when nothing is selected or the selected item is not a DXTabItem.
                return HelpTopics.Package_Properties_PropDetails;
            }
        }

        #region Constructor

        /// <summary>Default constructor.</summary>
        public PackageDetailsEditor()
            : base()
        {
            InitializeComponent();
            DeploymentSettingsViewModel.Current.PropertyChanged.Subscribe(DeploymentPreferencesChanged);
            // Sets the initial caption, because the subscription above only reacts to later
            // changes.
            UpdateDefaultScanCaption();
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Shows AppliedCopyMode values by their display text; for any other value Handled stays
        /// false and the default text is kept.
        /// </summary>
        void BaseEdit_OnCustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            if (e.EditValue is AppliedCopyMode)
            {
                e.DisplayText = EnumExtensions.GetDisplay((AppliedCopyMode)e.EditValue);
                e.Handled = true;
            }
        }

        void DeploymentPreferencesLink_Click(object sender, RoutedEventArgs e)
        {
            GotoDeploymentPreferences();
        }

        void DeploymentPreferencesChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two settings that feed the caption trigger a rebuild; other preference
            // changes are ignored.
            if (e.HasProperty(DeploymentSettingsViewModel.ScanAfterDeploymentProperty.Name,
                              DeploymentSettingsViewModel.InventoryScanProfileProperty.Name))
            {
                UpdateDefaultScanCaption();
            }
        }

        void Tabs_OnLoaded(object sender, RoutedEventArgs e)
        {
            DXTabControl tabs = sender as DXTabControl;
            // Acts only when the control itself is loaded, the sender really is a DXTabControl and
            // no tab has yet been chosen.
            if (IsLoaded && tabs != null && !_isInitialized)
            {
                _isInitialized = true;
                if (Package != null && Package.Id == null)
                {   // New package, go to the details tab
                    foreach (object o in tabs.Items)
                    {
                        DXTabItem item = o as DXTabItem;
                        // Hidden tabs are skipped; if no tab is visible, the selection is left as
                        // it is.
                        if (item != null && item.Visibility == Visibility.Visible)
                        {
                            tabs.SelectedIndex = tabs.Items.IndexOf(item);
                            break;
                        }
                    }
                }
                else
                {
                    using (UISettings settings = tabs.Settings())
                    {   // Existing package, go to the last tab or details tab if last tab is hidden.
                        // The saved index defaults to the current selection and is kept within 0
                        // to Count - 1, so the indexer below stays in bounds even if tabs were
                        // removed since it was saved.
                        int tabIndex = settings.ReadInt(LastTabSettingsKey, tabs.SelectedIndex).MakeInRange(0, tabs.Items.Count - 1);
                        DXTabItem selectedItem = tabs.Items[tabIndex] as DXTabItem;
                        // A saved tab that is now hidden falls back to the first visible tab; if
                        // none is visible, the saved index is still used.
                        if (selectedItem != null && selectedItem.Visibility != Visibility.Visible)
                        {
                            foreach (object o in tabs.Items)
                            {
                                DXTabItem item = o as DXTabItem;
                                if (item != null && item.Visibility == Visibility.Visible)
                                {
                                    tabIndex = tabs.Items.IndexOf(item);
                                    break;
                                }
                            }
                        }
                        // Because IsLoaded is already true, this also raises
                        // Tabs_OnSelectionChanged, which stores the same index again.
                        tabs.SelectedIndex = tabIndex;
                    }
                }
            }
        }

        void Tabs_OnSelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Selection changes before load are ignored, so the default selection made while the
            // XAML is built cannot overwrite the saved index before Tabs_OnLoaded reads it.
            if (IsLoaded)
            {
                DXTabControl tabs = sender as DXTabControl;
                if (tabs != null)
                {
                    using (UISettings settings = tabs.Settings())
                    {
                        settings.WriteInt(LastTabSettingsKey, tabs.SelectedIndex);
                    }
                }
            }
        }

        #endregion


        void UpdateDefaultScanCaption()
        {
            DeploymentSettingsViewModel currentSettings = DeploymentSettingsViewModel.Current;
            // With scanning on, the caption names the profile, or the default-profile text when
            // the profile's string is empty; with scanning off it shows the do-not-scan text.
            if (currentSettings.ScanAfterDeployment)
            {
                DefaultScanCaption =
                    DeployAppStrings.Caption_Scan_With_Profile.FormatWith(currentSettings.InventoryScanProfile.AsString()
                                                                              .IfEmpty(InventoryScanProfilePicker.DefaultProfileText));
            }
            else
                DefaultScanCaption = DeployAppStrings.Scan_After_Deployment_Do_Not_Scan;
        }
    }
}
