/*
 * Gives the same string and stream contract as the DataContract version, but uses
 * System.Xml.Serialization.XmlSerializer, which maps the public fields and properties of T. A new
 * serializer for typeof(T) is built on each call, and the methods share nothing but the logging
 * service. Failures are logged and returned as null, false or default(T). Reading from a stream
 * disposes it; writing to a stream leaves it open.
 */
namespace CalreMex.EvneRo.Services.Serializers
{
    using System;
    using System.IO;
    using System.Text;
    using CalreMex.EvneRo.Common.Interfaces;

    public class XmlSerializer : IXmlSerializer
    {
        private readonly ILoggingService loggingService;

        public XmlSerializer(ILoggingService loggingService)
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
                    // The framework caches the generated serialization assembly for this
                    // constructor overload, so only the first call for a given T pays the
                    // generation cost.
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    serializer.Serialize(memoryStream, data);
                    // Rewinds so ReadToEnd sees the XML just written rather than an empty tail.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    // StreamReader consumes any byte-order mark, so the returned string starts
                    // with the XML itself.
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
                var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                // Writes from the current position and does not dispose the stream; the caller
                // still owns it.
                serializer.Serialize(stream, data);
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
                // A null string throws in GetBytes; the catch turns that into default(T).
                using (var memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(data)))
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(memoryStream);
                }
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return default(T);
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            try
            {
                // Takes ownership of the caller's stream: it is disposed after the read on success
                // and on failure alike, so the caller cannot reuse it.
                using (stream)
                {
                    var serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(stream);
                }
            }
            catch(Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return default(T);
            }
        }
    }
}
