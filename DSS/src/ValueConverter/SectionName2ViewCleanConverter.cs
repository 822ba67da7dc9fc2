/*
 * Chooses the action label for a section row by comparing the section name with the localized
 * large-file and duplicate task names. Any other name, including sections added later, gets
 * "CLEAN".
 */
using System;
using System.Windows.Data;
using DSS.Properties;

namespace DSS.ValueConverter
{
    class SectionName2ViewCleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)           //convert the name of sections to "VIEW" or "CLEAN"
        {
            // A null or non-string value turns value as string into null, and Equals then throws
            // NullReferenceException. The match is exact and case-sensitive.
            if ((value as string).Equals(Resources.IDS_Task_Name_LargeFile) ||
                 (value as string).Equals(Resources.IDS_Task_Name_Duplicate))        //large file and duplicated file sections
            {
                return "VIEW";
            }
            else
            {
                return "CLEAN";
            }
        }

        /// <summary>
        /// There is no reverse mapping from a label to a section name, so this always throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
