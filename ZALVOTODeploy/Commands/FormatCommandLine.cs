using System;
using QuabeNix.CommandLine;
using QuabeNix.Data;

namespace QuabeNix.ZALVOTODeploy.Commands
{
    internal abstract class FormatCommandLine : CommandLineCommand
    {
        protected abstract void Execute(LineOutput output);

        [NotNull]
        protected abstract Transfer GetTransfer();


        [SortOrder(1)]
        public string Format { get; set; }

        protected override void Execute()
        {
            Format = Format.IfEmpty(Environment.GetEnvironmentVariable("ZALVOTODeploy_DefaultFormat")).IfEmpty("line");
            if (Format.EqualsIgnoreCaseOrdinal("line"))
            {
                LineOutput output = new LineOutput();
                Execute(output);
                Console.WriteLine(output);
            }
            else
            {
                Console.WriteLine(GetTransferFormat(Format).ToString(GetTransfer()));
            }
        }

        private TransferFormat GetTransferFormat(string format)
        {
            if (format.EqualsIgnoreCaseOrdinal("xml"))
            {
                return TransferFormat.Xml;
            }
            if (format.EqualsIgnoreCaseOrdinal("json"))
            {
                return TransferFormat.Json;
            }
            throw new ArgumentException("Unknown format: " + format);
        }
    }
}
