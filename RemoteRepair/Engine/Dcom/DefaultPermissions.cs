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
			AddDefault(PermissionSet.DefaultAccessPermission, Sids.Self, Limit.Local, Limit.Remote); // Self. Allow:Local+Remote
			AddDefault(PermissionSet.DefaultAccessPermission, Sids.LocalSystem, Limit.Local); // Local System. Allow: Local
			AddDefault(PermissionSet.DefaultAccessPermission, Sids.Administrators, Limit.Local, Limit.Remote); // Administrators Allow: Local+Remote

			// Launch
			AddDefault(PermissionSet.DefaultLaunchPermission, Sids.LocalSystem, Limit.Local, Limit.LocalActivation); // Local System. Allow: Local+LocalActivation
			AddDefault(PermissionSet.DefaultLaunchPermission, Sids.Administrators, Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Administrators. Allow: Local+LocalActivation+Remote+RemoteActivation
			AddDefault(PermissionSet.DefaultLaunchPermission, Sids.Interactive, Limit.Local, Limit.LocalActivation); // INTERACTIVE. Allow: Local+LocalActivation

			// Machine Access
			AddDefault(PermissionSet.MachineAccessRestriction, Sids.Everyone, Limit.Local, Limit.Remote); // Everyone. Allow: Local+Remote
			AddDefault(PermissionSet.MachineAccessRestriction, Sids.PerformanceLogUsers, Limit.Local, Limit.Remote); // Performance Log Users. Allow: Local+Remote
			AddDefault(PermissionSet.MachineAccessRestriction, Sids.DcomUsers, Limit.Local, Limit.Remote); // Distributed COM Users Allow: Local+Remote
			AddDefault(PermissionSet.MachineAccessRestriction, Sids.Anonymous, Limit.Local); // ANONYMOUS LOGON Allow: Local

			// Machine Launch
			AddDefault(PermissionSet.MachineLaunchRestriction, Sids.Everyone, Limit.Local, Limit.LocalActivation); // Everyone. Allow: Local+LocalActivation
			AddDefault(PermissionSet.MachineLaunchRestriction, Sids.Administrators, Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Administrators. Allow: Local+LocalActivation+Remote+RemoteActivation
			AddDefault(PermissionSet.MachineLaunchRestriction, Sids.PerformanceLogUsers, Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Performance Log Users. Allow: Local+LocalActivation+Remote+RemoteActivation
			AddDefault(PermissionSet.MachineLaunchRestriction, Sids.DcomUsers, Limit.Local, Limit.LocalActivation, Limit.Remote, Limit.RemoteActivation); // Distributed COM Users. Allow: Local+LocalActivation+Remote+RemoteActivation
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
