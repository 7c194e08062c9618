// Stand-ins for the framework's Blazor UI services: message boxes and notices (asked through the
// browser's confirm and alert), the validation message localizer, the extensible entity actions
// and table columns, breadcrumbs, the page toolbar and the navigation texts.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Localization;
using Microsoft.JSInterop;
using Volo.Abp.AspNetCore.Components.Messages;
using Volo.Abp.AspNetCore.Components.Notifications;
using Volo.Abp.AspNetCore.Components.Web;
using Volo.Abp.Modularity;

namespace Volo.Abp.AspNetCore.Components.Messages
{
    public interface IUiMessageService
    {
        Task Warn(string message);

        Task<bool> Confirm(string message);
    }

    public class UiMessageService : IUiMessageService
    {
        private readonly IJSRuntime _jsRuntime;

        public UiMessageService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// These block the page until the user answers, unlike ABP's themed message boxes; Confirm
        /// gives true for OK and false for Cancel.
        /// </summary>
        public Task Warn(string message) => _jsRuntime.InvokeVoidAsync("alert", message).AsTask();

        public Task<bool> Confirm(string message) => _jsRuntime.InvokeAsync<bool>("confirm", message).AsTask();
    }
}

namespace Volo.Abp.AspNetCore.Components.Notifications
{
    public interface IUiNotificationService
    {
        Task Success(string message);
    }

    public class UiNotificationService : IUiNotificationService
    {
        private readonly IJSRuntime _jsRuntime;

        public UiNotificationService(IJSRuntime jsRuntime)
        {
            _jsRuntime = jsRuntime;
        }

        /// <summary>
        /// Success opens a blocking alert here, where ABP shows a toast that closes by itself.
        /// </summary>
        public Task Success(string message) => _jsRuntime.InvokeVoidAsync("alert", message).AsTask();
    }
}

namespace Volo.Abp.AspNetCore.Components.Web
{
    /// <summary>Localizes validation messages with the resource TResource.</summary>
    public class AbpBlazorMessageLocalizerHelper<TResource>
    {
        private readonly IStringLocalizer<TResource> _localizer;

        public AbpBlazorMessageLocalizerHelper(IStringLocalizer<TResource> localizer)
        {
            _localizer = localizer;
        }

        public string Localize(string message, IEnumerable<string> arguments)
        {
            return _localizer[message, arguments == null ? Array.Empty<object>() : new List<string>(arguments).ToArray()];
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions
{
    public class EntityAction
    {
        public string Text { get; set; }

        public Func<object, bool> Visible { get; set; }

        public Func<object, Task> Clicked { get; set; }

        public Func<object, string> ConfirmationMessage { get; set; }
    }

    /// <summary>The entity actions of each page, by the page's type.</summary>
    public class EntityActionDictionary : Dictionary<string, List<EntityAction>>
    {
        public List<EntityAction> Get<T>()
        {
            var key = typeof(T).FullName!;
            if (!TryGetValue(key, out var actions))
            {
                this[key] = actions = new List<EntityAction>();
            }

            return actions;
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Extensibility.TableColumns
{
    using Volo.Abp.AspNetCore.Components.Web.Extensibility.EntityActions;

    public class TableColumn
    {
        public string Title { get; set; }

        public string Data { get; set; }

        public bool Sortable { get; set; }

        public List<EntityAction> Actions { get; set; }
    }

    /// <summary>The table columns of each page, by the page's type.</summary>
    public class TableColumnDictionary : Dictionary<string, List<TableColumn>>
    {
        public List<TableColumn> Get<T>()
        {
            var key = typeof(T).FullName!;
            if (!TryGetValue(key, out var columns))
            {
                this[key] = columns = new List<TableColumn>();
            }

            return columns;
        }
    }
}

namespace Volo.Abp.AspNetCore.Components.Web.Theming.PageToolbars
{
    public class PageToolbar
    {
    }
}

namespace Volo.Abp.UI.Navigation.Localization.Resource
{
    /// <summary>The localization resource of the navigation texts, such as "Menu:Administration".</summary>
    public class AbpUiNavigationResource
    {
    }
}

namespace Volo.Abp.BlazoriseUI
{
    public class BreadcrumbItem
    {
        public BreadcrumbItem(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }

    /// <summary>Registers the UI services that the pages inject.</summary>
    public class AbpBlazoriseUIModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.TryAddTransient<IUiMessageService, UiMessageService>();
            context.Services.TryAddTransient<IUiNotificationService, UiNotificationService>();
            context.Services.TryAddTransient(typeof(AbpBlazorMessageLocalizerHelper<>));
        }
    }
}
