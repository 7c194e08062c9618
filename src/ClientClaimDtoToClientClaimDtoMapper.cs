/*
 * Copies a ClientClaimDto into another ClientClaimDto. UseDeepCloning makes Mapperly build new
 * objects rather than hand back the source reference.
 */
using System.Diagnostics.CodeAnalysis;
using Riok.Mapperly.Abstractions;
using Volo.Abp;
using Volo.Abp.DependencyInjection;
using Volo.Abp.Mapperly;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Blazor;

[Mapper(RequiredMappingStrategy = RequiredMappingStrategy.Target, PreferParameterlessConstructors = false, UseDeepCloning = true)]
public partial class ClientClaimDtoToClientClaimDtoMapper
    : MapperBase<ClientClaimDto, ClientClaimDto>
{
    public override partial ClientClaimDto Map(ClientClaimDto source);

    /// <summary>
    /// Overwrites an existing claim object with the source's values.
    /// </summary>
    public override partial void Map(ClientClaimDto source, ClientClaimDto destination);
}
