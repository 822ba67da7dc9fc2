/*
 * Turns an Int64 size into display text for one-way binding. Negative sizes show nothing. Other
 * sizes go through DiagnoseUtility.GetSizeDescription and get the localized size suffix appended
 * after a space.
 */
using System;
using System.Windows.Data;

using DSS.Diagnose;
using DSS.Properties;

namespace DSS.ValueConverter
{
    class Int64ToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object obj, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only a boxed Int64 passes this cast; a boxed int or a null value throws.
            Int64 size = (Int64)obj;
            // Zero is not negative, so it still gets a description.
            if (0 > size)
            {
                return "";
            }
            else
            {
                string sizedescription = DiagnoseUtility.GetSizeDescription(size, 2);
                string returnValue = sizedescription + " " + Resources.IDS_LARGEFILES_SIZEDESC;
                return returnValue;
            }
        }

        public object ConvertBack(object obj, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack always throws, so any binding using this converter must be one-way.
            throw new NotImplementedException();
        }

        #endregion
    }
}
