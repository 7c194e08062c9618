/*
 * Keeps the claims and properties of the API scope being edited in step with the edit dialog, and
 * builds the properties table and its header directly into a render tree. Claims live in two name
 * lists: AssignedClaims, the working set, and AvailableClaims, its complement within
 * ClaimTypesList. Opening the claims tab merges EditingEntity.UserClaims into AssignedClaims and
 * rebuilds AvailableClaims. Removing a claim moves its name back to the available list, and saving
 * rewrites UserClaims from AssignedClaims. ClaimTypesList must be filled before the claims tab
 * opens or a claim is removed, because both steps read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.ObjectExtending;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.ClaimType.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiScopesManagement : AbpCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    /// <summary>
    /// Every known claim type; AvailableClaims is derived from it, so it must hold every type a
    /// scope can carry.
    /// </summary>
    protected List<IdentityClaimTypeDto> ClaimTypesList { get; set; }

    protected List<TableHeader> ApiScopeClaimTableHeader { get; set; } = [];

    protected List<TableHeader> ApiScopePropertyTableHeader { get; set; } = [];
    
    /// <summary>
    /// Each item here and in AssignedClaims uses the claim type name as both its name and its
    /// display text.
    /// </summary>
    protected List<AssignTabPanelItem> AvailableClaims = [];
    
    protected List<AssignTabPanelItem> AssignedClaims = [];

    protected override async Task DeleteEntityAsync(ApiScopeWithDetailsDto input)
    {
        await base.DeleteEntityAsync(input);
    }

    protected virtual void RemoveEditingApiScopeClaim(ApiScopeClaimDto apiScopeClaim)
    {
        // Removal is by reference, so the argument must be the same instance held in
        // EditingEntity.UserClaims; an equal-looking copy leaves the list unchanged.
        EditingEntity.UserClaims.Remove(apiScopeClaim);
        
        // The item leaves AssignedClaims too, so a later SetEditingApiScopeClaims call, which
        // rebuilds Claims from AssignedClaims, does not restore it.
        AssignedClaims.RemoveAll(x => x.Name == apiScopeClaim.Type);
        // The name comes from the matching claim type, so it equals apiScopeClaim.Type; First
        // throws InvalidOperationException when no claim type has that name.
        AvailableClaims.Add(new AssignTabPanelItem(
                ClaimTypesList.First(x => x.Name == apiScopeClaim.Type).Name,
                ClaimTypesList.First(x => x.Name == apiScopeClaim.Type).Name
            )
        );
    }

    protected virtual async Task SaveApiScopeClaimsAsync()
    {
        // Nothing is awaited, so the work runs synchronously and the returned task is already
        // complete.
        SetEditingApiScopeClaims();
    }

    protected virtual void SetEditingApiScopeClaims()
    {
        // Replaces the whole list with new instances that carry only Type, so instances taken from
        // the previous list no longer match by reference.
        EditingEntity.UserClaims = AssignedClaims.Select(x => new ApiScopeClaimDto
            {
                Type = x.Name
            }
        ).ToList();
    }

    protected virtual Task SelectedEditTabChanged(string name)
    {
        // Only the tab named "claims" triggers the sync; switching to any other tab leaves both
        // lists untouched.
        if (name != "claims")
        {
            return Task.CompletedTask;
        }
        
        // Adds only entity claims missing from AssignedClaims, so opening the tab again neither
        // duplicates entries nor drops claims assigned in the tab but not yet saved.
        foreach (var claimType in EditingEntity.UserClaims)
        {
            var claim = AssignedClaims.FirstOrDefault(x => x.Name == claimType.Type);

            if (claim is not null)
            {
                continue;
            }
            
            AssignedClaims.Add(new AssignTabPanelItem(claimType.Type, claimType.Type));
        }

        // For example, with claim types email, name and role and only role assigned, the available
        // list becomes email and name; it is rebuilt from scratch, not appended to.
        var availables = ClaimTypesList.Where(x => AssignedClaims.All(y => y.Name != x.Name)).ToList();

        AvailableClaims = availables.Select(x => new AssignTabPanelItem(x.Name, x.Name)).ToList();

        return Task.CompletedTask;
    }

    /// <summary>
    /// Produces one header row with three cells: the localized Key and Value headers, and an empty
    /// cell above the column of delete buttons.
    /// </summary>
    private void RenderHeaderRow(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableRow>(379);
        builder.AddAttribute(380, "ChildContent", new RenderFragment(RenderHeaderCells));
        builder.CloseComponent();
    }

    private void RenderHeaderCells(RenderTreeBuilder builder)
    {
        builder.OpenComponent<TableHeaderCell>(381);
        builder.AddAttribute(382, "ChildContent", new RenderFragment(RenderKeyHeader));
        builder.CloseComponent();
        builder.AddMarkupContent(384, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(385);
        builder.AddAttribute(386, "ChildContent", new RenderFragment(RenderValueHeader));
        builder.CloseComponent();
        builder.AddMarkupContent(388, "\r\n                                                        ");
        builder.OpenComponent<TableHeaderCell>(389);
        builder.CloseComponent();
    }

    private void RenderKeyHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(383, L["Key"]);
    }

    private void RenderValueHeader(RenderTreeBuilder builder)
    {
        builder.AddContent(387, L["Value"]);
    }

    private void RenderEditingProperties(RenderTreeBuilder builder)
    {
        // Emits one row per property, holding its key, its value and a delete button; every row
        // reuses the same sequence numbers, which lets the renderer diff rows by position.
        foreach (var apiScopeProperty in EditingEntity.Properties)
        {
            builder.OpenComponent<TableRow>(393);
            builder.AddAttribute(394, "ChildContent", new RenderFragment(rowBuilder =>
            {
                rowBuilder.OpenComponent<TableRowCell>(395);
                rowBuilder.AddAttribute(396, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    cellBuilder.AddContent(397, apiScopeProperty.Key);
                }));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(398, "\r\n                                                            ");
                rowBuilder.OpenComponent<TableRowCell>(399);
                rowBuilder.AddAttribute(400, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    cellBuilder.AddContent(401, apiScopeProperty.Value);
                }));
                rowBuilder.CloseComponent();
                rowBuilder.AddMarkupContent(402, "\r\n                                                            ");
                rowBuilder.OpenComponent<TableRowCell>(403);
                rowBuilder.AddAttribute(404, "ChildContent", new RenderFragment(cellBuilder =>
                {
                    cellBuilder.OpenElement(405, "span");
                    cellBuilder.AddAttribute(406, "class", "btn btn-danger btn-sm float-end");
                    cellBuilder.AddAttribute(407, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () =>
                    {
                        // Each lambda captures its own iteration's property, so a button removes
                        // only the property shown in its row.
                        RemoveEditingApiScopeProperty(apiScopeProperty);
                    }));
                    cellBuilder.OpenComponent<Icon>(408);
                    cellBuilder.AddComponentParameter(409, "Class", "fa fa-trash");
                    cellBuilder.CloseComponent();
                    cellBuilder.CloseElement();
                }));
                rowBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }
    }

    private void SetEditValidationsRef(object value)
    {
        // The cast throws InvalidCastException if the captured component is not a Validations;
        // SetEditModal below does the same for Modal.
        EditValidationsRef = (Validations)value;
    }

    private void RenderCancelButtonText(RenderTreeBuilder builder)
    {
        builder.AddContent(418, L["Cancel"]);
    }

    private void SetEditModal(object value)
    {
        EditModal = (Modal)value;
    }
}
