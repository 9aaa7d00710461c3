/*
 * Rewrites every argument containing schedule=value into the pair -ScheduleId value and passes
 * other arguments through unchanged. The rewritten list goes to CommandProcessor.Execute, whose
 * result becomes the process exit code.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using QuabeNix.CommandLine;
using QuabeNix.ZALVOTODeploy;
using QuabeNix.ZALVOTODeploy.Commands;

namespace QuabeNix.ZALVOTODeploy
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            args = ProcessLegacyArguments(args);
            return CommandProcessor.Execute(args);
        }

        private static string[] ProcessLegacyArguments(IEnumerable<string> args)
        {
            var result = new List<string>();
            foreach (string arg in args)
            {
                // The pattern is unanchored and case-insensitive, so xSchedule=12 also matches and
                // yields -ScheduleId 12.
                Match match = Regex.Match(arg, @"schedule=(.+)", RegexOptions.IgnoreCase);
                if (match.Success)
                {
                    result.Add("-ScheduleId");
                    result.Add(match.Groups[1].Value);
                }
                else { result.Add(arg); }
            }
            return result.ToArray();
        }
    }
}
