namespace QuabeNix
{
    using System;
    using System.Windows.Input;

    /// <summary>
    /// Routed commands that the programs' windows share, and the way their commands are made.
    /// </summary>
    public static class GeneralCommands
    {
        /// <summary>
        /// Imports the files given as the parameter, or the ones the user chooses.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand Import = NewCommand(typeof(GeneralCommands), nameof(Import), new KeyGesture(Key.I, ModifierKeys.Control));

        /// <summary>
        /// Moves the chosen items of a left list to the right one; a true parameter moves all that are shown.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand MoveItemRight = NewCommand(typeof(GeneralCommands), nameof(MoveItemRight));

        /// <summary>
        /// Moves the chosen items of a right list back to the left one; a true parameter moves all that are shown.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand MoveItemLeft = NewCommand(typeof(GeneralCommands), nameof(MoveItemLeft));

        /// <summary>
        /// Shows the error given as the parameter with its details.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand ShowDiagnose = NewCommand(typeof(GeneralCommands), nameof(ShowDiagnose));

        /// <summary>
        /// Reads again what a window shows.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand Refresh = NewCommand(typeof(GeneralCommands), nameof(Refresh), new KeyGesture(Key.F5));

        /// <summary>
        /// A routed command whose text is its name and whose gesture, if any, is its only input gesture.
        /// </summary>
        [NotNull]
        public static RoutedUICommand NewCommand([NotNull] Type ownerType, [NotNull] string name, [CanBeNull] KeyGesture gesture = null, bool supportsAutomationEventRaisedObserver = false)
        {
            var gestures = new InputGestureCollection();
            if (gesture != null)
            {
                gestures.Add(gesture);
            }

            return new RoutedUICommand(name, name, ownerType, gestures);
        }

        /// <summary>
        /// Exports the selected items, or all of them, to a file the user chooses.
        /// </summary>
        [NotNull]
        public static readonly RoutedUICommand Export = NewCommand(typeof(GeneralCommands), nameof(Export));
    }
}
