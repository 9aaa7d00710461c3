using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using QuabeNix.Controls;
using QuabeNix.MainTree;

namespace QuabeNix.ZALVOTODeploy
{
    /// <summary>
    /// The console's window: the tree of packages, folders, target lists and system items, and the page of the
    /// selected node, the control whose [PageControl] names the node's view-model.
    /// </summary>
    internal sealed partial class MainWindow
    {
        [NotNull]
        private static readonly Dictionary<Type, Type> PageTypes = typeof(MainWindow).Assembly.GetTypes()
            .SelectMany(type => type.GetCustomAttributes<PageControlAttribute>().Select(attribute => new { attribute.ViewModelType, type }))
            .ToDictionary(item => item.ViewModelType, item => item.type);

        public MainWindow()
        {
            InitializeComponent();
        }

        [CanBeNull]
        public FrameworkElement CurrentPage => Tree.CurrentPage;

        public void GotoNode([CanBeNull] MainTreeNode node)
        {
            Tree.SelectedItem = node;
        }

        /// <summary>
        /// Brings the window to the front, restored if it was minimized.
        /// </summary>
        public void FullyActivate()
        {
            if (WindowState == WindowState.Minimized)
            {
                WindowState = WindowState.Normal;
            }

            Show();
            Activate();
        }

        private void Tree_SelectionChanged(object sender, EventArgs e)
        {
            var viewModel = Tree.SelectedItem?.Content;
            if (viewModel != null && CurrentPage?.DataContext == viewModel)
            {
                return;
            }

            FrameworkElement page = null;
            if (viewModel != null && PageTypes.TryGetValue(viewModel.GetType(), out var pageType))
            {
                page = (FrameworkElement)Activator.CreateInstance(pageType, true);
                page.DataContext = viewModel;
            }

            PageArea.Content = page;
            Tree.CurrentPage = page;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            using (var settings = this.Settings())
            {
                Tree.LoadSettings(settings);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            using (var settings = this.Settings())
            {
                Tree.SaveSettings(settings);
            }
        }
    }
}
