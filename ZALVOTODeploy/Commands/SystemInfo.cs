using System;
using System.Collections.Generic;
using System.Linq;
using QuabeNix.CommandLine;
using QuabeNix.Data;
using QuabeNix.License;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    [FreeModeCommand]
    internal class SystemInfo : FormatCommandLine
    {
        [Positional(1)]
        public string Item { get; set; }

        protected override void Execute(LineOutput output)
        {
            foreach (var item in GetItems().OrderBy(item => item.Key.ToUpperInvariant()))
            {
                if (Item.IsEmpty())
                {
                    output.AddLine(item.Key, item.Value, true);
                }
                else
                {
                    // Only show value
                    output.AddLineValue(item.Value);
                    break;
                }
            }
        }

        private Dictionary<string, string> GetItems()
        {
            var dictionary = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            dictionary.Add("Database", DatabaseManager.Current.FileName);
            dictionary.Add("InstallFolder", AppDetails.Default.InstallDir);
            dictionary.Add("Version", AppInfo.Executing.Version.AsString());
            dictionary.Add("LicenseMode", ProductLicense.Current.Mode.AsString());
            if (Item.IsNotEmpty())
            {
                dictionary.RemoveWhere(item => !item.Key.EqualsIgnoreCaseOrdinal(Item));
            }
            if (dictionary.IsEmpty())
            {
                throw new ItemNotFoundException("SystemInfo item not found: {0}".FormatWith(Item));
            }

            return dictionary;
        }

        protected override Transfer GetTransfer()
        {
            TransferMap transfer = new TransferMap("SystemInfo");
            foreach (var item in GetItems())
            {
                transfer.Add(item.Key, item.Value, true);
            }
            return transfer;
        }
    }
}
