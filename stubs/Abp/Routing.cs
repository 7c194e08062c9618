// Stand-in for the framework's router options: the assemblies whose pages the host's router serves.
using System.Collections.Generic;
using System.Reflection;

namespace Volo.Abp.AspNetCore.Components.Web.Theming.Routing;

public class AbpRouterOptions
{
    public List<Assembly> AdditionalAssemblies { get; } = new();
}
