using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace CalreMex.EvneRo.Common
{
    /// <summary>
    /// Base class for objects that support using events for notifying property changes and status changes.
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Event raised when the value of a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="propertyName">Provides the name of the property that has changed.</param>
        public void RaisePropertyChanged(string propertyName)
        {
            // propertyName is passed through unchecked; by binding convention a null or empty name
            // means all properties changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Sets the value of the property if it has changed and raises the PropertyChanged event if needed.
        /// </summary>
        /// <typeparam name="T">Specifies the type of the property being set.</typeparam>
        /// <param name="propertyName">Specifies the name of the property to be set.</param>
        /// <param name="field">Specifies a reference to the property's field.</param>
        /// <param name="newValue">Specifies the value of the property to be set.</param>
        /// <returns>True if the property was changed successfully; false if the input value has not changed from the field's existing value.</returns>
        protected bool Set<T>(string propertyName, ref T field, T newValue)
        {
            // Uses T's default equality, so a reference type without an Equals override compares
            // by reference. Setting an equal value raises no event.
            if (EqualityComparer<T>.Default.Equals(field, newValue))
            {
                return false;
            }

            // The field is assigned before the event so handlers reading the property already see
            // the new value.
            field = newValue;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Sets the value of the calling property if it has changed and raises the PropertyChanged event if needed.
        /// </summary>
        /// <typeparam name="T">Specifies the type of the property being set.</typeparam>
        /// <param name="field">Specifies a reference to the property's field.</param>
        /// <param name="newValue">Specifies the value of the property to be set.</param>
        /// <param name="propertyName">Specifies the name of the property; the caller's name when omitted.</param>
        /// <returns>True if the property was changed successfully; false if the input value has not changed from the field's existing value.</returns>
        protected bool Set<T>(ref T field, T newValue, [CallerMemberName] string propertyName = null) => Set(propertyName, ref field, newValue);
    }
}
