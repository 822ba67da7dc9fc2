/*
 * Wraps an image Uri in a BitmapImage and returns an ImageBrush that paints it, so a Uri can be
 * bound to a Brush property.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace DSS.ValueConverter
{
    class Uri2ImageBrush : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object obj, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A value that is not a Uri becomes null here, and the BitmapImage constructor then
            // throws ArgumentNullException.
            Uri image = obj as Uri;
            BitmapImage bi = new BitmapImage(image);
            ImageBrush brush = new ImageBrush(bi);
            return brush;
        }

        public object ConvertBack(object obj, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null rather than throwing, so a two-way binding gets nothing back.
            return null;
        }

        #endregion
    }
}
