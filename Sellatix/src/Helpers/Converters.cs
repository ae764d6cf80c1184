/*
 * Value converters for XAML bindings. They test whether a list is empty, negate a boolean,
 * upper-case text, and convert between text and integers.
 */
using System;
using System.Collections;
using System.Globalization;
using Xamarin.Forms;

namespace Sellatix.Helpers
{
    /// <summary>
    /// True when the list is null or empty: it shows the "no data" label.
    /// </summary>
    public class DataSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var list = value as IEnumerable;
            // Only the first element is requested, so any list is tested in one step; a value that
            // is not enumerable counts as empty.
            return list == null || !list.GetEnumerator().MoveNext();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class NegateBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is the same negation, so a two-way binding round-trips.
            return !(bool)value;
        }
    }

    public class ToUpperConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value stays null.
            return value?.ToString().ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }
    }

    public class StringToIntConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value?.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int result;
            // For example, "12" gives 12, while "abc", an empty string or null gives 0.
            return int.TryParse(value as string, out result) ? result : 0;
        }
    }
}
