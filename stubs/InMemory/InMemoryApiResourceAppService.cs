// Stand-in for the IdentityServer application layer and its database: the API resources.
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;

namespace Volo.Abp.IdentityServer.InMemory;

[Mapper(UseDeepCloning = true)]
public partial class InMemoryApiResourceAppService
    : InMemoryCrudAppService<ApiResourceWithDetailsDto, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>, IApiResourceAppService
{
    protected override partial ApiResourceWithDetailsDto Copy(ApiResourceWithDetailsDto record);

    protected override ApiResourceWithDetailsDto FromCreate(CreateApiResourceDto input)
    {
        var record = MapCreate(input);
        record.Enabled = true;
        return record;
    }

    private partial ApiResourceWithDetailsDto MapCreate(CreateApiResourceDto input);

    protected override partial void ApplyUpdate(UpdateApiResourceDto input, ApiResourceWithDetailsDto record);
}
