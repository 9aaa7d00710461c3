using QuabeNix;
using QuabeNix.Authentication;
using QuabeNix.Data;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleStartupWizardTests
    {
        [Fact]
        public void FinishingTheWizardTestsTheCredentialsWithWindowsBeforeStoringThem()
        {
            TestDatabase.Create();
            var model = new CredentialsViewModel { UserName = @"CORP\deploy", Password = Encryption.ToSecureString("s3cret") };

            // What the credentials panel saves when the wizard finishes (CredentialsPanel.SaveBinding_Executed): Windows'
            // logon is not here, so the save fails; the panel shows the error and is not saved, so nothing is stored and
            // the window does not write the setting that ends the wizard (StartupWizardWindow.NeedsToRun).
            Assert.NotNull(Record.Exception(() => model.SaveAsServiceAccount()));
            Assert.Empty(CredentialsViewModel.AllCredentials);
            Assert.False(DatabaseManager.ReadSetting("Startup Wizard Finished", string.Empty).AsBool());
        }
    }
}
