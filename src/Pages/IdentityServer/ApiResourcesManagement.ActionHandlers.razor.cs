/*
 * Turns untyped row-action callbacks for the API resources CRUD page into typed calls: each
 * handler converts its object argument to ApiResourceWithDetailsDto and passes it to the base
 * page's edit or delete routine.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.ObjectExtending;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiResourcesManagement : AbpCrudPageBase<IApiResourceAppService, ApiResourceWithDetailsDto, Guid, GetApiResourceListInput, CreateApiResourceDto, UpdateApiResourceDto>
{
    private async Task OpenEditPropertyModal(object data)
    {
        await OpenEditModalAsync(data.As<ApiResourceWithDetailsDto>()).ConfigureAwait(false);
    }

    /// <summary>
    /// The deletion itself is done by the inherited DeleteEntityAsync; this method only supplies
    /// the typed item.
    /// </summary>
    private async Task DeleteEntity(object data)
    {
        await DeleteEntityAsync(data.As<ApiResourceWithDetailsDto>()).ConfigureAwait(false);
    }
}
