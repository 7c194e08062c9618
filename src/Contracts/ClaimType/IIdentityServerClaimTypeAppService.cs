using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.IdentityServer.ClaimType.Dtos;

namespace Volo.Abp.IdentityServer.ClaimType
{
    /// <summary>The claim types that resources and scopes may ask for.</summary>
    public interface IIdentityServerClaimTypeAppService
    {
        Task<List<IdentityClaimTypeDto>> GetListAsync();
    }
}

namespace Volo.Abp.IdentityServer.ClaimType.Dtos
{
    public class IdentityClaimTypeDto
    {
        public string Name { get; set; }
    }
}
