/*
 * Converts entities into data items on a thread-pool task, giving each entity its own new
 * IdProvider and dropping entities whose conversion yields null. A null input list completes at
 * once with null.
 */
namespace CalreMex.EvneRo.Services.Data
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Common;
    using Common.Entities;
    using Common.Extensions;
    using Common.Interfaces;

    public class DataTransformationService : IDataTransformationService
    {
        public Task<IList<DataItem>> GetDataItemsAsync(IList<Entity> entities)
        {
            return entities == null ? Task.FromResult((IList<DataItem>) null) : Task.Run(() => GetDataItemsFromEntities(entities));
        }

        private static IList<DataItem> GetDataItemsFromEntities(IEnumerable<Entity> entities)
        {
            return entities?.Select(e => e.GetDataItem(new IdProvider())).Where(i => i != null).ToList().DefaultIfEmpty();
        }
    }
}
