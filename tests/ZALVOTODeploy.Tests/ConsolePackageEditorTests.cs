using System.Linq;
using QuabeNix;
using QuabeNix.Containers;
using QuabeNix.Data;
using QuabeNix.Remote.Agent;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Packages;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsolePackageEditorTests
    {
        [Fact]
        public void TheEditorsStepRowsFollowTheStepsAndMoveOnlyIntoASection()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (7, 1, 'Install', 'Install 7-Zip', 'C:\Packages\7z.msi')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 7)");
            }

            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(1));
            var section = new PackageEditorTreeSectionNode(package.Steps, "Steps", PackageStepSectionType.Main);

            // The step as the editor copies it (its JSON transfer), pasted with no step selected as the editor's Paste does.
            package.Definition.PasteSteps(new[] { TransferExtensions.ToJson(package.Steps[0].Model.ToTransfer()) }, PackageStepSectionType.Main, -1);

            Assert.Equal(new[] { "1. Install 7-Zip", "2. Install 7-Zip" }, section.Children.Select(node => node.Title));
            Assert.Equal(new PackageStepId(2), section.Children[1].ViewModel.Id);
            Assert.Equal(@"C:\Packages\7z.msi", ((InstallStep)section.Children[0].ViewModel.Model).InstallFile);
            Assert.True(section.Children[0].CanMoveTo(section));
            Assert.False(section.Children[0].CanMoveTo(section.Children[1]));
            Assert.True(package.IsChanged);

            package.Save();
            Assert.False(package.IsChanged);
            Assert.Equal(2, PackageDefinition.Open(7).Steps.Count);
        }

        [Fact]
        public void RemovingAStepRenumbersTheRestRaisesFirstInstallAndKeepsAnAutoDownloadPackagesOwnSteps()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (7, 1, 'Install', 'Install A', 'C:\Packages\a.msi'), (7, 3, 'Install', 'Install B', 'C:\Packages\b.msi')");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, Text) values (7, 2, 'Message', 'Tell', 'Updating')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, 'Tools', 7)");
            }

            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(1));
            var section = new PackageEditorTreeSectionNode(package.Steps, "Steps", PackageStepSectionType.Main);
            var raised = 0;
            package.Definition.PropertyChanged.Subscribe((sender, e) => raised += e.HasProperty(PackageDefinitionViewModel.FirstInstallProperty) ? 1 : 0);

            // PackageWindow's Delete on the first step selected in the tree.
            var selected = new[] { package.Steps[0] };
            Assert.False(package.Definition.CanRemoveSteps(new PackageStepViewModel[0]));
            Assert.True(package.Definition.CanRemoveSteps(selected));
            package.Steps.RemoveItems(selected);

            Assert.Equal(new[] { "1. Tell", "2. Install B" }, section.Children.Select(node => node.Title));
            Assert.Equal(1, raised);
            Assert.Equal("Install B", package.Definition.FirstInstall.Title);
            Assert.True(package.IsChanged);
            package.Save();
            Assert.Equal(new[] { "Tell", "Install B" }, PackageDefinition.Open(7).Steps.Select(step => step.Title));

            // An auto-download package loses only its pre- and post-steps.
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute("insert into LibraryPackages (PackageId, LibraryPackageId, LibraryPackageVersionId, IsAutoDownload) values (1, 5, 6, 1)");
            }

            package.Steps[0].IsPreStep = true;
            Assert.True(package.Definition.CanRemoveSteps(new[] { package.Steps[0] }));
            Assert.False(package.Definition.CanRemoveSteps(package.Steps.ToList()));
        }

        [Fact]
        public void NoStepIsAddedBesideOrMovedIntoOrOutOfAnAutoDownloadPackagesLibrarySteps()
        {
            TestDatabase.Create();
            using (var database = DatabaseManager.Current.NewDatabase())
            {
                database.Execute(@"insert into PackageDefinitions (PackageDefinitionId) values (7)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, Text, IsPreStep) values (7, 1, 'Message', 'Tell', 'Updating', 1)");
                database.Execute(@"insert into PackageSteps (PackageDefinitionId, StepNumber, Type, Title, InstallFile) values (7, 2, 'Install', 'Install 7-Zip', 'C:\Packages\7z.msi')");
                database.Execute(@"insert into Packages (PackageId, Path, PackageDefinitionId) values (1, '7-Zip', 7)");
                database.Execute("insert into LibraryPackages (PackageId, LibraryPackageId, LibraryPackageVersionId, IsAutoDownload) values (1, 5, 6, 1)");
            }

            AppViewModel.Current.Load();
            var package = PackageViewModel.Get(new PackageId(1));
            var pre = new PackageEditorTreeSectionNode(new NotifyList<PackageStepViewModel> { package.Steps[0] }, "Pre-Steps", PackageStepSectionType.Pre);
            var steps = new PackageEditorTreeSectionNode(new NotifyList<PackageStepViewModel> { package.Steps[1] }, "Steps", PackageStepSectionType.Main);
            var post = new PackageEditorTreeSectionNode(new NotifyList<PackageStepViewModel>(), "Post-Steps", PackageStepSectionType.Post);

            // PackageEditor.CanNewItem beside the selected step, and the tree's drag over a section (none: the end, the post-steps).
            Assert.True(package.Steps[0].IsAutoDownloadCompatible);
            Assert.False(package.Steps[1].IsAutoDownloadCompatible);
            Assert.Equal(new[] { false, true, false, false }, new[] { pre, steps, post, null }.Select(steps.Children[0].CanMoveTo));
            Assert.Equal(new[] { true, false, true, true }, new[] { pre, steps, post, null }.Select(pre.Children[0].CanMoveTo));

            // A standard package's steps go anywhere.
            QuabeNix.ZALVOTODeploy.Library.LibraryPackageLink.MakeStandard(1);
            Assert.True(package.Steps[1].IsAutoDownloadCompatible);
            Assert.True(pre.Children[0].CanMoveTo(steps));
        }
    }
}
