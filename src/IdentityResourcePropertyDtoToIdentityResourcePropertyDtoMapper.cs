/*
 * Copies an IdentityResourcePropertyDto into another instance. UseDeepCloning means the result is
 * a new object, not the source reference. With PreferParameterlessConstructors off, Mapperly does
 * not favour a parameterless constructor when it builds the copy.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target, PreferParameterlessConstructors = false, UseDeepCloning = true)]
public partial class IdentityResourcePropertyDtoToIdentityResourcePropertyDtoMapper
    : MapperBase<IdentityResourcePropertyDto, IdentityResourcePropertyDto>
{
    public override partial IdentityResourcePropertyDto Map(IdentityResourcePropertyDto source);

    /// <summary>
    /// Overwrites an existing property object with the source's values.
    /// </summary>
    public override partial void Map(IdentityResourcePropertyDto source, IdentityResourcePropertyDto destination);
}
