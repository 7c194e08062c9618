// Stand-in for the IdentityServer application layer and its database: the records of one kind,
// held in memory, filtered, sorted, paged, read, created, updated and deleted. Every call hands
// out copies, so a caller's edits reach the store only through Create and Update.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Application.Services;

namespace Volo.Abp.IdentityServer.InMemory;

public abstract class InMemoryCrudAppService<TDto, TGetListInput, TCreateInput, TUpdateInput>
    : ICrudAppService<TDto, Guid, TGetListInput, TCreateInput, TUpdateInput>
    where TDto : ExtensibleEntityDto<Guid>
    where TGetListInput : PagedAndSortedResultRequestDto
{
    protected List<TDto> Records { get; } = new();

    protected abstract TDto Copy(TDto record);

    protected abstract TDto FromCreate(TCreateInput input);

    protected abstract void ApplyUpdate(TUpdateInput input, TDto record);

    public Task<TDto> GetAsync(Guid id) => Task.FromResult(Copy(Find(id)));

    public Task<PagedResultDto<TDto>> GetListAsync(TGetListInput input)
    {
        lock (Records)
        {
            var filter = input.GetType().GetProperty("Filter")?.GetValue(input) as string;
            IEnumerable<TDto> query = Records.Where(r => string.IsNullOrEmpty(filter) || typeof(TDto).GetProperties()
                .Where(p => p.PropertyType == typeof(string))
                .Any(p => (p.GetValue(r) as string)?.Contains(filter, StringComparison.OrdinalIgnoreCase) == true));

            if (!string.IsNullOrWhiteSpace(input.Sorting))
            {
                // Only the first comma-separated sort key is applied here, whereas ABP passes the
                // whole sorting string to dynamic LINQ, which orders by every key.
                var parts = input.Sorting.Split(',')[0].Trim().Split(' ');
                var property = typeof(TDto).GetProperty(parts[0])
                               ?? throw new ArgumentException($"Cannot sort by {parts[0]}.");
                query = parts.Length > 1 && parts[1].Equals("DESC", StringComparison.OrdinalIgnoreCase)
                    ? query.OrderByDescending(property.GetValue)
                    : query.OrderBy(property.GetValue);
            }

            var matching = query.ToList();
            var page = matching.Skip(input.SkipCount).Take(input.MaxResultCount).Select(Copy).ToList();
            return Task.FromResult(new PagedResultDto<TDto>(matching.Count, page));
        }
    }

    public Task<List<TDto>> GetAllListAsync()
    {
        lock (Records)
        {
            return Task.FromResult(Records.Select(Copy).ToList());
        }
    }

    public virtual Task<TDto> CreateAsync(TCreateInput input)
    {
        var record = FromCreate(input);
        record.Id = Guid.NewGuid();
        lock (Records)
        {
            Records.Add(record);
        }

        return Task.FromResult(Copy(record));
    }

    public Task<TDto> UpdateAsync(Guid id, TUpdateInput input)
    {
        var record = Find(id);
        ApplyUpdate(input, record);
        return Task.FromResult(Copy(record));
    }

    public Task DeleteAsync(Guid id)
    {
        lock (Records)
        {
            Records.Remove(Find(id));
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// A missing id throws KeyNotFoundException in this stub, whereas ABP's repository GetAsync
    /// throws EntityNotFoundException, which the framework reports as not found.
    /// </summary>
    private TDto Find(Guid id)
    {
        lock (Records)
        {
            return Records.FirstOrDefault(r => r.Id == id)
                   ?? throw new KeyNotFoundException($"There is no {typeof(TDto).Name} with id {id}.");
        }
    }
}
