/*
 * Copies a ClientSecretDto into another instance. UseDeepCloning means Mapperly builds a new
 * object rather than returning the same reference.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target, PreferParameterlessConstructors = false, UseDeepCloning = true)]
public partial class ClientSecretDtoToClientSecretDtoMapper
    : MapperBase<ClientSecretDto, ClientSecretDto>
{
    public override partial ClientSecretDto Map(ClientSecretDto source);

    /// <summary>
    /// Overwrites a secret object the caller already holds.
    /// </summary>
    public override partial void Map(ClientSecretDto source, ClientSecretDto destination);
}
