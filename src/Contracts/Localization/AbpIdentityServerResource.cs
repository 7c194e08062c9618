namespace Volo.Abp.IdentityServer.Localization;

/// <summary>The localization resource of the IdentityServer module's texts.</summary>
public class AbpIdentityServerResource
{
}
