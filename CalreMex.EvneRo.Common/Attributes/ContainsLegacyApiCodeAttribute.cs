/*
 * Marker attribute with no data; it may be placed on any kind of code element.
 */
using System;

namespace CalreMex.EvneRo.Common.Attributes
{
    [AttributeUsage(AttributeTargets.All)]
    public class ContainsLegacyApiCodeAttribute : Attribute
    {
        public ContainsLegacyApiCodeAttribute()
        {
        }
    }
}
