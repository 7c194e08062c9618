/*
 * Copies a ClientPropertyDto into another instance. UseDeepCloning makes Mapperly build new
 * objects rather than return the source reference. With PreferParameterlessConstructors off,
 * Mapperly does not favour a parameterless constructor when it creates the copy.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target, PreferParameterlessConstructors = false, UseDeepCloning = true)]
public partial class ClientPropertyDtoToClientPropertyDtoMapper
    : MapperBase<ClientPropertyDto, ClientPropertyDto>
{
    public override partial ClientPropertyDto Map(ClientPropertyDto source);

    public override partial void Map(ClientPropertyDto source, ClientPropertyDto destination);
}
