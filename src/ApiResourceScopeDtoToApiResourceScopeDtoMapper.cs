/*
 * Copies an ApiResourceScopeDto into a new or existing instance through Mapperly-generated code,
 * with deep cloning so nested reference values are copied rather than shared.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.Mapperly;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(UseDeepCloning = true)]
public partial class ApiResourceScopeDtoToApiResourceScopeDtoMapper : MapperBase<ApiResourceScopeDto, ApiResourceScopeDto>
{
    public override partial ApiResourceScopeDto Map(ApiResourceScopeDto source);

    public override partial void Map(ApiResourceScopeDto source, ApiResourceScopeDto destination);
}
