using System;
using System.IO;
using System.Reflection;

namespace ZALVOTODeploy.Tests
{
    /// <summary>
    /// Runs a program's Main in this process and keeps what it wrote.
    /// </summary>
    internal sealed class ProgramRun
    {
        public int ExitCode { get; private set; }

        public string Output { get; private set; }

        public string Error { get; private set; }

        public static ProgramRun Start(Assembly program, params string[] args)
        {
            var output = new StringWriter();
            var error = new StringWriter();
            var savedOut = Console.Out;
            var savedError = Console.Error;
            Console.SetOut(output);
            Console.SetError(error);
            try
            {
                var result = program.EntryPoint.Invoke(null, new object[] { args });
                return new ProgramRun { ExitCode = result is int ? (int)result : 0, Output = output.ToString(), Error = error.ToString() };
            }
            finally
            {
                Console.SetOut(savedOut);
                Console.SetError(savedError);
            }
        }
    }
}
