/*
 * Builds the start-from-step context menu for a package. Setting PackageId rebuilds the items from
 * that package's steps, in three groups: pre-steps, ordinary steps, post-steps, with a separator
 * after the pre-steps and before the post-steps when those groups are non-empty. Nested package
 * steps become StepSelectionSubMenu instances, which call RefreshItemsSource again with the chain
 * of parent steps, so menus recurse through nested packages. A step already in the chain produces
 * null and is dropped, which stops cycles. Other steps become StepSelectionMenuItem.
 */
#region Using Directives

using System.Windows.Controls;
using System.Windows;
using QuabeNix.Bars;
using QuabeNix.ZALVOTODeploy.Packages;
using System.Linq;
using QuabeNix.Controls;
using System.Collections.Generic;

#endregion

namespace QuabeNix.ZALVOTODeploy.Targets
{
    public sealed class StepSelectionPopupMenu : AAContextMenu
    {
        #region Fields

        /// <summary>
        /// Defaults to null; each change rebuilds ItemsSource through OnPackageIdChanged.
        /// </summary>
        [NotNull]
        public static readonly DependencyProperty PackageIdProperty = DependencyProperty.Register(nameof(PackageId), typeof(PackageId), typeof(StepSelectionPopupMenu), new FrameworkPropertyMetadata(null, OnPackageIdChanged));

        #endregion

        #region Properties

        public PackageId PackageId
        {
            get => (PackageId) GetValue(PackageIdProperty);
            set => SetValue(PackageIdProperty, value);
        }

        #endregion

        #region Methods

        private static FrameworkElement Create(PackageStepViewModel item, List<KeyValuePair<PackageId, PackageStepId>> previousParents)
        {
            // A nested step with no target package falls through and is shown as an ordinary item.
            if (item is NestedPackageStepViewModel nested && nested.TargetPackage != null)
            {
                // A fresh copy keeps sibling branches from sharing and growing the same parent
                // list.
                var parents = new List<KeyValuePair<PackageId, PackageStepId>>();
                if (previousParents != null)
                {
                    parents.AddRange(previousParents);
                }

                var current = new KeyValuePair<PackageId, PackageStepId>(item.Package?.Id, item.Id);
                // Example: step 3 of A nests B, and step 1 of B nests A. The chain becomes (A,3)
                // then (A,3),(B,1). When A is rebuilt again, its step 3 is found in the chain, so
                // it returns null.
                if (parents.Contains(current))
                {
                    return null;
                }

                parents.Add(current);

                return new StepSelectionSubMenu(nested, parents);
            }

            // A plain item receives the chain of the menu it sits in, not including itself.
            return new StepSelectionMenuItem(item, previousParents);
        }

        private static void OnPackageIdChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is StepSelectionPopupMenu menu)
            {
                menu.ItemsSource = RefreshItemsSource(menu.PackageId);
            }
        }

        private void RefreshItemsSource() => base.ItemsSource = RefreshItemsSource(PackageId);

        [CanBeNull]
        internal static List<FrameworkElement> RefreshItemsSource(PackageId packageId, List<KeyValuePair<PackageId, PackageStepId>> parents = null)
        {
            var ret = new List<FrameworkElement>();
            // A null id or an id with no package view model yields an empty list.
            if (packageId != null
                && PackageViewModel.Get(packageId) is PackageViewModel target)
            {
                // Pre-steps and post-steps are materialized first, so the emptiness check and the
                // later Select walk the same list.
                var preSteps = target.Steps.Where(item => item.IsPreStep).AsList();
                if (preSteps.Any())
                {
                    ret.AddRange(preSteps.Select(model => Create(model, parents)));
                    ret.Add(new Separator());
                }

                // Ordinary steps are those that are neither pre-steps nor post-steps.
                ret.AddRange(target.Steps.Where(item => !item.IsPostStep && !item.IsPreStep).Select(model => Create(model, parents)));

                var postSteps = target.Steps.Where(item => item.IsPostStep).AsList();
                if (postSteps.Any())
                {
                    ret.Add(new Separator());
                    ret.AddRange(postSteps.Select(model => Create(model, parents)));
                }
            }

            // Removes the null entries that Create returns for cycles.
            ret = ret.Where(item => item != null).ToList();

            return ret;
        }

        #endregion
    }
}
