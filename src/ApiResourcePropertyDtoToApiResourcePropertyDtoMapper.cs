/*
 * Copies an ApiResourcePropertyDto into a new or existing instance through Mapperly-generated
 * code, with deep cloning so nested reference values are copied rather than shared.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.Mapperly;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(UseDeepCloning = true)]
public partial class ApiResourcePropertyDtoToApiResourcePropertyDtoMapper : MapperBase<ApiResourcePropertyDto, ApiResourcePropertyDto>
{
    public override partial ApiResourcePropertyDto Map(ApiResourcePropertyDto source);

    public override partial void Map(ApiResourcePropertyDto source, ApiResourcePropertyDto destination);
}
