// Stand-in for the IdentityServer application layer and its database: registers the in-memory
// app services, one store each for the application's lifetime.
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.IdentityResource;

namespace Volo.Abp.IdentityServer.InMemory;

public static class InMemoryIdentityServerServiceCollectionExtensions
{
    public static IServiceCollection AddInMemoryIdentityServer(this IServiceCollection services)
    {
        services.AddSingleton<IIdentityServerClaimTypeAppService, InMemoryClaimTypeAppService>();
        services.AddSingleton<IApiScopeAppService, InMemoryApiScopeAppService>();
        services.AddSingleton<IApiResourceAppService, InMemoryApiResourceAppService>();
        services.AddSingleton<IIdentityResourceAppService, InMemoryIdentityResourceAppService>();
        services.AddSingleton<IClientAppService, InMemoryClientAppService>();
        return services;
    }
}
