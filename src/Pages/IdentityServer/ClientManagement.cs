/*
 * A Blazor CRUD page for IdentityServer clients, built on ABP's AbpCrudPageBase, that adds
 * handling for resources, scopes, secrets and claims to the base create, edit and delete flow.
 * Identity and API resources are loaded when the page initializes and again each time a modal
 * opens. They are then split into assigned and available lists, which the create and edit forms
 * work on. On create, the chosen identity resource names, API scopes and collected secrets are
 * copied into NewEntity just before the base create runs. On edit, the client is reloaded by id
 * and mapped to UpdateClientDto, then to UpdateClientModelView, which holds the secrets and claims
 * being edited.
 */
using System;
using Volo.Abp.Application.Dtos;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.AspNetCore.Components.Messages;
using Microsoft.Extensions.Localization;
using Volo.Abp.IdentityServer.Client.Dtos;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.ApiResource;
using Volo.Abp.IdentityServer.ApiResource.Dtos;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.PermissionManagement.Blazor.Components;
using Volo.Abp.UI.Navigation.Localization;
using Microsoft.AspNetCore.Components;
using Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

[Authorize(IdentityServerPermissions.Client.Default)]
public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    protected const string PermissionProviderName = "C";




    [Inject]
    protected IIdentityResourceAppService IdentityResourceAppService { get; set; } = default!;
    [Inject]
    protected IApiResourceAppService ApiResourceAppService { get; set; } = default!;
    [Inject]
    protected IIdentityServerClaimTypeAppService ClaimTypeAppService { get; set; } = default!;
    [Inject]
    protected IUiMessageService UiMessageService { get; set; } = default!;

    protected PermissionManagementModal PermissionManagementModal;
    protected string ManagePermissionsPolicyName;
    protected bool HasManagePermissionsPermission { get; set; }


    protected ClientSecretDto ClientSecret;
    protected List<ClientSecretDto> ClientSecrets;
    protected List<NameValue> SelectSecretTypeItems;

    protected List<ApiResourceWithDetailsDto> AllApiResources;
    /// <summary>
    /// Maps each API resource name to the scopes of that resource chosen for the client.
    /// CreateEntityAsync flattens all the values into the client's scope list.
    /// </summary>
    protected Dictionary<string, List<string>> AssignedApiResourceScopes;
    /// <summary>
    /// Available identity resources. On edit, the ones already assigned are removed from this list,
    /// so each resource shows in only one of the two panels.
    /// </summary>
    protected List<AssignTabPanelItem> AllIdentityResources;
    protected List<AssignTabPanelItem> AssignedIdentityResources;

    /// <summary>
    /// Each of these holds null, an empty string or "show", and is flipped by its matching Change
    /// method below.
    /// </summary>
    protected string CreateResourcesDropDownState;
    protected string EditApplicationUrlsDropDownState;
    protected string EditResourcesDropDownState;
    protected string EditAdvancedDropDownState;

    protected List<NameValue> SelectGrantTypeItems;
    protected PageToolbar Toolbar { get; } = new PageToolbar();

    protected List<TableColumn> ClientManagementTableColumns => TableColumns.Get<ClientManagement>();

    protected bool IsCreateModalOpened { get; set; }
    protected bool IsEditModalOpened { get; set; }

    /// <summary>
    /// Form model for the edit modal, rebuilt from the reloaded client each time OpenEditModalAsync
    /// runs.
    /// </summary>
    protected UpdateClientModelView EditingClientModelView;

    protected string CreateClientSelectedTab;
    protected string EditClientSelectedTab;

    public ClientManagement() : base()
    {
        CreateClientSelectedTab = "basic";
        EditClientSelectedTab = "details";

        ObjectMapperContext = typeof(AbpIdentityServerBlazorModule);
        LocalizationResource = typeof(AbpIdentityServerResource);
        CreatePolicyName = IdentityServerPermissions.Client.Create;
        UpdatePolicyName = IdentityServerPermissions.Client.Update;
        DeletePolicyName = IdentityServerPermissions.Client.Delete;
        ManagePermissionsPolicyName = IdentityServerPermissions.Client.ManagePermissions;

        // The first entry is also the default secret type, so a new secret starts as
        // "SharedSecret".
        SelectSecretTypeItems = [
            new("Shared Secret", "SharedSecret"),
            new("X509 Thumbprint", "X509Thumbprint"),
            ];
        ClientSecret = new ClientSecretDto
        {
            Type = SelectSecretTypeItems.First().Value
        };
        ClientSecrets = [];

        AllApiResources = [];
        AssignedApiResourceScopes = [];
        AllIdentityResources = [];
        AssignedIdentityResources = [];

        SelectGrantTypeItems = [
            new("implicit", "implicit"),
            new("authorization_code", "authorization_code"),
            new("hybrid", "hybrid"),
            new("client_credentials", "client_credentials"),
            new("password", "password"),
            new("custom", "custom")
        ];

        EditingClientModelView = new UpdateClientModelView();
    }

    protected override async Task OnInitializedAsync()
    {
        await base.OnInitializedAsync();
        // Runs after the base initialization, so the resource lists are filled before the first
        // modal can open.
        await GetAllResources();
    }

    protected override async Task SetPermissionsAsync()
    {
        await base.SetPermissionsAsync();
        // Checks the ManagePermissions policy directly after the base policies are resolved.
        HasManagePermissionsPermission = await AuthorizationService.IsGrantedAsync(IdentityServerPermissions.Client.ManagePermissions);
    }

    protected virtual async Task GetAllResources()
    {
        var identityResources = await IdentityResourceAppService.GetAllListAsync();
        // Each identity resource becomes a panel item carrying its name and display name. The name
        // is what ends up in the client's scopes.
        AllIdentityResources = identityResources.Select((x) =>
        {
            return new AssignTabPanelItem(x.Name, x.DisplayName);
        }).ToList();

        var apiResources = await ApiResourceAppService.GetAllListAsync();
        AllApiResources = apiResources;
    }

    protected override async Task OpenCreateModalAsync()
    {
        await GetAllResources();

        foreach (var resource in AllApiResources)
        {
            // Every API resource starts with an empty scope list, so any scopes chosen in an
            // earlier create are cleared and every resource has a key.
            AssignedApiResourceScopes[resource.Name] = [];
        }

        IsCreateModalOpened = true;

        // Resets the tab to "basic" so each new create starts on the first tab, whichever tab was
        // open last time.
        OnCreateClientSelectedTabChanged("basic");
        AssignedIdentityResources.Clear();

        // A fresh secret of the default type replaces whatever the previous create left in the
        // secret form.
        ClientSecret = new ClientSecretDto { Type = SelectSecretTypeItems.First().Value };
        ClientSecrets.Clear();

        await base.OpenCreateModalAsync();
    }

    protected override async Task OnCreatedEntityAsync()
    {
        await base.OnCreatedEntityAsync();
        IsCreateModalOpened = false;
    }

    protected override Task CloseCreateModalAsync()
    {
        IsCreateModalOpened = false;
        return base.CloseCreateModalAsync();
    }

    protected virtual void OnCreateClientSelectedTabChanged(string name)
    {
        CreateClientSelectedTab = name;
    }

    protected virtual void OnEditClientSelectedTabChanged(string name)
    {
        EditClientSelectedTab = name;
    }

    protected override Task CreateEntityAsync()
    {
        // Identity resource names come first, followed by every chosen API scope. For example,
        // assigned ["openid"] and scopes {api1: ["read"], api2: ["write"]} give ["openid", "read",
        // "write"].
        var scopes = AssignedIdentityResources.Select(x => x.Name).ToList();
        scopes.AddRange(AssignedApiResourceScopes.SelectMany(x => x.Value));

        NewEntity.Scopes = scopes.ToArray();
        NewEntity.Secrets = ClientSecrets.ToArray();

        return base.CreateEntityAsync();
    }

    protected virtual Task AddClientSecret()
    {
        // Both Value and Description must be filled; otherwise a warning is shown and nothing is
        // added.
        if (ClientSecret.Value.IsNullOrEmpty())
        {
            return UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
        }

        if (ClientSecret.Description.IsNullOrEmpty())
        {
            return UiMessageService.Warn(L["MissingRequiredField", L["Description"].Value]);
        }

        // ABP's AddIfNotContains calls IsSameClientSecret on each existing entry and only calls
        // ResetClientSecret to supply a new item when none matches.
        ClientSecrets.AddIfNotContains(IsSameClientSecret, ResetClientSecret);

        return Task.CompletedTask;
    }

    protected virtual void RemoveClientSecret(ClientSecretDto clientSecret)
    {
        ClientSecrets.Remove(clientSecret);
    }

    protected override async Task OpenEditModalAsync(ClientWithDetailsDto entity)
    {
        // Marked open before any awaits, so the modal state is set while the resources and the
        // client are still loading.
        IsEditModalOpened = true;

        OnEditClientSelectedTabChanged("details");

        // The null-conditional skips clearing when no edit validations reference has been set.
        EditValidationsRef?.ClearAll();
        await GetAllResources();
        await CheckUpdatePolicyAsync();

        // Fetches the client by id instead of using the row's entity, so the form shows what the
        // service returns now.
        var client = await AppService.GetAsync(entity.Id);

        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(client);
        EditingClientModelView = ObjectMapper.Map<UpdateClientDto, UpdateClientModelView>(EditingEntity);

        AssignedIdentityResources = AllIdentityResources.Where(IsScopeAssigned).ToList();
        foreach (var resource in AllApiResources)
        {
            // Keeps only those scopes of this resource that the client already has. For example,
            // resource scopes [a, b, c] and client scopes [b, c, x] give [b, c].
            AssignedApiResourceScopes[resource.Name] = resource.Scopes.Select(x => x.Scope).Intersect(EditingEntity.Scopes).ToList();
        }

        // Safe to repeat on every open, because GetAllResources above rebuilt AllIdentityResources
        // from the service.
        AllIdentityResources.RemoveAll(AssignedIdentityResources);

        // Renders the loaded values before the modal is shown.
        await InvokeAsync(StateHasChanged);

        await EditModal.Show();
    }

    protected override async Task OnUpdatedEntityAsync()
    {
        await base.OnUpdatedEntityAsync();
        IsEditModalOpened = false;
    }

    protected override Task CloseEditModalAsync()
    {
        IsEditModalOpened = false;
        return base.CloseEditModalAsync();
    }

    protected virtual void ChangeCreateResourcesDropDownState()
    {
        // Toggles between "show" and an empty string: null becomes "show", "show" becomes "", and
        // "" becomes "show" again.
        CreateResourcesDropDownState = CreateResourcesDropDownState.IsNullOrEmpty() ? "show" : "";
    }

    protected virtual void ChangeEditApplicationUrlsDropDownState()
    {
        EditApplicationUrlsDropDownState = EditApplicationUrlsDropDownState.IsNullOrEmpty() ? "show" : "";
    }

    protected virtual void ChangeEditResourcesDropDownState()
    {
        EditResourcesDropDownState = EditResourcesDropDownState.IsNullOrEmpty() ? "show" : "";
    }

    protected virtual void ChangeEditAdvancedDropDownState()
    {
        EditAdvancedDropDownState = EditAdvancedDropDownState.IsNullOrEmpty() ? "show" : "";
    }

    protected virtual Task AddEditingClientSecret()
    {
        // Same validation as AddClientSecret, but applied to the edit model's pending secret and
        // secret list.
        if (EditingClientModelView.ClientSecret.Value.IsNullOrEmpty())
        {
            return UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
        }

        if (EditingClientModelView.ClientSecret.Description.IsNullOrEmpty())
        {
            return UiMessageService.Warn(L["MissingRequiredField", L["Description"].Value]);
        }

        EditingClientModelView.ClientSecrets.AddIfNotContains(IsEditingClientSecret, ResetEditingClientSecret);

        return Task.CompletedTask;
    }

    protected virtual void RemoveEditingClientSecret(ClientSecretDto clientSecret)
    {
        EditingClientModelView.ClientSecrets.Remove(clientSecret);
    }

    protected virtual Task AddEditingClientClaim()
    {
        // A claim needs both a value and a type before AddIfNotContains may add it to the edit
        // model's claims.
        if (EditingClientModelView.Claim.Value.IsNullOrEmpty())
        {
            return UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);
        }

        if (EditingClientModelView.Claim.Type.IsNullOrEmpty())
        {
            return UiMessageService.Warn(L["MissingRequiredField", L["Type"].Value]);
        }

        EditingClientModelView.Claims.AddIfNotContains(IsEditingClaim, ResetEditingClaim);

        return Task.CompletedTask;
    }
}
