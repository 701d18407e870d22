using System.Collections.Generic;
using System.Linq;

namespace CalreMex.EvneRo.Common.Entities
{
    /// <summary>
    /// The references from the root down to the item a view shows; the last element is the shown
    /// item. It serializes as a plain JSON array of references.
    /// </summary>
    public class DataItemPath : List<DataItemRef>
    {
        public DataItemPath()
        {
        }

        /// <summary>
        /// A path to <paramref name="item"/> below <paramref name="parentPath"/>; a null parent
        /// path starts a new path.
        /// </summary>
        public DataItemPath(DataItemPath parentPath, DataItemRef item)
        {
            if (parentPath != null)
            {
                AddRange(parentPath);
            }

            Add(item);
        }

        /// <summary>
        /// The item the path leads to, or null for an empty path.
        /// </summary>
        public DataItemRef TopItem => Count == 0 ? null : this[Count - 1];

        /// <summary>
        /// The path without its last element, or null for an empty path.
        /// </summary>
        public DataItemPath ParentPath
        {
            get
            {
                if (Count == 0)
                {
                    return null;
                }

                var parentPath = new DataItemPath();
                parentPath.AddRange(this.Take(Count - 1));
                return parentPath;
            }
        }

        /// <summary>
        /// Identifies the shown item among its tree, e.g. "42"; null for an empty path.
        /// </summary>
        public string InstanceId => TopItem?.Id.ToString();

        /// <summary>
        /// The entity id of the nearest element on the path that stands for an entity (the plan),
        /// or null when there is none.
        /// </summary>
        public string EntityId => this.LastOrDefault(x => !string.IsNullOrWhiteSpace(x?.EntityId))?.EntityId;

        /// <summary>
        /// A new path holding the same references, so adding to it leaves this path unchanged.
        /// </summary>
        public DataItemPath GetShallowCopy()
        {
            var copy = new DataItemPath();
            copy.AddRange(this);
            return copy;
        }

        public bool IsLastElementAt(int index) => index == Count - 1;
    }
}
