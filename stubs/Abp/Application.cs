// Stand-in for the framework's application-layer base types: DTO bases, list inputs, paged results
// and the CRUD app-service shape that the pages' base class calls.
using System.Collections.Generic;
using System.Threading.Tasks;
using Volo.Abp.ObjectExtending;

namespace Volo.Abp.Application.Dtos
{
    public class ExtensibleEntityDto<TKey> : ExtensibleObject
    {
        public TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }

        /// <summary>
        /// This stub does not validate MaxResultCount, while the framework's request DTO rejects
        /// values outside its allowed range.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;

        public string Sorting { get; set; }
    }

    public class PagedResultDto<T>
    {
        public PagedResultDto()
        {
        }

        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }

        public IReadOnlyList<T> Items { get; set; } = new List<T>();

        public long TotalCount { get; set; }
    }
}

namespace Volo.Abp.Application.Services
{
    using Volo.Abp.Application.Dtos;

    public interface ICrudAppService<TGetOutputDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    {
        Task<TGetOutputDto> GetAsync(TKey id);

        Task<PagedResultDto<TGetOutputDto>> GetListAsync(TGetListInput input);

        Task<TGetOutputDto> CreateAsync(TCreateInput input);

        Task<TGetOutputDto> UpdateAsync(TKey id, TUpdateInput input);

        Task DeleteAsync(TKey id);
    }
}
