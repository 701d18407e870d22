/*
 * Turns a list of entities into a list of data items asynchronously.
 */
using CalreMex.EvneRo.Common.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDataTransformationService
    {
        Task<IList<DataItem>> GetDataItemsAsync(IList<Entity> entities);
    }
}
