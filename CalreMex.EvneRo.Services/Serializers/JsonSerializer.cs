/*
 * Converts objects to and from JSON with Newtonsoft.Json, either as strings or on caller streams.
 * Every path writes and reads dates as UTC and leaves out members that hold their type's default
 * value. The string methods share the settings field, while the stream methods build a serializer
 * with the same two options, so a change to one place must be copied to the others. Exceptions are
 * logged and become null, false or default(T). Writing to a stream leaves it open, but reading
 * from a stream always disposes it.
 */
namespace CalreMex.EvneRo.Services.Serializers
{
    using System;
    using System.IO;
    using CalreMex.EvneRo.Common.Interfaces;
    using Newtonsoft.Json;

    public class JsonSerializer : IJsonSerializer
    {
        /// <summary>
        /// Needed only because the StreamWriter constructor overload that accepts leaveOpen also
        /// requires a buffer size.
        /// </summary>
        private const int DefaultBufferSize = 1024;

        private readonly ILoggingService loggingService;

        /// <summary>
        /// With Ignore, a false bool, a zero double, a null string or DateTime.MinValue is not
        /// written; on reading, a missing member keeps the value the new object was constructed
        /// with, so such values still round-trip.
        /// </summary>
        private readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            DateTimeZoneHandling =
            Newtonsoft.Json.DateTimeZoneHandling.Utc,
            DefaultValueHandling =
            Newtonsoft.Json.DefaultValueHandling.Ignore
        };

        public JsonSerializer(
            ILoggingService loggingService)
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
                return JsonConvert.SerializeObject(data, this.settings);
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
                // The final true is leaveOpen: disposing the writer flushes it but does not close
                // the caller's stream.
                using (var streamWriter = new StreamWriter(stream, System.Text.Encoding.UTF8, DefaultBufferSize, true))
                {
                    // These options must match the settings field, so stream and string output
                    // agree.
                    var serializer = new Newtonsoft.Json.JsonSerializer
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                        DefaultValueHandling = DefaultValueHandling.Ignore
                    };
                    serializer.Serialize(streamWriter, data);
                    // SetLength is only attempted on seekable streams because other streams throw
                    // NotSupportedException for it; the length becomes the underlying stream's
                    // current position.
                    if (streamWriter.BaseStream.CanSeek)
                    {
                        streamWriter.BaseStream.SetLength(streamWriter.BaseStream.Position);
                    }
                }

                // Reached only after the using block has disposed and flushed the writer, so an
                // exception raised by that final flush is also logged and returns false.
                return true;
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Deserializes json
        /// </summary>
        /// <param name="data">Json to deserialize</param>
        /// <typeparam name="T">Object type to deserialize</typeparam>
        /// <returns>Deserialized object</returns>
        public T Deserialize<T>(string data)
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(data, this.settings);
            }
            catch (Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return default(T);
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            // Ownership of the stream passes step by step: stream is nulled once the StreamReader
            // holds it, and streamReader is nulled once the JsonTextReader holds it. The finally
            // block disposes whichever object was never handed on, so on every path the caller's
            // stream ends up disposed exactly once, including when the StreamReader constructor
            // throws.
            StreamReader streamReader = null;
            try
            {
                streamReader = new StreamReader(stream);
                // Only the local parameter is cleared; the caller's variable still refers to a
                // stream that will be disposed.
                stream = null;
                using (var jsonReader = new JsonTextReader(streamReader))
                {
                    streamReader = null;
                    var serializer = new Newtonsoft.Json.JsonSerializer
                    {
                        DateTimeZoneHandling = DateTimeZoneHandling.Utc,
                        DefaultValueHandling = DefaultValueHandling.Ignore
                    };
                    // The using block then disposes the JsonTextReader, which closes the
                    // StreamReader and through it the stream.
                    return serializer.Deserialize<T>(jsonReader);
                }
            }
            catch(Exception ex)
            {
                this.loggingService.LogError(ex.ToString());
                return default(T);
            }
            finally
            {
                stream?.Dispose();
                streamReader?.Dispose();
            }
        }
    }
}
