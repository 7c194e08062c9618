// Stand-in for the framework's small extension methods that src/ calls (placed in the System
// namespaces, so the module's files reach them without extra usings).
using System.Collections.Generic;
using System.Linq;

namespace System
{
    public static class AbpStringExtensions
    {
        public static bool IsNullOrEmpty(this string str) => string.IsNullOrEmpty(str);
    }

    public static class AbpObjectExtensions
    {
        public static T As<T>(this object obj) where T : class => (T)obj;
    }
}

namespace System.Collections.Generic
{
    public static class AbpCollectionExtensions
    {
        /// <summary>Adds the item unless the collection already holds it.</summary>
        public static bool AddIfNotContains<T>(this ICollection<T> source, T item)
        {
            return source.AddIfNotContains(x => EqualityComparer<T>.Default.Equals(x, item), () => item);
        }

        /// <summary>Removes each of the items from the collection.</summary>
        public static void RemoveAll<T>(this ICollection<T> source, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
            {
                source.Remove(item);
            }
        }

        /// <summary>Adds the item that itemFactory makes unless an item matches predicate.</summary>
        public static bool AddIfNotContains<T>(this ICollection<T> source, Func<T, bool> predicate, Func<T> itemFactory)
        {
            if (source.Any(predicate))
            {
                return false;
            }

            source.Add(itemFactory());
            return true;
        }
    }
}

namespace Volo.Abp.DependencyInjection
{
    /// <summary>Marks a class that is registered as transient.</summary>
    public interface ITransientDependency
    {
    }
}
