/*
 * Defines a data-save exception that can only be created without arguments.
 */
using System;

namespace CalreMex.EvneRo.Services.Data
{
    internal class DataSaveException : Exception
    {
        public DataSaveException() { }
    }
}
