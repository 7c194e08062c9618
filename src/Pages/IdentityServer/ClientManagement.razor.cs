/*
 * Code-behind for a Blazor CRUD page that manages IdentityServer clients on top of
 * AbpCrudPageBase, which supplies the list, modals and the create/update calls. While the edit
 * modal is open, the Add/Remove methods change the collections of the shared
 * EditingClientModelView in memory. Add methods skip empty input, either silently or with a
 * localized warning, and AddIfNotContains keeps out duplicates. Nothing reaches the server until
 * OnUpdatingEntityAsync builds the scope list and maps the view model back onto EditingEntity. The
 * RenderTreeBuilder methods at the end build a horizontal addon field group by hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.BlazoriseUI;
using Microsoft.Extensions.Localization;
using Volo.Abp.IdentityServer.Localization;
using Volo.Abp.UI.Navigation.Localization.Resource;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.Client;
using Volo.Abp.IdentityServer.Client.Dtos;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ClientManagement : AbpCrudPageBase<IClientAppService, ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
    protected virtual void RemoveEditingClientClaim(ClientClaimDto clientClaim)
    {
        EditingClientModelView.Claims.Remove(clientClaim);
    }

    protected virtual void AddEditingRedirectUri()
    {
        if (!EditingClientModelView.CallbackUri.IsNullOrEmpty())
        {
            EditingClientModelView.RedirectUris.AddIfNotContains(EditingClientModelView.CallbackUri);
        }
    }

    protected virtual void RemoveEditingRedirectUri(string redirectUri)
    {
        EditingClientModelView.RedirectUris.Remove(redirectUri);
    }

    protected virtual void AddEditingGrantType()
    {
        if (EditingClientModelView.GrantType.IsNullOrEmpty())
        {
            return;
        }

        // The literal "custom" is a sentinel: the free-text CustomGrantType is stored instead of
        // the selected value. For example, GrantType "custom" with an empty CustomGrantType adds
        // nothing.
        if (EditingClientModelView.GrantType == "custom")
        {
            if (!EditingClientModelView.CustomGrantType.IsNullOrEmpty())
            {
                EditingClientModelView.AllowedGrantTypes.AddIfNotContains(EditingClientModelView.CustomGrantType!);
            }
        }
        else
        {
            EditingClientModelView.AllowedGrantTypes.AddIfNotContains(EditingClientModelView.GrantType!);
        }
    }

    protected virtual void RemoveEditingGrantType(string grantType)
    {
        EditingClientModelView.AllowedGrantTypes.Remove(grantType);
    }

    protected virtual async Task AddEditingRestriction()
    {
        if (EditingClientModelView.Restriction.IsNullOrEmpty())
        {
            // Unlike the redirect and sign-out adders, an empty restriction shows a localized
            // "missing required field" warning and adds nothing.
            await UiMessageService.Warn(L["MissingRequiredField", L["Restrictions"].Value]);

            return;
        }

        EditingClientModelView.IdentityProviderRestrictions.AddIfNotContains(EditingClientModelView.Restriction!);
    }

    protected virtual void RemoveEditingRestriction(string restriction)
    {
        EditingClientModelView.IdentityProviderRestrictions.Remove(restriction);
    }

    protected virtual void AddEditingSignOutUrl()
    {
        if (!EditingClientModelView.PostLogoutRedirectUri.IsNullOrEmpty())
        {
            EditingClientModelView.PostLogoutRedirectUris.AddIfNotContains(EditingClientModelView.PostLogoutRedirectUri!);
        }
    }

    protected virtual void RemoveEditingSignOutUrl(string signOutUrl)
    {
        EditingClientModelView.PostLogoutRedirectUris.Remove(signOutUrl);
    }

    protected virtual void AddEditingCorsOrigin()
    {
       if (!EditingClientModelView.CorsOrigin.IsNullOrEmpty())
        {
            // OnQueryingCors can set Cancel to veto the origin. The value that gets added is read
            // back from eventArgs.Value, not from CorsOrigin.
            var eventArgs = new CancelEventArgs<string> { CancelValue = EditingClientModelView.CorsOrigin };
            OnQueryingCors(eventArgs);
            if (!eventArgs.Cancel)
            {
                EditingClientModelView.AllowedCorsOrigins.AddIfNotContains(eventArgs.Value);
            }
        }
    }

    protected virtual void RemoveEditingCorsOrigin(string corsOrigin)
    {
        EditingClientModelView.AllowedCorsOrigins.Remove(corsOrigin);
    }

    protected virtual async Task AddEditingClientProperty()
    {
        // Key and value are checked separately, so the warning names whichever field is empty
        // first.
        if (EditingClientModelView.Property.Key.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Key"].Value]);

            return;
        }

        if (EditingClientModelView.Property.Value.IsNullOrEmpty())
        {
            await UiMessageService.Warn(L["MissingRequiredField", L["Value"].Value]);

            return;
        }

        // The factory only runs when no stored property has this exact Key/Value pair. It copies
        // the input and then resets it, so a duplicate entry leaves the input fields filled.
        EditingClientModelView.Properties.AddIfNotContains(_ =>
                _.Key == EditingClientModelView.Property.Key
                && _.Value == EditingClientModelView.Property.Value,
            () =>
            {
                var property = ObjectMapper.Map<ClientPropertyDto, ClientPropertyDto>(EditingClientModelView.Property);
                EditingClientModelView.Property = new ClientPropertyDto();
                return property;
            });
    }

    protected virtual void RemoveEditingClientProperty(ClientPropertyDto clientProperty)
    {
        EditingClientModelView.Properties.Remove(clientProperty);
    }

    protected override Task OnUpdatingEntityAsync()
    {
        // Scopes are rebuilt from the assigned identity resources followed by every assigned API
        // resource scope. For example, identity resources openid and profile plus {api1: [read,
        // write]} give [openid, profile, read, write].
        var scopes = AssignedIdentityResources
            .Select(x => x.Name!)
            .ToList();

        scopes.AddRange(AssignedApiResourceScopes.SelectMany(x => x.Value));

        EditingEntity.Scopes = scopes.ToArray();

        //Map back
        EditingEntity = ObjectMapper.Map<UpdateClientModelView, UpdateClientDto>(EditingClientModelView, EditingEntity);

        return Task.CompletedTask;
    }

    /// <summary>
    /// Backing fields for the injected properties below; Blazor fills them through the property
    /// setters.
    /// </summary>
    private IStringLocalizer<AbpUiNavigationResource> navigationLocalizer;

    private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> messageLocalizerHelper;

    [Inject]
    private IStringLocalizer<AbpUiNavigationResource> UiNavigationLocalizer
    {
        get => navigationLocalizer;
        set => navigationLocalizer = value;
    }

    [Inject]
    private AbpBlazorMessageLocalizerHelper<AbpIdentityServerResource> MessageLocalizer
    {
        get => messageLocalizerHelper;
        set => messageLocalizerHelper = value;
    }

    protected virtual Task OnSelectedApiResourceScopesChangedAsync(string name, IReadOnlyList<string> values)
    {
        // Replaces the whole scope list for one API resource name. A null selection is stored as
        // an empty list, so that resource adds no scopes on save.
        AssignedApiResourceScopes[name] = values?.ToList() ?? [];

        return Task.CompletedTask;
    }

    protected override string GetDeleteConfirmationMessage(ClientWithDetailsDto entity)
    {
        return string.Format(L["ClientsDeletionWarningMessage"]);
    }

    protected override ValueTask SetBreadcrumbItemsAsync()
    {
        // Breadcrumbs are added in display order before the base implementation runs; only the
        // first item uses the navigation localizer.
        BreadcrumbItems.Add(new BreadcrumbItem(UiNavigationLocalizer["Menu:Administration"]));
        BreadcrumbItems.Add(new BreadcrumbItem(L["Menu:IdentityServer"]));
        BreadcrumbItems.Add(new BreadcrumbItem(L["Clients"]));

        return base.SetBreadcrumbItemsAsync();
    }

    protected override ValueTask SetEntityActionsAsync()
    {
        // Each action's Visible delegate reads the permission flags when it is evaluated, so an
        // action is shown only if the user holds that permission.
        EntityActions.Get<ClientManagement>().AddRange([
            new EntityAction
            {
                Text = L["Edit"],
                Visible = (x) => HasUpdatePermission,
                Clicked = async (x) => await OpenEditModalAsync(x.As<ClientWithDetailsDto>())
            },
            new EntityAction
            {
                Text = L["Permissions"],
                Visible = (x) => HasManagePermissionsPermission,
                Clicked = async (x) =>
                {
                    // Re-renders the page on the component's dispatcher before the permission
                    // modal is opened.
                    await InvokeAsync(StateHasChanged);
                    await OpenPermissionsModalAsync(x.As<ClientWithDetailsDto>());
                }
            },
            new EntityAction
            {
                Text = L["Delete"],
                Visible = (x) => HasDeletePermission,
                Clicked = async (x) => await DeleteEntityAsync(x.As<ClientWithDetailsDto>()),
                ConfirmationMessage = (x) => GetDeleteConfirmationMessage(x.As<ClientWithDetailsDto>())
            },
        ]);
        return base.SetEntityActionsAsync();
    }

    /// <summary>
    /// The client's permissions are granted to the provider "C" under the client's id.
    /// </summary>
    protected virtual Task OpenPermissionsModalAsync(ClientWithDetailsDto entity)
    {
        // ClientId is passed as the provider key, not the entity's Guid Id.
        return PermissionManagementModal.OpenAsync(PermissionProviderName, entity.ClientId);
    }

    private bool IsSameClientSecret(ClientSecretDto x)
    {
        // Both Value and Type must match, so the same value with a different type counts as a
        // different secret.
        return x.Value == ClientSecret.Value && x.Type == ClientSecret.Type;
    }

    private ClientSecretDto ResetClientSecret()
    {
        // Returns a mapped copy of the entered secret, then clears the input. The new secret's
        // Type defaults to the first secret type option; First() throws if that list is empty.
        var secret = ObjectMapper.Map<ClientSecretDto, ClientSecretDto>(ClientSecret);
        ClientSecret = new ClientSecretDto { Type = SelectSecretTypeItems.First().Value };
        return secret;
    }

    private bool IsScopeAssigned(AssignTabPanelItem x)
    {
        // Checks whether a tab panel item's Name is already in the entity's current scope array.
        return EditingEntity.Scopes.Contains(x.Name);
    }

    private bool IsEditingClientSecret(ClientSecretDto x)
    {
        // Same Type-and-Value match as IsSameClientSecret, but against the secret typed in the
        // edit modal.
        return x.Type == EditingClientModelView.ClientSecret.Type && x.Value == EditingClientModelView.ClientSecret.Value;
    }

    private ClientSecretDto ResetEditingClientSecret()
    {
        // Copies the edit-modal secret before replacing it with a blank one that defaults to the
        // first secret type.
        var secret = ObjectMapper.Map<ClientSecretDto, ClientSecretDto>(EditingClientModelView.ClientSecret);
        EditingClientModelView.ClientSecret = new ClientSecretDto { Type = SelectSecretTypeItems.First().Value };
        return secret;
    }

    private bool IsEditingClaim(ClientClaimDto x)
    {
        // Claims match on both Type and Value.
        return x.Type == EditingClientModelView.Claim.Type && x.Value == EditingClientModelView.Claim.Value;
    }

    private ClientClaimDto ResetEditingClaim()
    {
        // Returns a mapped copy of the entered claim and clears the input to an empty
        // ClientClaimDto.
        var claim = ObjectMapper.Map<ClientClaimDto, ClientClaimDto>(EditingClientModelView.Claim);
        EditingClientModelView.Claim = new ClientClaimDto();
        return claim;
    }

    private void BuildCardBody(RenderTreeBuilder builder)
    {
        // Sequence numbers passed to the builder must stay constant for each call site, because
        // Blazor's diffing relies on them between renders.
        builder.OpenComponent<Blazorise.CardBody>(7);
        builder.AddAttribute(8, "ChildContent", new RenderFragment(BuildCardBodyContent));
        builder.CloseComponent();
    }

    private RenderFragment BuildHorizontalFieldsFragment(EditContext context)
    {
        // The EditContext argument is unused; every call returns the same fragment.
        return new RenderFragment(BuildFields);
    }

    private void BuildFields(RenderTreeBuilder builder)
    {
        // Produces Fields (Horizontal) → Addons → a start addon and an end addon.
        builder.OpenComponent<Blazorise.Fields>(13);
        builder.AddComponentParameter(14, "Horizontal", true);
        builder.AddAttribute(15, "ChildContent", new RenderFragment(BuildAddons));
        builder.CloseComponent();
    }

    private void BuildAddons(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Addons>(16);
        builder.AddAttribute(17, "ChildContent", new RenderFragment(BuildAddonPair));
        builder.CloseComponent();
    }

    private void BuildAddonPair(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Blazorise.Addon>(18);
        builder.AddComponentParameter(19, "AddonType", Blazorise.AddonType.Start);
        builder.AddAttribute(20, "ChildContent", new RenderFragment(RenderSearchField));
        builder.CloseComponent();
        // Whitespace markup between the two addons, matching the spacing of the surrounding
        // markup.
        builder.AddMarkupContent(27, "\r\n                    ");
        builder.OpenComponent<Blazorise.Addon>(28);
        builder.AddComponentParameter(29, "AddonType", Blazorise.AddonType.End);
        // The end addon's content comes from BuildEndAddonContent; the start addon holds the
        // search field from RenderSearchField.
        builder.AddAttribute(30, "ChildContent", new RenderFragment(BuildEndAddonContent));
        builder.CloseComponent();
    }
}
