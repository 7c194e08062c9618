/*
 * Copies an ApiResourceSecretDto into a new or existing instance through Mapperly-generated code,
 * with deep cloning so nested reference values are copied rather than shared.
 */
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.Mapperly;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(UseDeepCloning = true)]
public partial class ApiResourceSecretDtoToApiResourceSecretDtoMapper : MapperBase<ApiResourceSecretDto, ApiResourceSecretDto>
{
    public override partial ApiResourceSecretDto Map(ApiResourceSecretDto source);

    public override partial void Map(ApiResourceSecretDto source, ApiResourceSecretDto destination);
}
