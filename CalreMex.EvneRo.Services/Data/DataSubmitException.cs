/*
 * Declares an internal exception type that carries no message or data.
 */
namespace CalreMex.EvneRo.Services.Data
{
    using System;

    internal class DataSubmitException : Exception
    {
        public DataSubmitException()
        {

        }
    }
}
