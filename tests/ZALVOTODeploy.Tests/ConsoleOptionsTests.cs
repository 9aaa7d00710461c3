using System;
using System.Collections.Generic;
using System.ComponentModel;
using QuabeNix;
using QuabeNix.Data;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Packages;
using QuabeNix.ZALVOTODeploy.Preferences;
using Xunit;
using Assert = Xunit.Assert;

namespace ZALVOTODeploy.Tests
{
    public class ConsoleOptionsTests
    {
        [Fact]
        public void TheConsoleShowsTheDefaultCopyModeThatTheServiceUses()
        {
            TestDatabase.Create();
            var changes = new List<string>();
            EventHandler<PropertyChangedEventArgs> handler = (sender, e) => changes.Add(e.PropertyName);
            PerformanceSettingsViewModel.Current.PropertyChanged.Subscribe(handler);
            try
            {
                Assert.Equal(CopyMode.Push, PerformanceSettingsViewModel.Current.ActualCopyMode);
                DatabaseManager.WriteSetting("Deployment.DefaultCopyMode", "Pull");
                Assert.Equal(CopyMode.Pull, PerformanceSettingsViewModel.Current.ActualCopyMode);
                PerformanceSettingsViewModel.Current.ActualCopyMode = CopyMode.Push;
                Assert.Equal(CopyMode.Push, PerformanceSettingsViewModel.Current.ActualCopyMode);
                Assert.Equal(new[] { nameof(PerformanceSettingsViewModel.ActualCopyMode) }, changes);
            }
            finally
            {
                PerformanceSettingsViewModel.Current.PropertyChanged.Unsubscribe(handler);
            }
        }
    }
}
