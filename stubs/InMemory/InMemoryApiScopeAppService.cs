// Stand-in for the IdentityServer application layer and its database: the API scopes.
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;

namespace Volo.Abp.IdentityServer.InMemory;

[Mapper(UseDeepCloning = true)]
public partial class InMemoryApiScopeAppService
    : InMemoryCrudAppService<ApiScopeWithDetailsDto, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>, IApiScopeAppService
{
    protected override partial ApiScopeWithDetailsDto Copy(ApiScopeWithDetailsDto record);

    protected override partial ApiScopeWithDetailsDto FromCreate(CreateApiScopeDto input);

    protected override partial void ApplyUpdate(UpdateApiScopeDto input, ApiScopeWithDetailsDto record);
}
