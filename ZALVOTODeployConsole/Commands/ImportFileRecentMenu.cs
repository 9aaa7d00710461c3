/*
 * Keeps one most-recently-used list of imported text files, shared by every instance of this menu.
 * The static constructor loads the saved names from UISettings in value-name order and skips empty
 * entries. AddFile moves a file to the top, keeps at most 20 entries and writes every entry back
 * as File00, File01 and so on.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using QuabeNix.Bars;
using QuabeNix.Containers;
using QuabeNix.Controls;
using QuabeNix.Converters;
using QuabeNix.Diagnostics;
using QuabeNix.General;
using QuabeNix.ZALVOTODeploy;

namespace QuabeNix.ZALVOTODeploy.Commands
{
	public class ImportFileRecentMenu : MenuBarMenu
	{
		static readonly NotifyList<ImportFileRecentMenuItem> _items = new NotifyList<ImportFileRecentMenuItem>();
		static readonly UISettings _settings = new UISettings(typeof(ImportFileRecentMenu));

		static ImportFileRecentMenu()
		{
			// A failure while loading is only logged at debug level, and the list keeps whatever
			// entries were added before it.
			try
			{
				_settings.GetValueNames()
						 .OrderBy(item => item)
						 .Select(item => _settings.ReadString(item))
						 .Where(item => item.IsNotEmpty())
						 .ForEach(item => _items.Add(new ImportFileRecentMenuItem(item)));
			}
			catch (Exception ex) 
			{ 
				Log.Current.Debug(ex);
			}
		}
		public ImportFileRecentMenu()
		{
			Text = DeployAppStrings.Menu_Recent_Text_Files;
			ItemsSource = _items.SynchronizedView;
			// The menu shows only while the synchronized view has a nonzero count, so an empty
			// history hides it.
			SetBinding(VisibilityManager.IsVisibleProperty, new Binding($"{nameof(ItemsSource)}.Count") { Source = this, Converter = StandardConverters.IntegerToBooleanConverter });
		}
		public static void AddFile(string fileName)
		{
			// A case-insensitive match removes any existing entry, so importing a file again moves
			// it to the top instead of duplicating it.
			_items.RemoveWhere(item => item.CommandParameter.ToString().EqualsIgnoreCase(fileName));
			_items.Insert(0, new ImportFileRecentMenuItem(fileName));
			// Trims from the end, so the oldest entries go first; a 21st file drops the last one.
			while (_items.Count > 20)
			{
				_items.RemoveAt(_items.Count - 1);
			}
			for (int i = 0; i < _items.Count; i++)
			{
				// Zero-padded slots such as File03 for index 3 sort in list order when the names
				// are read back at load.
				_settings.WriteString($"File{i:00}", _items[i].CommandParameter.ToString());
			}
		}
	}
}
