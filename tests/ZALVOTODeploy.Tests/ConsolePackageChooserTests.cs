using System.Linq;
using QuabeNix;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Help;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackageChooserTests
    {
        [Fact]
        public void ThePackageChooserReturnsThePackagesChosenBesidesThoseTheDeploymentHas()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 1), (2, 'Office\Word', 2), (3, 'Office\Excel', 3)");
            }

            AppViewModel.Current.Load();
            var args = new PromptForPackageDetailsEventArgs(HelpTopics.Deploy_Once_SelectPackageWindow);
            args.InitialSelectionLocal.ResetWith(new[] { new PackageId(1) });

            // The chooser window, as its OK button answers: Excel and then 7-Zip (which the deployment has) chosen.
            void Choose(PromptForPackageDetailsEventArgs prompt) =>
                prompt.Accept(new[] { 3, 1 }.Select(id => new PackageDetailsPackageViewModel(PackageViewModel.Get(new PackageId(id)))));
            PackageDetailsViewModel.CommandHandlers.OnPromptForPackages.Subscribe(Choose);
            try
            {
                Assert.True(PackageDetailsViewModel.CommandHandlers.PromptForPackages(args));
            }
            finally
            {
                PackageDetailsViewModel.CommandHandlers.OnPromptForPackages.Unsubscribe(Choose);
            }

            var chosen = Assert.Single(args.Selection.OfType<PackageDetailsPackageViewModel>());
            Assert.Equal(@"Office\Excel", chosen.Package.Path);
            Assert.Same(chosen.Package.Node, chosen.Node);
            Assert.Empty(args.DetachedLocal);
            Assert.False(PackageDetailsViewModel.CommandHandlers.PromptForPackages(new PromptForPackageDetailsEventArgs(HelpTopics.Deploy_Once_SelectPackageWindow)));
        }
    }
}
