/*
 * Defines the three routed UI commands, Analyze, Repair and Show, each created once in the static
 * constructor with its name as both text and name and with Commands as the owner type.
 */
using System.Windows.Input;

namespace QuabeNix.RemoteRepair
{
	internal static class Commands
	{
		static Commands()
		{
			Analyze = NewCommand("Analyze");
			Repair = NewCommand("Repair");
			Show = NewCommand("Show");
		}

		public static RoutedUICommand Analyze { get; private set; }
		public static RoutedUICommand Repair { get; private set; }
		public static RoutedUICommand Show { get; private set; }

		private static RoutedUICommand NewCommand([NotNull] string name)
		{
			return new RoutedUICommand(name, name, typeof(Commands));
		}
	}
}
