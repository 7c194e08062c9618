/*
 * Constant names for the IdentityServer navigation menu: GroupName names the group, and each item
 * name is GroupName followed by a dot and the item.
 */
namespace Volo.Abp.IdentityServer.Blazor.Navigation;

public class AbpIdentityServerMenuNames
{
    public const string GroupName = "IdentityServer";

    public const string ApiResources = "IdentityServer.ApiResources";
    public const string ApiScopes = "IdentityServer.ApiScopes";
    public const string Clients = "IdentityServer.Clients";
    public const string IdentityResources = "IdentityServer.IdentityResources";
}
