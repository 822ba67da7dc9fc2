/*
 * Loads the image named by m_imageFile into a WPF Image, places it on a FixedPage, and writes that
 * page as the only content of a new XPS file at m_fileName, replacing any existing file. The page
 * size comes from the static fields. With m_bUseImageDPI nonzero, pixel sizes are converted to
 * 96-per-inch units using the image DPI. Otherwise the pixel counts are used directly, and the
 * Image is sized to match the page. m_succeeded is set only when no exception occurred.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;

/// <summary>
/// Creates an XPS file of one page that shows an image.
/// </summary>

public class SaveXpsPngPage
{
    public static string m_fileName;
    public static string m_imageFile;
    public static int m_imageWidth;
    public static int m_imageHeight;
    public static int m_xDPI;
    public static int m_yDPI;
    public static int m_bUseImageDPI;
    public static bool m_succeeded;

    [STAThread]
    public static void Run()
    {
        BitmapImage        bmpImage = null;
        Image              myImage = null;
        XpsDocument        xpsDocument = null;
        XpsDocumentWriter  docWriter = null;
        FixedPage          page = null;

        m_succeeded = false;
        try
        {
            bmpImage = new BitmapImage();
            bmpImage.BeginInit();
            // The Uri(string) constructor needs an absolute path or URI; a relative string throws,
            // and the exception ends in the catch with m_succeeded still false.
            bmpImage.UriSource = new Uri(m_imageFile);
            bmpImage.EndInit();
            myImage = new Image();

            myImage.Source = bmpImage;

            if (File.Exists(m_fileName))
            {
                File.Delete(m_fileName);
            }
            xpsDocument = new XpsDocument(m_fileName, FileAccess.ReadWrite);
            try
            {
                docWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                page = new FixedPage();
                if (0 != m_bUseImageDPI)
                {
                    // The double cast keeps the division in floating point: 1000 pixels at 300 DPI
                    // is 3.33 inches, giving 1000/300*96 = 320 units, where integer division would
                    // give 3*96 = 288.
                    page.Width = (m_imageWidth / (double)m_xDPI) * 96.0;
                    page.Height = (m_imageHeight / (double)m_yDPI) * 96.0;
                }
                else
                {
                    // In this branch the pixel counts are used as page units, and the Image is
                    // given the same size; Stretch.Fill then scales the bitmap to exactly that
                    // box.
                    page.Width = m_imageWidth;
                    page.Height = m_imageHeight;
                    myImage.Width = m_imageWidth;
                    myImage.Height = m_imageHeight;
                }
                myImage.Stretch = Stretch.Fill;
                page.Children.Add(myImage);
                myImage.Stretch = Stretch.Fill;
                docWriter.Write(page);
            }
            finally
            {
                // The package is closed even when writing fails, so the file is not left open.
                xpsDocument.Close();
            }
            m_succeeded = true;

        }//try
        catch (System.Exception)
        {

        }
    }//run
}//SaveXpsPngPage
