/*
 * Supplies the current UTC time through an interface.
 */
using System;

namespace CalreMex.EvneRo.Common.Interfaces
{
    public interface IDateTimeService
    {     
        DateTime UtcNow { get; }
    }
}
