// Stand-in for the IdentityServer application layer and its database: the claim types, which start
// as the standard OpenID Connect claims.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.IdentityServer.ClaimType;
using Volo.Abp.IdentityServer.ClaimType.Dtos;

namespace Volo.Abp.IdentityServer.InMemory;

public class InMemoryClaimTypeAppService : IIdentityServerClaimTypeAppService
{
    public static readonly string[] StandardClaimTypes =
    {
        "sub", "name", "given_name", "family_name", "middle_name", "nickname", "preferred_username", "profile",
        "picture", "website", "email", "email_verified", "gender", "birthdate", "zoneinfo", "locale",
        "phone_number", "phone_number_verified", "address", "updated_at"
    };

    public Task<List<IdentityClaimTypeDto>> GetListAsync()
    {
        return Task.FromResult(StandardClaimTypes.Select(name => new IdentityClaimTypeDto { Name = name }).ToList());
    }
}
