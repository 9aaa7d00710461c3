/*
 * Code-behind for a notification mail editor where the user inserts variables into a rich text
 * body. Scope types come from two places: on each data-context change the notification view
 * model's list feeds the variable view, and on load the control's own VariableScopeTypes list
 * feeds the body variable menu. When the menu asks for the current value it gets the body as plain
 * text. The insert command puts a variable's display name at the caret and pads it with one space
 * where needed.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using QuabeNix.Commands;
using QuabeNix.Controls;
using QuabeNix.Variables;

namespace QuabeNix.ZALVOTODeploy.Reports
{
    public partial class DeploymentReportNotificationMailControl
    {
        /// <summary>
        /// Filled by the host and read only in the Loaded handler, so items added after loading do
        /// not reach the body variable menu.
        /// </summary>
        public DispatcherList<Type> VariableScopeTypes { get; } = new();

        public DeploymentReportNotificationMailControl()
        {
            InitializeComponent();
        }

        private void DeploymentReportNotificationMailControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The property pattern needs both the notification view model type and a non-null
            // VariableScopeTypes; any other context, including null, empties the variable view's
            // list.
            if (DataContext is DeploymentDetailReportNotificationDefinitionViewModel { VariableScopeTypes: { } types })
            {
                _variableView.VariableScopeTypes.ResetWith(types);
            }
            else
            {
                _variableView.VariableScopeTypes.Clear();
            }
        }

        private void This_OnLoaded(object sender, RoutedEventArgs e)
        {
            _bodyVariableMenu.VariableScopeTypes.ResetWith(VariableScopeTypes);
        }

        private void ContextVariableMenu_OnRequestEditValue(object sender, RequestEditValueEventArgs args)
        {
            // The whole body, from document start to end, is returned as plain text and the
            // request is marked handled.
            args.Result = new TextRange(_bodyEditor.Document.ContentStart, _bodyEditor.Document.ContentEnd).Text;
            args.IsHandled = true;
        }

        private void InsertVariableIntoText_OnExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            // Command parameters that are not variables are ignored.
            if (e.Parameter is not IVariableViewModel variable)
            {
                return;
            }

            string variableText = variable.DisplayName;

            string textBefore = _bodyEditor.CaretPosition.GetTextInRun(LogicalDirection.Backward);
            string textAfter = _bodyEditor.CaretPosition.GetTextInRun(LogicalDirection.Forward);

            // missingBefore is computed from the text after the caret and missingAfter from the
            // text before it; each is true when that side of the run is empty or the character
            // touching the caret is whitespace.
            bool missingBefore = textAfter.IsEmpty() || char.IsWhiteSpace(textAfter, 0);
            bool missingAfter = textBefore.IsEmpty() || char.IsWhiteSpace(textBefore, textBefore.Length - 1);

            // Padding is added only when exactly one side needs it. Example: caret after "Hello"
            // with nothing after it gives missingBefore true and missingAfter false, so " name" is
            // inserted and the body reads "Hello name".
            if (missingBefore != missingAfter)
            {
                if (missingAfter)
                {
                    variableText = $"{variableText} ";
                }
                else
                {
                    variableText = $" {variableText}";
                }
            }

            _bodyEditor.CaretPosition.InsertTextInRun(variableText);

            // When the caret has backward direction it is moved forward by the inserted length and
            // then given backward direction again, so it ends just after the variable text.
            if (_bodyEditor.CaretPosition.LogicalDirection == LogicalDirection.Backward)
            {
                _bodyEditor.CaretPosition = _bodyEditor.CaretPosition.GetPositionAtOffset(variableText.Length, LogicalDirection.Forward).NotNull().GetPositionAtOffset(0, LogicalDirection.Backward);
            }
        }
    }
}
