// Stand-in for the framework's base CRUD page: permissions, breadcrumbs, entity actions and table
// columns, the paged and sorted list, and the create, edit and delete flows over the page's
// app service. Only the members that the pages use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Blazorise;
using Blazorise.DataGrid;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Notifications;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions;
using Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns;
using Volo.Abp.BlazoriseUI.Components;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.BlazoriseUI;

public abstract class AbpCrudPageBase<TAppService, TGetOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput> : ComponentBase
    where TAppService : ICrudAppService<TGetOutputDto, TKey, TGetListInput, TCreateInput, TUpdateInput>
    where TGetOutputDto : ExtensibleEntityDto<TKey>
    where TGetListInput : PagedAndSortedResultRequestDto, new()
    where TCreateInput : class, new()
    where TUpdateInput : class, new()
{
    private IStringLocalizer _localizer;

    [Inject]
    protected TAppService AppService { get; set; }

    [Inject]
    protected IServiceProvider ServiceProvider { get; set; }

    [Inject]
    protected IAuthorizationService AuthorizationService { get; set; }

    [Inject]
    protected IUiMessageService Message { get; set; }

    [Inject]
    protected IUiNotificationService Notify { get; set; }

    protected Type LocalizationResource { get; set; }

    protected Type ObjectMapperContext { get; set; }

    /// <summary>
    /// With no LocalizationResource set, the factory gets null, so every key comes back as itself;
    /// ABP falls back to the default resource instead.
    /// </summary>
    protected IStringLocalizer L => _localizer ??= ServiceProvider.GetRequiredService<IStringLocalizerFactory>().Create(LocalizationResource);

    /// <summary>
    /// ObjectMapperContext must be set here, since MakeGenericType throws on null; ABP uses the
    /// default IObjectMapper when the context is null.
    /// </summary>
    protected IObjectMapper ObjectMapper => (IObjectMapper)ServiceProvider.GetRequiredService(typeof(IObjectMapper<>).MakeGenericType(ObjectMapperContext));

    protected string CreatePolicyName { get; set; }

    protected string UpdatePolicyName { get; set; }

    protected string DeletePolicyName { get; set; }

    public bool HasCreatePermission { get; set; }

    public bool HasUpdatePermission { get; set; }

    public bool HasDeletePermission { get; set; }

    protected TGetListInput GetListInput { get; set; } = new();

    protected IReadOnlyList<TGetOutputDto> Entities { get; set; } = Array.Empty<TGetOutputDto>();

    protected int TotalCount { get; set; }

    protected int PageSize { get; set; } = 10;

    protected int CurrentPage { get; set; } = 1;

    protected string CurrentSorting { get; set; }

    protected TCreateInput NewEntity { get; set; } = new();

    protected TKey EditingEntityId { get; set; }

    protected TUpdateInput EditingEntity { get; set; } = new();

    protected Modal CreateModal { get; set; }

    protected Modal EditModal { get; set; }

    protected Validations CreateValidationsRef { get; set; }

    protected Validations EditValidationsRef { get; set; }

    protected List<BreadcrumbItem> BreadcrumbItems { get; } = new();

    protected EntityActionDictionary EntityActions { get; } = new();

    protected TableColumnDictionary TableColumns { get; } = new();

    protected DataGridEntityActionsColumn<TGetOutputDto> EntityActionsColumn { get; set; }

    protected override async Task OnInitializedAsync()
    {
        await SetPermissionsAsync();
        await SetBreadcrumbItemsAsync();
        await SetEntityActionsAsync();
        await SetTableColumnsAsync();
        await GetEntitiesAsync();
    }

    protected virtual async Task SetPermissionsAsync()
    {
        HasCreatePermission = await IsGrantedAsync(CreatePolicyName);
        HasUpdatePermission = await IsGrantedAsync(UpdatePolicyName);
        HasDeletePermission = await IsGrantedAsync(DeletePolicyName);
    }

    protected virtual ValueTask SetBreadcrumbItemsAsync() => ValueTask.CompletedTask;

    protected virtual ValueTask SetEntityActionsAsync() => ValueTask.CompletedTask;

    protected virtual ValueTask SetTableColumnsAsync() => ValueTask.CompletedTask;

    protected virtual async Task GetEntitiesAsync()
    {
        GetListInput.SkipCount = (CurrentPage - 1) * PageSize;
        GetListInput.MaxResultCount = PageSize;
        GetListInput.Sorting = CurrentSorting;
        var result = await AppService.GetListAsync(GetListInput);
        Entities = result.Items;
        TotalCount = (int)result.TotalCount;
    }

    /// <summary>Loads the first page of what the list input's filter matches.</summary>
    protected virtual Task SearchEntitiesAsync()
    {
        CurrentPage = 1;
        return GetEntitiesAsync();
    }

    protected virtual async Task OnDataGridReadAsync(DataGridReadDataEventArgs<TGetOutputDto> e)
    {
        CurrentSorting = string.Join(", ", e.Columns
            .Where(c => c.SortDirection != SortDirection.Default)
            .Select(c => c.Field + (c.SortDirection == SortDirection.Descending ? " DESC" : "")));
        CurrentPage = e.Page;
        await GetEntitiesAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected virtual async Task OpenCreateModalAsync()
    {
        await CheckCreatePolicyAsync();
        NewEntity = new TCreateInput();
        CreateValidationsRef?.ClearAll();
        await CreateModal.Show();
    }

    protected virtual Task CloseCreateModalAsync() => CreateModal.Hide();

    /// <summary>
    /// Unlike ABP, which catches the errors of its create, update and delete flows and shows them
    /// through HandleErrorAsync, an exception here goes on to the caller.
    /// </summary>
    protected virtual async Task CreateEntityAsync()
    {
        if (CreateValidationsRef != null && !await CreateValidationsRef.ValidateAll())
        {
            return;
        }

        await CheckCreatePolicyAsync();
        await OnCreatingEntityAsync();
        await AppService.CreateAsync(NewEntity);
        await OnCreatedEntityAsync();
    }

    protected virtual Task OnCreatingEntityAsync() => Task.CompletedTask;

    protected virtual async Task OnCreatedEntityAsync()
    {
        NewEntity = new TCreateInput();
        await GetEntitiesAsync();
        await CloseCreateModalAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected virtual async Task OpenEditModalAsync(TGetOutputDto entity)
    {
        await CheckUpdatePolicyAsync();
        var entityDto = await AppService.GetAsync(entity.Id);
        EditingEntityId = entity.Id;
        EditingEntity = MapToEditingEntity(entityDto);
        EditValidationsRef?.ClearAll();
        await EditModal.Show();
    }

    protected virtual TUpdateInput MapToEditingEntity(TGetOutputDto entityDto) => ObjectMapper.Map<TGetOutputDto, TUpdateInput>(entityDto);

    protected virtual Task CloseEditModalAsync() => EditModal.Hide();

    protected virtual async Task UpdateEntityAsync()
    {
        if (EditValidationsRef != null && !await EditValidationsRef.ValidateAll())
        {
            return;
        }

        await CheckUpdatePolicyAsync();
        await OnUpdatingEntityAsync();
        await AppService.UpdateAsync(EditingEntityId, EditingEntity);
        await OnUpdatedEntityAsync();
    }

    protected virtual Task OnUpdatingEntityAsync() => Task.CompletedTask;

    protected virtual async Task OnUpdatedEntityAsync()
    {
        await GetEntitiesAsync();
        await CloseEditModalAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected virtual async Task DeleteEntityAsync(TGetOutputDto entity)
    {
        await CheckDeletePolicyAsync();
        await AppService.DeleteAsync(entity.Id);
        await GetEntitiesAsync();
        await InvokeAsync(StateHasChanged);
    }

    protected virtual string GetDeleteConfirmationMessage(TGetOutputDto entity) => L["ItemWillBeDeletedMessage"];

    protected virtual Task CheckCreatePolicyAsync() => CheckPolicyAsync(CreatePolicyName);

    protected virtual Task CheckUpdatePolicyAsync() => CheckPolicyAsync(UpdatePolicyName);

    protected virtual Task CheckDeletePolicyAsync() => CheckPolicyAsync(DeletePolicyName);

    private async Task<bool> IsGrantedAsync(string policyName)
    {
        return policyName == null || await AuthorizationService.IsGrantedAsync(policyName);
    }

    /// <summary>
    /// A denied policy throws UnauthorizedAccessException here, and only null counts as no policy;
    /// ABP throws AbpAuthorizationException and also skips an empty policy name.
    /// </summary>
    private async Task CheckPolicyAsync(string policyName)
    {
        if (!await IsGrantedAsync(policyName))
        {
            throw new UnauthorizedAccessException($"The permission {policyName} is not granted.");
        }
    }
}
