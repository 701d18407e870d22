/*
 * Defines a data-load exception that can only be created without arguments.
 */
using System;

namespace CalreMex.EvneRo.Services.Data
{
    internal class DataLoadException : Exception
    {
        public DataLoadException() { }
    }
}
