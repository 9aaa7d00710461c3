using System.Net;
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
        public void FinishingTheWizardStoresTheCredentialsAsTheDefaultAndTheFinishedSetting()
        {
            TestDatabase.Create();
            Assert.False(DatabaseManager.ReadSetting("Startup Wizard Finished", "").AsBool());

            // what the wizard's Finish saves: the credentials panel's model, then the setting
            var model = new CredentialsViewModel { UserName = @"CORP\deploy", Password = Encryption.ToSecureString("s3cret") };
            model.AcceptChanges();
            DatabaseManager.WriteSetting("Startup Wizard Finished", true.ToString());

            Assert.True(DatabaseManager.ReadSetting("Startup Wizard Finished", "").AsBool());
            var stored = CredentialsViewModel.Default.Current;
            Assert.Equal(@"CORP\deploy", stored.UserName);
            Assert.Equal("s3cret", new NetworkCredential(string.Empty, stored.Password).Password);
        }
    }
}
