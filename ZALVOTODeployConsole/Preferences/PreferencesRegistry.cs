/*
 * Stores preferences in the registry under a per-root subkey of the application's Settings path,
 * and supplies the base class a fixed secure key.
 */
using System.IO;

namespace QuabeNix.ZALVOTODeploy.Preferences
{
	internal sealed class PreferencesRegistry:RegistrySettings
	{
		private const string SecureKey="{SECURE-KEY-PLACEHOLDER}";
		private static readonly string RegistryKey=Path.Combine(AppInfo.Entry.AssemblyRegistryPath, "Settings");

		public PreferencesRegistry(string root)
		:base(true, Path.Combine(RegistryKey, root))
		{
		}

		protected override string GetSecureKey()
		=>SecureKey;
	}
}
