using System;
using QuabeNix.CommandLine;
using QuabeNix.Data;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal abstract class CommandLineCommand : Command
    {
        protected CommandLineCommand()
        {
            DocumentationResources = Properties.Resources.ResourceManager;

            DatabaseSettings.Initialize("");
            VerifyWriteAccessToDatabaseDirectory();
            if (DatabaseManager.Current.IsNotReady)
            {
                throw new InvalidOperationException("Database needs to be upgraded, run the console");
            }
        }

        /// <summary>
        /// On Vista/Windows 7, the database is stored in another location if you do not have write permissions to
        /// the actual database location. This method checks to see if the user has write access to the actual
        /// database location.
        /// </summary>
        private static void VerifyWriteAccessToDatabaseDirectory()
        {
            string testFile = DatabaseManager.Current.FileName + "." + Guid.NewGuid();
            System.IO.File.WriteAllText(testFile, DatabaseManager.Current.FileName);
            System.IO.File.Delete(testFile);
        }
    }
}
