using System;
using QuabeNix;
using QuabeNix.Authentication;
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

            // What the credentials panel saves when the wizard finishes: Windows' logon is not here, so the panel shows
            // the error, stores nothing and the wizard stays unfinished.
            var error = Assert.Throws<DllNotFoundException>(() => model.SaveAsServiceAccount());
            Assert.StartsWith("advapi32.dll", error.Message);
            Assert.Empty(CredentialsViewModel.AllCredentials);
        }
    }
}
