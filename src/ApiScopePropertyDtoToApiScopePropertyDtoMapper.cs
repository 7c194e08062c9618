/*
 * Copies an ApiScopePropertyDto into a new or existing instance through Mapperly-generated code,
 * with deep cloning so nested reference values are copied rather than shared.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.Mapperly;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(UseDeepCloning = true)]
public partial class ApiScopePropertyDtoToApiScopePropertyDtoMapper : MapperBase<ApiScopePropertyDto, ApiScopePropertyDto>
{
    public override partial ApiScopePropertyDto Map(ApiScopePropertyDto source);

    public override partial void Map(ApiScopePropertyDto source, ApiScopePropertyDto destination);
}
