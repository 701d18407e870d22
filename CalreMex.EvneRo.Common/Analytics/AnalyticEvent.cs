/*
 * Base class for analytics events. The constructor builds Name from the category and the event
 * name, then stores the category as the first entry in Properties. Subclasses add further string
 * properties through AddProperty before the event is given to a logging service.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CalreMex.EvneRo.Common.Analytics
{
    public abstract class AnalyticEvent
    {
        protected const string ErrorPropertyName = "Error";
        protected const string ValuePropertyName = "Value";
        protected const string TriggerPropertyName = "Trigger";
        protected const string StatusPropertyName = "Status";

        protected AnalyticEvent(string category, string name)
        {
            // For example, category Security and name User Signed In give Security: User Signed
            // In.
            Name = $"{category}: {name}";
            Properties = new Dictionary<string, string>();
            AddProperty("Category", category);
        }

        public string Name { get; }

        /// <summary>
        /// Returns null when the category was blank, because AddProperty never stored it.
        /// </summary>
        public string Category => GetProperty("Category");

        public Dictionary<string, string> Properties { get; }

        public override string ToString()
        {
            var s = new StringBuilder();

            s.Append($"Name=\"{Name}\"");

            foreach (var kvp in Properties)
            {
                s.Append($"{kvp.Key}=\"{kvp.Value}\"");
            }

            return s.ToString();
        }

        protected void AddProperty(string key, string value)
        {
            // Null, empty or whitespace values are dropped, so an optional detail such as an error
            // message just leaves its key absent. Adding a key that is already present makes
            // Dictionary.Add throw.
            if (String.IsNullOrWhiteSpace(value))
            {
                return;
            }
            Properties.Add(key, value);
        }

        private string GetProperty(string key)
        {
            return Properties.ContainsKey(key) ? Properties[key] : null;
        }
    }
}
