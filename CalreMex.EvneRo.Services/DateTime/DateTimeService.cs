/*
 * Gives the system's current UTC time through IDateTimeService, read fresh on every access.
 */
using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Services.DateTime
{
    public class DateTimeService : IDateTimeService
    {
        #region Properties
        
        public System.DateTime UtcNow => System.DateTime.UtcNow;

        #endregion
    }
}
