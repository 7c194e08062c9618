// Stand-in for the framework's Mapperly object mapping: MapperBase, [MapExtraProperties],
// AddMapperlyObjectMapper and the IObjectMapper that finds the mapper of a type pair, runs it,
// then its AfterMap, and copies ExtraProperties where the mapper asks for it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Volo.Abp.Modularity;
using Volo.Abp.ObjectExtending;
using Volo.Abp.ObjectMapping;

namespace Volo.Abp.ObjectMapping
{
    public interface IObjectMapper
    {
        TDestination Map<TSource, TDestination>(TSource source);

        TDestination Map<TSource, TDestination>(TSource source, TDestination destination);
    }

    /// <summary>The object mapper of one context (a module type).</summary>
    public interface IObjectMapper<TContext> : IObjectMapper
    {
    }
}

namespace Volo.Abp.Mapperly
{
    public abstract class MapperBase<TSource, TDestination>
    {
        public abstract TDestination Map(TSource source);

        public abstract void Map(TSource source, TDestination destination);

        /// <summary>
        /// No BeforeMap hook exists here; ABP's MapperBase also calls BeforeMap ahead of Map.
        /// </summary>
        public virtual void AfterMap(TSource source, TDestination destination)
        {
        }
    }

    /// <summary>Asks the object mapper to copy the source's ExtraProperties to the destination.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MapExtraPropertiesAttribute : Attribute
    {
    }

    public class AbpMapperlyModule : AbpModule
    {
        public override void ConfigureServices(ServiceConfigurationContext context)
        {
            context.Services.TryAddTransient<IObjectMapper, MapperlyObjectMapper>();
            context.Services.TryAddTransient(typeof(IObjectMapper<>), typeof(MapperlyObjectMapper<>));
        }
    }

    public static class AbpMapperlyServiceCollectionExtensions
    {
        /// <summary>Registers every MapperBase class of TContext's assembly under its MapperBase type.</summary>
        public static IServiceCollection AddMapperlyObjectMapper<TContext>(this IServiceCollection services)
        {
            foreach (var type in typeof(TContext).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract))
            {
                for (var baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
                {
                    if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(MapperBase<,>))
                    {
                        services.AddTransient(baseType, type);
                    }
                }
            }

            return services;
        }
    }

    public class MapperlyObjectMapper : IObjectMapper
    {
        private readonly IServiceProvider _serviceProvider;

        public MapperlyObjectMapper(IServiceProvider serviceProvider)
        {
            _serviceProvider = serviceProvider;
        }

        public TDestination Map<TSource, TDestination>(TSource source)
        {
            var mapper = GetMapper<TSource, TDestination>();
            var destination = mapper.Map(source);
            AfterMap(mapper, source, destination);
            return destination;
        }

        public TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            var mapper = GetMapper<TSource, TDestination>();
            mapper.Map(source, destination);
            AfterMap(mapper, source, destination);
            return destination;
        }

        private MapperBase<TSource, TDestination> GetMapper<TSource, TDestination>()
        {
            return _serviceProvider.GetService<MapperBase<TSource, TDestination>>()
                   ?? throw new InvalidOperationException(
                       $"No mapper is registered from {typeof(TSource).Name} to {typeof(TDestination).Name}.");
        }

        private static void AfterMap<TSource, TDestination>(MapperBase<TSource, TDestination> mapper, TSource source, TDestination destination)
        {
            mapper.AfterMap(source, destination);
            if (mapper.GetType().IsDefined(typeof(MapExtraPropertiesAttribute)) &&
                source is IHasExtraProperties from && destination is IHasExtraProperties to)
            {
                // Every extra property is copied, and the attribute takes no options; ABP's
                // MapExtraProperties can check property definitions and skip ignored names.
                foreach (var property in from.ExtraProperties)
                {
                    to.ExtraProperties[property.Key] = property.Value;
                }
            }
        }
    }

    public class MapperlyObjectMapper<TContext> : MapperlyObjectMapper, IObjectMapper<TContext>
    {
        public MapperlyObjectMapper(IServiceProvider serviceProvider)
            : base(serviceProvider)
        {
        }
    }
}
