namespace QuabeNix.RBAC
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using QuabeNix.Data;
    using QuabeNix.Diagnostics;

    /// <summary>
    /// What the console's user may do with deployments under role-based access control, and the record of what
    /// they did. The roles are saved in the database setting RBAC.Roles; with no roles set up every user may do
    /// everything, else a user may change things when a role naming them allows it.
    /// </summary>
    public sealed class RBACManager
    {
        [NotNull]
        public static RBACManager Current { get; } = new RBACManager();

        [NotNull]
        public StringDatabaseSetting Roles { get; } = DatabaseManager.CreateStringSetting("RBAC.Roles", string.Empty);

        public bool HasPermissionToModify
        {
            get
            {
                var roles = ReadRoles();
                return roles.Count == 0 || roles.Any(role => role.CanModify && role.HasCurrentUser);
            }
        }

        [NotNull]
        public List<RBACRole> ReadRoles()
        {
            var text = DatabaseManager.Current == null ? null : Roles.Value;
            return string.IsNullOrEmpty(text) ? new List<RBACRole>() : JsonConvert.DeserializeObject<List<RBACRole>>(text);
        }

        public void SaveRoles([NotNull] IEnumerable<RBACRole> roles)
        {
            Roles.Value = JsonConvert.SerializeObject(roles.ToList());
            Log.Current.Info("Roles saved");
        }

        /// <summary>
        /// Whether the user's role blocks aborting that many deployments.
        /// </summary>
        public bool AbortDeploymentsBlocked(int count) => !HasPermissionToModify;

        public bool DeleteDeploymentsBlocked(int count) => !HasPermissionToModify;

        public bool SaveDeploymentsBlocked(int count) => !HasPermissionToModify;

        public void LogDeploymentAborted() => Log.Current.Info("Deployment aborted");

        public void LogDeploymentDeleted() => Log.Current.Info("Deployment deleted");

        public bool SaveTargetListBlocked(bool isNew) => !HasPermissionToModify;

        public void LogTargetListSaved(bool isNew) => Log.Current.Info(isNew ? "Target list created" : "Target list saved");

        public bool SaveScheduleBlocked(bool isNew) => !HasPermissionToModify;

        public void LogScheduleSaved(bool isNew) => Log.Current.Info(isNew ? "Schedule created" : "Schedule saved");
    }

    /// <summary>
    /// A role: the users it names (DOMAIN\user or user, separated by commas) and whether they may change things.
    /// </summary>
    public sealed class RBACRole
    {
        public string Name { get; set; }

        public string Users { get; set; }

        public bool CanModify { get; set; }

        [JsonIgnore]
        public bool HasCurrentUser => (Users ?? string.Empty).Split(',').Select(user => user.Trim())
            .Any(user => user.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase) || user.Equals(Environment.UserDomainName + @"\" + Environment.UserName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The roles that the RBAC window edits, saved together.
    /// </summary>
    public class RBACViewModel
    {
        [NotNull]
        public System.Collections.ObjectModel.ObservableCollection<RBACRole> Roles { get; } = new System.Collections.ObjectModel.ObservableCollection<RBACRole>(RBACManager.Current.ReadRoles());

        /// <summary>
        /// Saves the roles but a blank one, such as the grid's new row left empty.
        /// </summary>
        public void Save() => RBACManager.Current.SaveRoles(Roles.Where(role => role.Name.IsNotEmpty() || role.Users.IsNotEmpty() || role.CanModify));
    }
}
