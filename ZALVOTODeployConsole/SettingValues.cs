using System.IO;

using static QuabeNix.AppInfo;

namespace QuabeNix.ZALVOTODeploy
{
	/// <summary>
	/// Stores setting values for the application.
	/// </summary>
	internal sealed class SettingValues : RegistrySettings
	{
		private static readonly string RootKey = Path.Combine(Entry.AssemblyRegistryPath, "Settings");
		private static readonly string RootKeyWow6432 = Path.Combine(Entry.AssemblyRegistryPathWow6432, "Settings");

		#region . Constructors .

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingValues" /> class.
		/// </summary>
		public SettingValues() : base(true, RootKey)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingValues" /> class.
		/// </summary>
		/// <param name="subKey">The sub key.</param>
		public SettingValues(string subKey) : base(true, Path.Combine(RootKey, subKey))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingValues" /> class.
		/// </summary>
		/// <param name="subKey">The sub key.</param>
		/// <param name="isUser">if set to <see langword="true" /> [is user].</param>
		public SettingValues(string subKey, bool isUser) : base(isUser, Path.Combine(RootKey, subKey))
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SettingValues" /> class.
		/// </summary>
		/// <param name="subKey">The sub key.</param>
		/// <param name="isUser">if set to <see langword="true" /> [is user].</param>
		/// <param name="isWow6432">if set to <see langword="true" /> [is Wow6432].</param>
		public SettingValues(string subKey, bool isUser, bool isWow6432) : base(isUser, Path.Combine(isWow6432 ? RootKeyWow6432 : RootKey, subKey))
		{
		}

		#endregion
		#region . Methods .

		/// <summary>
		/// Gets the secure key.
		/// </summary>
		/// <returns></returns>
		protected override string GetSecureKey()
		{
			return "SECURE-KEY-PLACEHOLDER";
		}

		#endregion
	}
}
