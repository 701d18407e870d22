// A stand-in of Microsoft.AppCenter for this project: Start only records which services were
// started; no telemetry leaves the device.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        private static readonly List<Type> StartedServices = new List<Type>();

        /// <summary>
        /// True once Start has been called.
        /// </summary>
        public static bool Configured { get; private set; }

        /// <summary>
        /// Starts the given services (e.g. typeof(Analytics)); a service already started is skipped.
        /// </summary>
        public static void Start(params Type[] services)
        {
            lock (StartedServices)
            {
                StartedServices.AddRange(services.Where(s => s != null && !StartedServices.Contains(s)));
                Configured = true;
            }
        }

        internal static bool IsStarted(Type service)
        {
            lock (StartedServices)
            {
                return StartedServices.Contains(service);
            }
        }
    }
}
