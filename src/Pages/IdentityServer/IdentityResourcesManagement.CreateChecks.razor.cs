/*
 * Renders check boxes for the new identity resource's flags and holds callbacks that store values
 * and component references into page members. Each Build method opens a Blazorise Check<bool>,
 * passes the current NewEntity flag as Checked, wires CheckedChanged to a setter that writes the
 * flag back, and adds a label fragment, so clicks flow into NewEntity. The remaining setters
 * assign the claim type lists and the create modal and validations references.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Blazorise;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.Blazor.Components;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class IdentityResourcesManagement : AbpCrudPageBase<IIdentityResourceAppService, IdentityResourceWithDetailsDto, Guid, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>
{
    /// <summary>
    /// Checked holds NewEntity.Enabled as read at render time, and CheckedChanged is what writes a
    /// click back to NewEntity. The other three Build methods follow the same pattern with their
    /// own flags.
    /// </summary>
    private void BuildEnabledCheckbox(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the renderer can match frames across renders.
        // Each must stay distinct from those in the other builders, such as 152 for Required.
        builder.OpenComponent<Check<bool>>(143);
        builder.AddComponentParameter(144, "Checked", NewEntity.Enabled);
        builder.AddComponentParameter(145, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityEnabled));
        // The expression names the bound property so validation can link its messages to this
        // field.
        builder.AddComponentParameter(146, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Enabled));
        // Because the label is passed as a RenderFragment, its text from L is produced when the
        // Check renders its child content.
        builder.AddAttribute(147, "ChildContent", (RenderFragment)RenderNewEntityEnabledLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Called through the EventCallback created with this as receiver, so the page re-renders after
    /// the flag changes.
    /// </summary>
    private void SetNewEntityEnabled(bool value)
    {
        NewEntity.Enabled = value;
    }

    private void RenderNewEntityEnabledLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(148, (string)L["Enabled"]);
    }

    private void BuildRequiredCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(152);
        builder.AddComponentParameter(153, "Checked", NewEntity.Required);
        builder.AddComponentParameter(154, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityRequired));
        builder.AddComponentParameter(155, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Required));
        builder.AddAttribute(156, "ChildContent", (RenderFragment)RenderNewEntityRequiredLabel);
        builder.CloseComponent();
    }

    private void SetNewEntityRequired(bool value)
    {
        NewEntity.Required = value;
    }

    private void RenderNewEntityRequiredLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(157, (string)L["Required"]);
    }

    private void BuildEmphasizeCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(161);
        builder.AddComponentParameter(162, "Checked", NewEntity.Emphasize);
        builder.AddComponentParameter(163, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityEmphasize));
        builder.AddComponentParameter(164, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Emphasize));
        builder.AddAttribute(165, "ChildContent", (RenderFragment)RenderEmphasizeLabel);
        builder.CloseComponent();
    }

    private void SetNewEntityEmphasize(bool value)
    {
        NewEntity.Emphasize = value;
    }

    private void RenderEmphasizeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(166, (string)L["Emphasize"]);
    }

    private void BuildShowInDiscoveryDocumentCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(170);
        builder.AddComponentParameter(171, "Checked", NewEntity.ShowInDiscoveryDocument);
        builder.AddComponentParameter(172, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityShowInDiscoveryDocument));
        builder.AddComponentParameter(173, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.ShowInDiscoveryDocument));
        builder.AddAttribute(174, "ChildContent", (RenderFragment)RenderShowInDiscoveryDocumentLabel);
        builder.CloseComponent();
    }

    private void SetNewEntityShowInDiscoveryDocument(bool value)
    {
        NewEntity.ShowInDiscoveryDocument = value;
    }

    private void RenderShowInDiscoveryDocumentLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(175, (string)L["ShowInDiscoveryDocument"]);
    }

    /// <summary>
    /// Stores the passed list reference without copying it, so later changes to that list show
    /// through OwnedIdentityClaimTypes.
    /// </summary>
    private void SetOwnedIdentityClaimTypes(List<AssignTabPanelItem> value)
    {
        OwnedIdentityClaimTypes = value;
    }

    private void SetAllIdentityClaimTypes(List<AssignTabPanelItem> value)
    {
        AllIdentityClaimTypes = value;
    }

    /// <summary>
    /// The reference arrives as object. A non-null value that is not a Validations throws
    /// InvalidCastException, and null is stored as null.
    /// </summary>
    private void SetCreateValidationsRef(object value)
    {
        CreateValidationsRef = (Validations)value;
    }

    private void RenderCancelLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(198, (string)L["Cancel"]);
    }

    /// <summary>
    /// The same cast rule as in SetCreateValidationsRef applies, here for the Modal reference.
    /// </summary>
    private void SetCreateModal(object value)
    {
        CreateModal = (Modal)value;
    }
}
