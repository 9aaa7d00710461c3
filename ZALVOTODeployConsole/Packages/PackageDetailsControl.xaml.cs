/*
 * Code-behind for a control that edits a package, holding the package and its definition as
 * bindable properties. A validation handler rejects a blank name. The rich-text description box's
 * context menu is cut down to cut, copy and paste, each with local text and an icon. A
 * page-navigation command either opens a hyperlink's target or passes the command on to the parent
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using QuabeNix.Application;
using QuabeNix.Controls;
using QuabeNix.Resources;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.RichEdit.Menu;

namespace QuabeNix.ZALVOTODeploy.Packages
{
	public partial class PackageDetailsControl
	{
		/// <summary>
		/// Both properties default to null and register no change callback, so setting them only
		/// stores the value for XAML bindings to read.
		/// </summary>
		[NotNull]
		public static readonly DependencyProperty PackageProperty = DependencyProperty.Register("Package", typeof (PackageViewModel), typeof (PackageDetailsControl), new FrameworkPropertyMetadata(null));

		[NotNull]
		public static readonly DependencyProperty DefinitionProperty = DependencyProperty.Register("Definition", typeof (PackageDefinitionViewModel), typeof (PackageDetailsControl), new FrameworkPropertyMetadata(null));

		public PackageDetailsControl()
		{
			this.InitializeComponent();
		}

		public PackageDefinitionViewModel Definition
		{
			get { return (PackageDefinitionViewModel) this.GetValue(DefinitionProperty); }
			set { this.SetValue(DefinitionProperty, value); }
		}

		public PackageViewModel Package
		{
			get { return (PackageViewModel) this.GetValue(PackageProperty); }
			set { this.SetValue(PackageProperty, value); }
		}

		private void BaseEdit_OnValidate(object sender, ValidationEventArgs e)
		{
			// Because of the Trim, whitespace-only input such as "   " fails the same way as an
			// empty value. Valid input leaves the event arguments unchanged.
			if (e.Value.AsString().Trim().IsEmpty())
			{
				e.IsValid = false;
				e.ErrorContent = DeployAppStrings.Error_Package_Name_Required;
				e.Handled = true;
			}
		}

		private void DescriptionBox_OnPopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
		{
			List<RichEditMenuItem> menuItems = new List<RichEditMenuItem>();
			// Only RichEditMenuItem entries are examined, so separators and other item types are
			// lost when the menu is cleared below.
			foreach (RichEditMenuItem menuItem in e.Menu.Items.OfType<RichEditMenuItem>())
			{
				// An item whose Command is not a RichEditUICommand yields null here and is
				// dropped. Matching compares the CommandId strings.
				string command = (menuItem.Command as RichEditUICommand)?.CommandId.ToString();
				if (command != null)
				{
					if (command == RichEditUICommand.EditCut.CommandId.ToString())
					{
						menuItem.Content = SharedStrings.Menu_Cut;
						menuItem.Glyph = StandardSVGs.Cut;
						menuItems.Add(menuItem);
					}
					else if (command == RichEditUICommand.EditCopy.CommandId.ToString())
					{
						menuItem.Content = SharedStrings.Menu_Copy;
						menuItem.Glyph = StandardSVGs.Copy;
						menuItems.Add(menuItem);
					}
					else if (command == RichEditUICommand.EditPaste.CommandId.ToString())
					{
						menuItem.Content = SharedStrings.Menu_Paste;
						menuItem.Glyph = StandardSVGs.Paste;
						menuItems.Add(menuItem);
					}
				}
			}

			// The kept items are collected first so that Menu.Items is not changed while it is
			// being enumerated. They are re-added in their original menu order.
			e.Menu.Items.Clear();
			e.Menu.Items.AddItems(menuItems);
		}

		private void GoToPageCommand_Executed(object sender, ExecutedRoutedEventArgs e)
		{
			Hyperlink hyperlink = e.OriginalSource as Hyperlink;

			// A hyperlink with a target is opened as a URL. Any exception from opening it is shown
			// as a warning instead of propagating.
			if (hyperlink?.NavigateUri != null)
			{
				try
				{
					Documentation.OpenUrl(hyperlink.NavigateUri.ToString());
				}
				catch (Exception ex)
				{
					Prompt.Warning(ex);
				}
			}
			else
			{
				// Without a hyperlink target, GoToPage runs again with the same parameter,
				// targeted at the parent element.
				NavigationCommands.GoToPage.Execute(e.Parameter, this.Parent as IInputElement);
			}
		}
	}
}
