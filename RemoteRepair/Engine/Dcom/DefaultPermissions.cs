using System.Collections.Generic;
using System.Linq;

namespace QuabeNix.RemoteRepair.Engine.Dcom
{
	[UsedImplicitly]
	internal static class DefaultPermissions
	{
		[NotNull]
		private static readonly Dictionary<PermissionSet, Dictionary<string, Permissions>> Permissions = new Dictionary<PermissionSet, Dictionary<string, Permissions>>();
			
		// ReSharper disable once InconsistentNaming
		static DefaultPermissions()
		{
			// http://support.microsoft.com/kb/827712
			// Microsoft name (above), and SID

			// Access
			AddDefault(PermissionSet.DefaultAccessPermission, "S-1-5-10", Limit.Local, Limit.Remote); // Self. Allow:Local+Remote
			AddDefault(PermissionSet.DefaultAccessPermission, "S-1-5-18", Limit.Local); // Local System. Allow: Local
			AddDefault(PermissionSet.DefaultAccessPermission, "S-1-5-32-544", Limit.Local, Limit.Remote); // Administrators Allow: Local+Remote

			// Launch
			AddDefault(PermissionSet.DefaultLaunchPermission, "S-1-5-18", Limit.Local, Limit.LocalActivation); // Local System. Allow: Local+LocalActivation
			AddDefault(PermissionSet.DefaultLaunchPermission, "S-1-5-32-544", Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Administrators. Allow: Local+LocalActivation+Remote+RemoteActivation
			AddDefault(PermissionSet.DefaultLaunchPermission, "S-1-5-4", Limit.Local, Limit.LocalActivation); // INTERACTIVE. Allow: Local+LocalActivation

			// Machine Access
			AddDefault(PermissionSet.MachineAccessRestriction, "S-1-1-0", Limit.Local, Limit.Remote); // Everyone. Allow: Local+Remote
			AddDefault(PermissionSet.MachineAccessRestriction, "S-1-5-32-559", Limit.Local, Limit.Remote); // Performance Log Users. Allow: Local+Remote
			AddDefault(PermissionSet.MachineAccessRestriction, "S-1-5-32-562", Limit.Local, Limit.Remote); // Distributed COM Users Allow: Local+Remote
			AddDefault(PermissionSet.MachineAccessRestriction, "S-1-5-7", Limit.Local); // ANONYMOUS LOGON Allow: Local

			// Machine Launch
			AddDefault(PermissionSet.MachineLaunchRestriction, "S-1-1-0", Limit.Local, Limit.LocalActivation); // Everyone. Allow: Local+LocalActivation
			AddDefault(PermissionSet.MachineLaunchRestriction, "S-1-5-32-544", Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Administrators. Allow: Local+LocalActivation+Remote+RemoteActivation
			AddDefault(PermissionSet.MachineLaunchRestriction, "S-1-5-32-559", Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Performance Log Users. Allow: Local+LocalActivation+Remote+RemoteActivation
			AddDefault(PermissionSet.MachineLaunchRestriction, "S-1-5-32-562", Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Distributed COM Users. Allow: Local+LocalActivation+Remote+RemoteActivation
		}

		[NotNull]
		[UsedImplicitly]
		public static PermissionSet[] Sets
		{
			get { return Permissions.Keys.ToArray(); }
		}

		private static void AddDefault(PermissionSet permissionSet, [NotNull] string sid, [NotNull] params Limit[] limits)
		{
			if (!Permissions.ContainsKey(permissionSet))
			{
				Permissions[permissionSet] = new Dictionary<string, Permissions>();
			}

			Assert.NotNull(Permissions[permissionSet])[sid] = new Permissions(limits);
		}

		[UsedImplicitly]
		public static IDictionary<string, Permissions> GetPermissions(PermissionSet set)
		{
			return Permissions[set];
		}
	}
}
