using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using System;
using Blazorise;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
}
