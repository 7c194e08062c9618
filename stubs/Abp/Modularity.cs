// Stand-in for the framework's module system: modules, [DependsOn] and a loader that walks the
// dependency graph from a start module and runs each module's service configuration once.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.DependencyInjection;

namespace Volo.Abp.Modularity;

public class ServiceConfigurationContext
{
    public ServiceConfigurationContext(IServiceCollection services)
    {
        Services = services;
    }

    public IServiceCollection Services { get; }
}

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class DependsOnAttribute : Attribute
{
    public DependsOnAttribute(params Type[] dependedTypes)
    {
        DependedTypes = dependedTypes ?? Type.EmptyTypes;
    }

    public Type[] DependedTypes { get; }
}

public abstract class AbpModule
{
    protected internal ServiceConfigurationContext ServiceConfigurationContext { get; internal set; }

    public virtual void ConfigureServices(ServiceConfigurationContext context)
    {
    }

    public virtual void PostConfigureServices(ServiceConfigurationContext context)
    {
    }

    protected void Configure<TOptions>(Action<TOptions> configureOptions)
        where TOptions : class
    {
        ServiceConfigurationContext.Services.Configure(configureOptions);
    }
}

public static class AbpModuleLoader
{
    /// <summary>
    /// Creates the start module and every module it depends on, once each, then runs all
    /// ConfigureServices and after them all PostConfigureServices, dependencies first.
    /// </summary>
    public static IReadOnlyList<AbpModule> AddAbpModule<TStartupModule>(this IServiceCollection services)
        where TStartupModule : AbpModule
    {
        var ordered = new List<Type>();
        Visit(typeof(TStartupModule), ordered, new HashSet<Type>());

        var context = new ServiceConfigurationContext(services);
        var modules = ordered.Select(t => (AbpModule)Activator.CreateInstance(t)).ToList();
        foreach (var module in modules)
        {
            module.ServiceConfigurationContext = context;
            module.ConfigureServices(context);
        }

        foreach (var module in modules)
        {
            module.PostConfigureServices(context);
        }

        return modules;
    }

    private static void Visit(Type moduleType, List<Type> ordered, HashSet<Type> visited)
    {
        if (!visited.Add(moduleType))
        {
            return;
        }

        foreach (var dependsOn in moduleType.GetCustomAttributes<DependsOnAttribute>())
        {
            foreach (var dependedType in dependsOn.DependedTypes)
            {
                Visit(dependedType, ordered, visited);
            }
        }

        ordered.Add(moduleType);
    }
}
