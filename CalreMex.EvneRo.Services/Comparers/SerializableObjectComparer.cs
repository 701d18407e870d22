/*
 * Treats two values as equal when the serializer turns them into identical JSON text, and hashes
 * that text, so sets and dictionaries can match values by content instead of by reference.
 */
using CalreMex.EvneRo.Common.Interfaces;

using System;
using System.Collections.Generic;

namespace CalreMex.EvneRo.Services.Comparers
{
    public class SerializableObjectComparer<T> : IEqualityComparer<T>
    {
        #region Private Fields

        private readonly IJsonSerializer jsonSerializer;

        #endregion Private Fields

        #region Public Constructors

        public SerializableObjectComparer(IJsonSerializer jsonSerializer)
        {
            this.jsonSerializer = jsonSerializer;
        }

        #endregion Public Constructors

        #region Public Methods

        public bool Equals(T x, T y)
        {
            // Two nulls are equal and a single null is unequal, so Serialize is never reached with
            // null here; for value types T these checks never hold.
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            try
            {
                var xValue = jsonSerializer.Serialize(x);
                var yValue = jsonSerializer.Serialize(y);

                return string.Equals(xValue, yValue, StringComparison.Ordinal);
            }
            catch
            {
                return false;
            }
        }

        public int GetHashCode(T obj)
        {
            try
            {
                return jsonSerializer.Serialize(obj).GetHashCode();
            }
            catch
            {
                // All values that fail to serialize share this one hash, while Equals still keeps
                // them apart.
                return string.Empty.GetHashCode();
            }
        }

        #endregion Public Methods
    }
}
