namespace QuabeNix.Controls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The base of the programs' user controls.
    /// </summary>
    public class AAUserControl : UserControl
    {
        protected T GetValue<T>([NotNull] DependencyProperty property)
        {
            return (T)GetValue(property);
        }
    }

    /// <summary>
    /// The base of the programs' windows.
    /// </summary>
    public class AAWindow : Window
    {
        /// <summary>
        /// Closes a dialog with its result.
        /// </summary>
        public void Close(bool dialogResult)
        {
            DialogResult = dialogResult;
        }
    }

    /// <summary>
    /// The programs' context menu.
    /// </summary>
    public class AAContextMenu : ContextMenu
    {
    }

    /// <summary>
    /// The programs' button.
    /// </summary>
    public class AAButton : Button
    {
    }

    /// <summary>
    /// Names the view-model whose page in the main window this control is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PageControlAttribute : Attribute
    {
        public PageControlAttribute([NotNull] Type viewModelType)
        {
            ViewModelType = viewModelType;
        }

        [NotNull]
        public Type ViewModelType { get; }
    }

    /// <summary>
    /// Marks a static method that subscribes a window or page to view-model events; the application calls each at start.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ViewModelEventInitializerAttribute : Attribute
    {
    }
}
