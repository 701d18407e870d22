using System;
using CalreMex.EvneRo.Common.Interfaces;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Provides access to information regarding the Settings service's AppSettingsReset event.
    /// </summary>
    public class SettingsServiceAppSettingsResetEventArgs : EventArgs
    {
        /// <summary>
        /// Instantiates the <see cref="SettingsServiceAppSettingsResetEventArgs"/> class.
        /// </summary>
        /// <param name="oldValue">Represents the old value of the Application Settings.</param>
        /// <param name="newValue">Represents the new value of the Application Settings.</param>
        public SettingsServiceAppSettingsResetEventArgs(IAppSettings oldValue, IAppSettings newValue)
        {
            // Both references are kept as passed, neither copied nor compared, so OldValue and
            // NewValue may be null or even the same object.
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>
        /// Identifies the old value of the application settings.
        /// </summary>
        public IAppSettings OldValue { get; }

        /// <summary>
        /// Identifies the new value of the application settings.
        /// </summary>
        public IAppSettings NewValue { get; }
    }
}
