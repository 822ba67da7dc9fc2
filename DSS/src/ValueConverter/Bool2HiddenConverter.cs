/*
 * Maps a bool to a WPF Visibility for data bindings and back, using Hidden so the hidden element
 * still keeps its layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DSS.ValueConverter
{
    /// <summary>
    /// 功能介绍：
    /// true --> Hidden; false --> Visible
    /// </summary>
    public sealed class Bool2HiddenConverter : IValueConverter
    {
        /// <summary>
        /// The unboxing cast throws for null or non-bool input.
        /// </summary>
        public object Convert(object obj, Type targetType, object parameter, CultureInfo culture)=>
            !(bool)obj ? Visibility.Visible : Visibility.Hidden;

        /// <summary>
        /// Only Hidden converts back to true; both Visible and Collapsed give false.
        /// </summary>
        public object ConvertBack(object obj, Type targetType, object parameter, CultureInfo culture)=>
            (Visibility)obj == Visibility.Hidden;
    }
}
