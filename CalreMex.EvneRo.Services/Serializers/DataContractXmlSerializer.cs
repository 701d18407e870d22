/*
 * Converts objects to and from XML with DataContractSerializer, either through an in-memory string
 * or directly on a caller's stream. Each method builds a new serializer for typeof(T) on every
 * call, and the only state the methods share is the logging service. No exception leaves a method:
 * each one is logged as text and turned into null, false or default(T), so callers must check the
 * result instead of catching.
 */
namespace CalreMex.EvneRo.Services.Serializers
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using CalreMex.EvneRo.Common.Interfaces;

    public class DataContractXmlSerializer : IXmlSerializer
    {
        private readonly ILoggingService loggingService;

        public DataContractXmlSerializer(ILoggingService loggingService)
        {
            this.loggingService = loggingService;
        }

        /// <summary>
        /// Serializes Object and returns serialized Raw String
        /// </summary>
        /// <param name="data">Object to serialize</param>
        /// <typeparam name="T">Object type</typeparam>
        /// <returns>Serialized Raw String</returns>
        public string Serialize<T>(T data)
        {
            try
            {
                using (var memoryStream = new MemoryStream())
                {
                    // The contract is built from the static type T, so an object whose runtime
                    // type is a derived type not known to that contract fails and yields null.
                    var serializer = new DataContractSerializer(typeof(T));
                    serializer.WriteObject(memoryStream, data);
                    // Rewinds to the first written byte; without this the reader starts at the end
                    // and ReadToEnd returns an empty string.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    return new StreamReader(memoryStream).ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return null;
            }
        }

        public bool Serialize<T>(Stream stream, T data)
        {
            try
            {
                var serializer = new DataContractSerializer(typeof(T));
                // Writes from the stream's current position and does not dispose the stream, so
                // the caller keeps ownership of it.
                serializer.WriteObject(stream, data);
                return true;
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deserializes xml
        /// </summary>
        /// <param name="data">Xml to deserialize</param>
        /// <typeparam name="T">Object type to deserialize</typeparam>
        /// <returns>Deserialized object</returns>
        public T Deserialize<T>(string data)
        {
            try
            {
                // A null string makes GetBytes throw ArgumentNullException, which the catch turns
                // into default(T).
                using (var memoryStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(data)))
                {
                    var serializer = new DataContractSerializer(typeof(T));
                    return (T)serializer.ReadObject(memoryStream);
                }
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                // For value types default(T) is 0 or false, so a failure cannot be told apart from
                // a real zero value.
                return default(T);
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            try
            {
                var serializer = new DataContractSerializer(typeof(T));
                // Reads from the stream's current position and leaves the stream open, unlike the
                // XmlSerializer variant, which disposes it.
                return (T)serializer.ReadObject(stream);
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return default(T);
            }
        }
    }
}
