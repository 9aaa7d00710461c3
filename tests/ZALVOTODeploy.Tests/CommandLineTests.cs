using System;
using System.IO;
using System.Reflection;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json.Linq;
using QuabeNix.Data;
using Xunit;

namespace ZALVOTODeploy.Tests
{
    public class CommandLineTests
    {
        private static readonly Assembly CommandLine = typeof(QuabeNix.ZALVOTODeploy.Commands.Help).Assembly;

        [Fact]
        public void HelpListsTheCommandsAndDocumentsOne()
        {
            TestDatabase.Create();

            var list = ProgramRun.Start(CommandLine, "Help");
            var one = ProgramRun.Start(CommandLine, "help", "systeminfo");

            Assert.Equal(0, list.ExitCode);
            Assert.StartsWith("Available commands:", list.Output);
            Assert.Contains("\tHelp", list.Output);
            Assert.Contains("\tSystemInfo", list.Output);
            Assert.Equal(0, one.ExitCode);
            Assert.StartsWith("SystemInfo [Item] [-Format line|xml|json]", one.Output);
        }

        [Fact]
        public void AnUnknownCommandFailsNamingTheCommandsThatContainIt()
        {
            TestDatabase.Create();

            var help = ProgramRun.Start(CommandLine, "Help", "Info");
            var command = ProgramRun.Start(CommandLine, "Nonsense");

            Assert.Equal(1, help.ExitCode);
            Assert.Equal("Command not found: Info. Did you mean: SystemInfo", help.Error.Trim());
            Assert.Equal(1, command.ExitCode);
            Assert.Equal("Command not found: Nonsense", command.Error.Trim());
        }

        [Fact]
        public void SystemInfoPrintsItsItemsAsLines()
        {
            var database = TestDatabase.Create();

            var all = ProgramRun.Start(CommandLine, "SystemInfo");
            var one = ProgramRun.Start(CommandLine, "SystemInfo", "licensemode");

            Assert.Equal(0, all.ExitCode);
            var lines = all.Output.TrimEnd().Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            Assert.Equal(4, lines.Length);
            Assert.Equal("Database:      " + database, lines[0]);
            Assert.Matches("^InstallFolder: /.+", lines[1]);
            Assert.Equal("LicenseMode:   Free", lines[2]);
            Assert.Equal("Version:       8.0.435.0", lines[3]);
            Assert.Equal("Free", one.Output.Trim());
        }

        [Fact]
        public void SystemInfoPrintsJsonAndXmlByOptionOrByTheDefaultFormatVariable()
        {
            var database = TestDatabase.Create();

            var json = JObject.Parse(ProgramRun.Start(CommandLine, "SystemInfo", "-Format", "json").Output);
            Environment.SetEnvironmentVariable("ZALVOTODeploy_DefaultFormat", "xml");
            string xml;
            try
            {
                xml = ProgramRun.Start(CommandLine, "SystemInfo", "Database").Output.Trim();
            }
            finally
            {
                Environment.SetEnvironmentVariable("ZALVOTODeploy_DefaultFormat", null);
            }

            Assert.Equal(database, (string)json["Database"]);
            Assert.Equal("Free", (string)json["LicenseMode"]);
            Assert.Equal("8.0.435.0", (string)json["Version"]);
            Assert.NotNull(json["InstallFolder"]);
            Assert.Equal("<SystemInfo>" + Environment.NewLine + "  <Database>" + database + "</Database>" + Environment.NewLine + "</SystemInfo>", xml);
        }

        [Fact]
        public void SystemInfoRefusesAnUnknownItemFormatOrOption()
        {
            TestDatabase.Create();

            var item = ProgramRun.Start(CommandLine, "SystemInfo", "Nothing");
            var format = ProgramRun.Start(CommandLine, "SystemInfo", "-Format", "yaml");
            var option = ProgramRun.Start(CommandLine, "SystemInfo", "-Colour", "red");

            Assert.Equal(1, item.ExitCode);
            Assert.Equal("SystemInfo item not found: Nothing", item.Error.Trim());
            Assert.Equal(1, format.ExitCode);
            Assert.Equal("Unknown format: yaml", format.Error.Trim());
            Assert.Equal(1, option.ExitCode);
            Assert.Equal("Unknown option: -Colour", option.Error.Trim());
        }

        [Fact]
        public void EveryCommandRefusesADatabaseThatNeedsAnUpgrade()
        {
            var file = Path.Combine(TestFolder.Create(), "old.db");
            using (var connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                new SqliteCommand("create table Settings (Name text, Value text)", connection).ExecuteNonQuery();
            }

            SqliteConnection.ClearAllPools();
            DatabaseSettings.Initialize(file);

            var run = ProgramRun.Start(CommandLine, "Help");

            Assert.True(DatabaseManager.Current.IsNotReady);
            Assert.Equal(1, run.ExitCode);
            Assert.Equal("Database needs to be upgraded, run the console", run.Error.Trim());
        }
    }
}
