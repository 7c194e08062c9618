// Stand-in for the IdentityServer application layer and its database: the identity resources,
// and the standard OpenID Connect ones that it adds where missing.
using System.Linq;
using System.Threading.Tasks;
using Riok.Mapperly.Abstractions;
using Volo.Abp.IdentityServer.IdentityResource;
using Volo.Abp.IdentityServer.IdentityResource.Dtos;

namespace Volo.Abp.IdentityServer.InMemory;

[Mapper(UseDeepCloning = true)]
public partial class InMemoryIdentityResourceAppService
    : InMemoryCrudAppService<IdentityResourceWithDetailsDto, GetIdentityResourceListInput, CreateIdentityResourceDto, UpdateIdentityResourceDto>, IIdentityResourceAppService
{
    private static readonly CreateIdentityResourceDto[] StandardResources =
    {
        Standard("openid", "Your user identifier", required: true, emphasize: false, "sub"),
        Standard("profile", "User profile", required: false, emphasize: true, "name", "family_name", "given_name",
            "middle_name", "nickname", "preferred_username", "profile", "picture", "website", "gender", "birthdate",
            "zoneinfo", "locale", "updated_at"),
        Standard("email", "Your email address", required: false, emphasize: true, "email", "email_verified"),
        Standard("address", "Your postal address", required: false, emphasize: true, "address"),
        Standard("phone", "Your phone number", required: false, emphasize: true, "phone_number", "phone_number_verified"),
    };

    /// <summary>
    /// Only the five resources above are seeded here, whereas ABP's identity resource seeder also
    /// adds a role resource that carries the role claim.
    /// </summary>
    public async Task CreateStandardResourcesAsync()
    {
        foreach (var resource in StandardResources)
        {
            bool missing;
            lock (Records)
            {
                missing = Records.All(r => r.Name != resource.Name);
            }

            if (missing)
            {
                await CreateAsync(resource);
            }
        }
    }

    protected override partial IdentityResourceWithDetailsDto Copy(IdentityResourceWithDetailsDto record);

    protected override partial IdentityResourceWithDetailsDto FromCreate(CreateIdentityResourceDto input);

    protected override partial void ApplyUpdate(UpdateIdentityResourceDto input, IdentityResourceWithDetailsDto record);

    private static CreateIdentityResourceDto Standard(string name, string displayName, bool required, bool emphasize, params string[] claims)
    {
        return new CreateIdentityResourceDto
        {
            Name = name,
            DisplayName = displayName,
            Required = required,
            Emphasize = emphasize,
            UserClaims = claims.Select(type => new IdentityResourceClaimDto { Type = type }).ToList()
        };
    }
}
