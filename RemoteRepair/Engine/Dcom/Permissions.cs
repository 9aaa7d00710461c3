using System.Collections.Generic;
using System.Security.AccessControl;

namespace QuabeNix.RemoteRepair.Engine.Dcom
{
	// ReSharper disable InconsistentNaming

	/// <summary>
	/// Encapsulates all of the permissions available for a given account.
	/// </summary>
	internal sealed class Permissions
	{
		[NotNull]
		private readonly Dictionary<Limit, bool> Values = new Dictionary<Limit, bool>();

		[UsedImplicitly]
		public Permissions() { }

		internal Permissions([NotNull] params Limit[] limits)
		{
			foreach (var limit in limits)
			{
				Values[limit] = true;
			}
		}

		[UsedImplicitly]
		public bool? GetPermission(Limit limit)
		{
			return Values.ContainsKey(limit) ? Values[limit] : (bool?) null;
		}

		[UsedImplicitly]
		public void SetPermission(Limit limit, bool allow)
		{
			Values[limit] = allow;
		}
	}
}
