// Stand-in for the framework's localization: resources that modules add to
// AbpLocalizationOptions, and localizers that look a text up in a resource and its base types and
// fall back to the key.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;

namespace Localization.Resources.AbpUi
{
    public class AbpUiResource
    {
    }
}

namespace Volo.Abp.Localization
{
    public class AbpLocalizationOptions
    {
        public LocalizationResourceDictionary Resources { get; } = new();
    }

    public class LocalizationResource
    {
        public LocalizationResource(Type resourceType)
        {
            ResourceType = resourceType;
        }

        public Type ResourceType { get; }

        public List<Type> BaseResourceTypes { get; } = new();

        /// <summary>
        /// One text per key with no culture; ABP keeps texts per culture from the resource's
        /// contributors.
        /// </summary>
        public Dictionary<string, string> Texts { get; } = new();

        public LocalizationResource AddBaseTypes(params Type[] types)
        {
            BaseResourceTypes.AddRange(types.Where(t => !BaseResourceTypes.Contains(t)));
            return this;
        }
    }

    public class LocalizationResourceDictionary : Dictionary<Type, LocalizationResource>
    {
        public LocalizationResource Add<TResource>()
        {
            var resource = new LocalizationResource(typeof(TResource));
            // Adding the same type again replaces the first resource and its texts here; ABP
            // throws for a resource added twice.
            this[typeof(TResource)] = resource;
            return resource;
        }

        public LocalizationResource Get<TResource>()
        {
            if (!TryGetValue(typeof(TResource), out var resource))
            {
                throw new InvalidOperationException($"No localization resource {typeof(TResource).Name} was added.");
            }

            return resource;
        }
    }

    public class AbpStringLocalizerFactory : IStringLocalizerFactory
    {
        private readonly AbpLocalizationOptions _options;

        public AbpStringLocalizerFactory(IOptions<AbpLocalizationOptions> options)
        {
            _options = options.Value;
        }

        public IStringLocalizer Create(Type resourceSource) => new AbpStringLocalizer(_options, resourceSource);

        /// <summary>
        /// Both arguments are ignored, so this localizer has no resource and gives back each key,
        /// flagged as not found; ABP looks the resource up by its name.
        /// </summary>
        public IStringLocalizer Create(string baseName, string location) => new AbpStringLocalizer(_options, null);
    }

    public class AbpStringLocalizer : IStringLocalizer
    {
        private readonly AbpLocalizationOptions _options;
        private readonly Type _resourceType;

        public AbpStringLocalizer(AbpLocalizationOptions options, Type resourceType)
        {
            _options = options;
            _resourceType = resourceType;
        }

        public LocalizedString this[string name] => Find(name, _resourceType, new HashSet<Type>()) is { } text
            ? new LocalizedString(name, text)
            : new LocalizedString(name, name, resourceNotFound: true);

        public LocalizedString this[string name, params object[] arguments]
        {
            get
            {
                var text = this[name];
                return new LocalizedString(name, string.Format(text.Value, arguments), text.ResourceNotFound);
            }
        }

        public IEnumerable<LocalizedString> GetAllStrings(bool includeParentCultures) =>
            _resourceType != null && _options.Resources.TryGetValue(_resourceType, out var resource)
                ? resource.Texts.Select(t => new LocalizedString(t.Key, t.Value))
                : Enumerable.Empty<LocalizedString>();

        private string Find(string name, Type resourceType, HashSet<Type> visited)
        {
            if (resourceType == null || !visited.Add(resourceType) ||
                !_options.Resources.TryGetValue(resourceType, out var resource))
            {
                return null;
            }

            if (resource.Texts.TryGetValue(name, out var text))
            {
                return text;
            }

            return resource.BaseResourceTypes.Select(t => Find(name, t, visited)).FirstOrDefault(t => t != null);
        }
    }
}

namespace Volo.Abp.Localization
{
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.DependencyInjection.Extensions;
    using Volo.Abp.Modularity;

    /// <summary>Registers the localizers that read AbpLocalizationOptions.</summary>
    public class AbpLocalizationModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.Replace(ServiceDescriptor.Singleton<IStringLocalizerFactory, AbpStringLocalizerFactory>());
            context.Services.TryAddTransient(typeof(IStringLocalizer<>), typeof(StringLocalizer<>));
        }
    }
}
