/*
 * Holds the single QA application instance for the deploy console, built from the product code.
 */
using QuabeNix.QA;

namespace QuabeNix.ZALVOTODeploy.QA {
    internal class QADeployConsoleApplication : QAApplication<QAConsoleCommand> {
        private QADeployConsoleApplication() : base(Program.Info.ProductCode) { }

        [NotNull] public static QADeployConsoleApplication Current { get; } = new();
    }
}
