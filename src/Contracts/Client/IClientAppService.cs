/*
 * Declares the client service as the standard Guid-keyed CRUD and paged listing, with no further
 * operations.
 */
using System;
using Volo.Abp.Application.Services;
using Volo.Abp.IdentityServer.Client.Dtos;

namespace Volo.Abp.IdentityServer.Client;

public interface IClientAppService
    : ICrudAppService<ClientWithDetailsDto, Guid, GetClientListInput, CreateClientDto, UpdateClientDto>
{
}
