/*
 * Builds every permission name by joining the group name, a section and an action with dots. For
 * example, ApiScope.Delete is "IdentityServer.ApiScope.Delete". The menu and pages use these
 * constants as policy names.
 */
namespace Volo.Abp.IdentityServer;

/// <summary>The permission (policy) names that guard the IdentityServer pages and their actions.</summary>
public static class IdentityServerPermissions
{
    /// <summary>
    /// GroupName has no dot, so AddFromConstants skips it; only the dotted section and action names
    /// become permissions.
    /// </summary>
    public const string GroupName = "IdentityServer";

    public static class Client
    {
        /// <summary>
        /// Each section's Default name is the one the menu ties to that section's page; the action
        /// names extend it.
        /// </summary>
        public const string Default = GroupName + ".Client";
        public const string Create = Default + ".Create";
        public const string Update = Default + ".Update";
        public const string Delete = Default + ".Delete";
        /// <summary>
        /// Only clients have a ManagePermissions action; the other three sections stop at Delete.
        /// </summary>
        public const string ManagePermissions = Default + ".ManagePermissions";
    }

    public static class ApiResource
    {
        public const string Default = GroupName + ".ApiResource";
        public const string Create = Default + ".Create";
        public const string Update = Default + ".Update";
        public const string Delete = Default + ".Delete";
    }

    public static class ApiScope
    {
        public const string Default = GroupName + ".ApiScope";
        public const string Create = Default + ".Create";
        public const string Update = Default + ".Update";
        public const string Delete = Default + ".Delete";
    }

    public static class IdentityResource
    {
        public const string Default = GroupName + ".IdentityResource";
        public const string Create = Default + ".Create";
        public const string Update = Default + ".Update";
        public const string Delete = Default + ".Delete";
    }
}
