// Stand-in for the framework's object extending: objects with ExtraProperties, the extra properties
// that a caller configures for a module's entity, and the helper that hands them to the entity's
// create and update DTO types.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Volo.Abp.ObjectExtending
{
    public class ExtraPropertyDictionary : Dictionary<string, object>
    {
    }

    public interface IHasExtraProperties
    {
        ExtraPropertyDictionary ExtraProperties { get; }
    }

    public class ExtensibleObject : IHasExtraProperties
    {
        /// <summary>
        /// ExtraProperties starts empty in this stub, whereas ABP's ExtensibleObject constructor
        /// also fills in default values for the extra properties configured for the object's type.
        /// </summary>
        public ExtraPropertyDictionary ExtraProperties { get; protected set; } = new();
    }

    public class ObjectExtensionPropertyInfo
    {
        public ObjectExtensionPropertyInfo(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }

        public Type Type { get; }
    }

    public class ObjectExtensionManager
    {
        public static ObjectExtensionManager Instance { get; } = new();

        private readonly Dictionary<string, List<ObjectExtensionPropertyInfo>> _moduleEntityProperties = new();
        private readonly Dictionary<Type, List<ObjectExtensionPropertyInfo>> _objectProperties = new();

        /// <summary>Configures an extra property for an entity of a module, e.g. ("IdentityServer", "Client").</summary>
        public ObjectExtensionManager AddModuleEntityProperty<TProperty>(string moduleName, string entityName, string propertyName)
        {
            var properties = GetOrAdd(_moduleEntityProperties, moduleName + "." + entityName);
            AddOrUpdate(properties, new ObjectExtensionPropertyInfo(propertyName, typeof(TProperty)));
            return this;
        }

        public IReadOnlyList<ObjectExtensionPropertyInfo> GetModuleEntityProperties(string moduleName, string entityName)
        {
            lock (this)
            {
                return _moduleEntityProperties.TryGetValue(moduleName + "." + entityName, out var properties)
                    ? properties.ToList()
                    : new List<ObjectExtensionPropertyInfo>();
            }
        }

        public void AddOrUpdateProperty(Type objectType, ObjectExtensionPropertyInfo property)
        {
            AddOrUpdate(GetOrAdd(_objectProperties, objectType), property);
        }

        public IReadOnlyList<ObjectExtensionPropertyInfo> GetProperties(Type objectType)
        {
            lock (this)
            {
                return _objectProperties.TryGetValue(objectType, out var properties)
                    ? properties.ToList()
                    : new List<ObjectExtensionPropertyInfo>();
            }
        }

        private List<ObjectExtensionPropertyInfo> GetOrAdd<TKey>(Dictionary<TKey, List<ObjectExtensionPropertyInfo>> dictionary, TKey key)
        {
            lock (this)
            {
                if (!dictionary.TryGetValue(key, out var properties))
                {
                    dictionary[key] = properties = new List<ObjectExtensionPropertyInfo>();
                }

                return properties;
            }
        }

        private void AddOrUpdate(List<ObjectExtensionPropertyInfo> properties, ObjectExtensionPropertyInfo property)
        {
            lock (this)
            {
                properties.RemoveAll(p => p.Name == property.Name);
                properties.Add(property);
            }
        }
    }
}

namespace Volo.Abp.ObjectExtending.Modularity
{
    public static class ModuleExtensionConfigurationHelper
    {
        /// <summary>
        /// Hands the extra properties configured for the module's entity to its create and update
        /// form types, so the forms show an input for each.
        /// </summary>
        public static void ApplyEntityConfigurationToUi(string moduleName, string entityName, Type[] createFormTypes, Type[] editFormTypes)
        {
            // Here every configured property goes to every create and edit form type, whereas
            // ABP's helper leaves a property off the create or edit forms where its UI settings
            // hide it there.
            foreach (var property in ObjectExtensionManager.Instance.GetModuleEntityProperties(moduleName, entityName))
            {
                foreach (var formType in createFormTypes.Concat(editFormTypes))
                {
                    ObjectExtensionManager.Instance.AddOrUpdateProperty(formType, property);
                }
            }
        }
    }
}
