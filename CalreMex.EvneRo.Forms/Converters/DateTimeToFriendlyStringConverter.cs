using System;
using System.Globalization;
using CalreMex.EvneRo.Common.Interfaces;
using CalreMex.EvneRo.Forms.Extensions;
using CalreMex.EvneRo.Forms.Services;
using Xamarin.Forms;

namespace CalreMex.EvneRo.Forms.Converters
{
    /// <summary>
    /// The date service is resolved on use: App's resources are built before the container.
    /// </summary>
    public class DateTimeToFriendlyStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime dateTime ? dateTime.ToFriendlyString(ServiceLocator.Instance.Resolve<IDateTimeService>()) : null;

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
