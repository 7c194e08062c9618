/*
 * Builds parts of the API scope management page directly with RenderTreeBuilder rather than
 * markup. It covers three checkboxes bound to flags on NewEntity, setters that store component
 * references and claim lists, and the edit modal. The edit modal is a chain of RenderFragment
 * delegates: RenderEditModal, then RenderEditForm, then RenderEditModalSections (header, body,
 * footer), then RenderEditTabs with tab headers and a Validations wrapper around the tab content.
 * Each fragment method runs only when its parent component renders its content. Its sequence
 * numbers must stay fixed between renders so Blazor's diff can match frames.
 */
using System;
using System.Linq.Expressions;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using Volo.Abp.BlazoriseUI;
using Volo.Abp.IdentityServer.ApiScope;
using Volo.Abp.IdentityServer.ApiScope.Dtos;
using Volo.Abp.IdentityServer.Blazor.Components;

namespace Volo.Abp.IdentityServer.Blazor.Pages.IdentityServer;

public partial class ApiScopesManagement : AbpCrudPageBase<IApiScopeAppService, ApiScopeWithDetailsDto, Guid, GetApiScopeListInput, CreateApiScopeDto, UpdateApiScopeDto>
{
    private void RenderNewEntityEnabledCheckbox(RenderTreeBuilder builder)
    {
        // Two-way binding written out by hand. Checked supplies the current value, CheckedChanged
        // writes the new value back through SetNewEntityEnabled, and CheckedExpression tells
        // validation which field this input belongs to. Without CheckedChanged, clicking the box
        // would never reach NewEntity.
        builder.OpenComponent<Check<bool>>(152);
        builder.AddComponentParameter(153, "Checked", NewEntity.Enabled);
        builder.AddComponentParameter(154, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityEnabled));
        builder.AddComponentParameter(155, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Enabled));
        // The localized label is passed as the checkbox's child content, so it renders inside the
        // Check component.
        builder.AddAttribute(156, "ChildContent", (RenderFragment)RenderEnabledLabel);
        builder.CloseComponent();
    }

    /// <summary>
    /// Called by the checkbox's EventCallback. The page is passed as the callback's receiver, so
    /// the event is dispatched through it.
    /// </summary>
    private void SetNewEntityEnabled(bool value)
    {
        NewEntity.Enabled = value;
    }

    private void RenderEnabledLabel(RenderTreeBuilder builder)
    {
        // Casting the LocalizedString to string gives its Value, which is the same text that
        // RenderEditTitle reads through .Value.
        builder.AddContent(157, (string)L["Enabled"]);
    }

    private void RenderNewEntityShowInDiscoveryCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(161);
        // Same binding pattern as the Enabled checkbox, here for
        // NewEntity.ShowInDiscoveryDocument.
        builder.AddComponentParameter(162, "Checked", NewEntity.ShowInDiscoveryDocument);
        builder.AddComponentParameter(163, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetShowInDiscoveryDocument));
        builder.AddComponentParameter(164, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.ShowInDiscoveryDocument));
        builder.AddAttribute(165, "ChildContent", (RenderFragment)RenderShowInDiscoveryLabel);
        builder.CloseComponent();
    }

    private void SetShowInDiscoveryDocument(bool value)
    {
        NewEntity.ShowInDiscoveryDocument = value;
    }

    private void RenderShowInDiscoveryLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(166, (string)L["ShowInDiscoveryDocument"]);
    }

    private void RenderNewEntityEmphasizeCheckbox(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Check<bool>>(170);
        // Same binding pattern again, for NewEntity.Emphasize.
        builder.AddComponentParameter(171, "Checked", NewEntity.Emphasize);
        builder.AddComponentParameter(172, "CheckedChanged", EventCallback.Factory.Create<bool>(this, SetNewEntityEmphasize));
        builder.AddComponentParameter(173, "CheckedExpression", (Expression<Func<bool>>)(() => NewEntity.Emphasize));
        builder.AddAttribute(174, "ChildContent", (RenderFragment)RenderEmphasizeLabel);
        builder.CloseComponent();
    }

    private void SetNewEntityEmphasize(bool value)
    {
        NewEntity.Emphasize = value;
    }

    private void RenderEmphasizeLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(175, (string)L["Emphasize"]);
    }

    private void SetOwnedApiScopesClaimTypes(List<AssignTabPanelItem> value)
    {
        // Replaces the list reference as a whole; it does not merge into the existing list.
        OwnedApiScopesClaimTypes = value;
    }

    private void SetAllApiScopesClaimTypes(List<AssignTabPanelItem> value)
    {
        AllApiScopesClaimTypes = value;
    }

    private void SetCreateValidationsRef(object value)
    {
        // Receives the captured component reference as object. The cast throws
        // InvalidCastException if the captured component is not a Validations.
        CreateValidationsRef = (Validations)value;
    }

    private void RenderCancelButtonLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(193, (string)L["Cancel"]);
    }

    private void SetCreateModal(object value)
    {
        // Same capture pattern for the create dialog's Modal.
        CreateModal = (Modal)value;
    }

    private void RenderEditModal(RenderTreeBuilder builder)
    {
        // When this is false, nothing is rendered inside the modal, so the edit form, tabs and
        // validations are not built until the modal is opened.
        if (IsEditModalOpened)
        {
            builder.OpenComponent<ModalContent>(202);
            builder.AddComponentParameter(203, "Centered", true);
            builder.AddComponentParameter(204, "Size", ModalSize.Large);
            builder.AddAttribute(205, "ChildContent", (RenderFragment)RenderEditForm);
            builder.CloseComponent();
        }
    }

    private void RenderEditForm(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Form>(206);
        builder.AddComponentParameter(207, "Class", "form-with-card");
        builder.AddComponentParameter(208, "id", "EditForm");
        builder.AddAttribute(209, "ChildContent", (RenderFragment)RenderEditModalSections);
        builder.CloseComponent();
    }

    private void RenderEditModalSections(RenderTreeBuilder builder)
    {
        builder.OpenComponent<ModalHeader>(210);
        builder.AddAttribute(211, "ChildContent", (RenderFragment)BuildEditModalHeaderContent);
        builder.CloseComponent();
        // The sequence numbers jump here (218, 411) with no harm. Each number only needs to stay
        // unchanged at its call site from one render to the next.
        builder.AddMarkupContent(218, "\r\n                    ");
        builder.OpenComponent<ModalBody>(219);
        builder.AddAttribute(220, "ChildContent", (RenderFragment)RenderEditTabs);
        builder.CloseComponent();
        builder.AddMarkupContent(411, "\r\n                    ");
        builder.OpenComponent<ModalFooter>(412);
        builder.AddAttribute(413, "ChildContent", (RenderFragment)BuildEditModalFooterContent);
        builder.CloseComponent();
    }

    private void RenderEditTitle(RenderTreeBuilder builder)
    {
        builder.AddContent(214, L["Edit"].Value);
    }

    private void RenderEditTabs(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Tabs>(221);
        // SelectedTab and OnSelectedTabChanged form a two-way binding, so the page's SelectedTab
        // follows the tab the user picks.
        builder.AddComponentParameter(222, "SelectedTab", SelectedTab);
        builder.AddComponentParameter(223, "SelectedTabChanged", EventCallback.Factory.Create<string>(this, OnSelectedTabChanged));
        // Only the selected tab's panel is rendered, anew each time it is selected.
        builder.AddComponentParameter(224, "Mode", TabsMode.LazyReload);
        builder.AddAttribute(225, "Items", (RenderFragment)RenderTabItems);
        builder.AddAttribute(240, "Content", (RenderFragment)RenderTabContent);
        builder.CloseComponent();
    }

    private void RenderTabItems(RenderTreeBuilder builder)
    {
        // Each Tab's Name is the string Tabs reports as the selected tab, for example "claims"
        // when the second tab is chosen.
        builder.OpenComponent<Tab>(226);
        builder.AddComponentParameter(227, "Name", "info");
        builder.AddAttribute(228, "ChildContent", (RenderFragment)RenderInfoTabLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(230, "\r\n                                ");
        builder.OpenComponent<Tab>(231);
        builder.AddComponentParameter(232, "Name", "claims");
        builder.AddAttribute(233, "ChildContent", (RenderFragment)RenderClaimsTabLabel);
        builder.CloseComponent();
        builder.AddMarkupContent(235, "\r\n                                ");
        builder.OpenComponent<Tab>(236);
        builder.AddComponentParameter(237, "Name", "properties");
        builder.AddAttribute(238, "ChildContent", (RenderFragment)RenderPropertiesTabLabel);
        builder.CloseComponent();
    }

    private void RenderInfoTabLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(229, L["Info"].Value);
    }

    private void RenderClaimsTabLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(234, L["Claims"].Value);
    }

    private void RenderPropertiesTabLabel(RenderTreeBuilder builder)
    {
        builder.AddContent(239, L["Properties"].Value);
    }

    private void RenderTabContent(RenderTreeBuilder builder)
    {
        // The validation scope is bound to EditingEntity. ValidateOnLoad is false, so no errors
        // appear when the modal first opens. Under LazyReload this content is rebuilt on every tab
        // switch, and the reference capture at 410 then stores the current Validations through
        // SetEditValidationsRef.
        builder.OpenComponent<Validations>(241);
        builder.AddComponentParameter(242, "Model", EditingEntity);
        builder.AddComponentParameter(243, "ValidateOnLoad", false);
        builder.AddAttribute(244, "ChildContent", (RenderFragment)BuildTabs);
        builder.AddComponentReferenceCapture(410, SetEditValidationsRef);
        builder.CloseComponent();
    }
}
