using System;
using System.IO;
using System.Reflection;
using System.Threading;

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

        /// <summary>
        /// Runs a command's or a service thread's own Execute once, as its host does.
        /// </summary>
        public static void Execute(object target)
        {
            target.GetType().GetMethod("Execute", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, null);
        }

        /// <summary>
        /// Waits until what a program does in the background meets the condition.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            WaitFor(() => condition() ? "done" : null);
        }

        /// <summary>
        /// Waits for the value that a program gives in the background, other than null.
        /// </summary>
        public static T WaitFor<T>(Func<T> value)
            where T : class
        {
            var start = DateTime.Now;
            while (DateTime.Now - start < TimeSpan.FromSeconds(60))
            {
                var result = value();
                if (result != null)
                {
                    return result;
                }

                Thread.Sleep(100);
            }

            throw new TimeoutException("Condition not met in 60 seconds");
        }
    }
}
