/*
 * Identifies a stored data item by its Id and the time it was last updated, and offers two notions
 * of sameness. The class's own Equals and GetHashCode compare only the Id, ordinally and with
 * case, so two refs to one item at different times are equal. The static Comparer ignores case in
 * the Id but also requires equal UpdatedDate values, so a ref with a newer time counts as
 * different.
 */
using System;
using System.Collections.Generic;

namespace CalreMex.EvneRo.Common.Entities
{
    public class DataItemStorageRef : IEquatable<DataItemStorageRef>
    {
        public static readonly IEqualityComparer<DataItemStorageRef> Comparer = new DataItemStorageRefComparer();

        public String Id { get; set; }

        public DateTime UpdatedDate { get; set; }


        public bool Equals(DataItemStorageRef other)
        {
            if (other == null) { return false; }
            if (this == other) { return true; }

            return Id.Equals(other.Id);
        }
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }

    internal class DataItemStorageRefComparer : IEqualityComparer<DataItemStorageRef>
    {
        public bool Equals(DataItemStorageRef x, DataItemStorageRef y)
        {
            // Ids match without regard to case, and so does their hash.
            return String.Equals(x?.Id, y?.Id, StringComparison.OrdinalIgnoreCase)
                && Object.Equals(x?.UpdatedDate, y?.UpdatedDate);
        }

        public int GetHashCode(DataItemStorageRef obj)
        {
            // A null ref hashes to 17 * 23 = 391, then 391 * 23 = 8993.
            int hash = 17;
            hash = hash * 23 + ((obj == null || obj.Id == null) ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(obj.Id));
            hash = hash * 23 + ((obj == null) ? 0 : obj.UpdatedDate.GetHashCode());
            return hash;
        }
    }
}
