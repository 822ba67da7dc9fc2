/*
 * Formats a found-item count for one-way binding. A negative count becomes an empty string; any
 * other count, zero included, gets the localized items-found text appended.
 */
using System;
using System.Windows.Data;

using DSS.Properties;

namespace DSS.ValueConverter
{
    class FoundCount2StringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be a boxed int; null or any other type throws here.
            int count = (int)value;
            if (0 > count)
            {
                return "";
            }
            else
            {
                // For example, a count of 5 gives "5 " followed by IDS_TEXT_ItemsFound.
                return System.Convert.ToString(count) + " " + Resources.IDS_TEXT_ItemsFound;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
