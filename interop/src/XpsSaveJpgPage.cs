/*
 * Builds an XPS package by hand through the low-level writer interfaces: one fixed document
 * sequence holding one document, one page and one JPEG image resource. Module1 helpers copy the
 * image bytes into the resource stream and produce the page markup. Each writer is then committed
 * from the innermost part outward. Any existing file at m_fileName is deleted first, and
 * m_succeeded is set only when no exception occurred.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;
using System.Xml;


/// <summary>
/// Creates an XPS file of one page that shows a JPEG image.
/// </summary>

public class XpsSaveJpgPage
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
        XpsDocument xpsDocument = null;
        IXpsFixedDocumentSequenceWriter fixedDocumentSequenceWriter = null;
        IXpsFixedDocumentWriter fixedDocumentWriter = null;
        IXpsFixedPageWriter fixedPageWriter = null;
        XpsImage image = null;

        m_succeeded = false;
        try
        {
            if (File.Exists(m_fileName))
            {
                File.Delete(m_fileName);
            }
            xpsDocument = new XpsDocument(m_fileName, FileAccess.ReadWrite);
            try
            {
                fixedDocumentSequenceWriter = xpsDocument.AddFixedDocumentSequence();
                fixedDocumentWriter = fixedDocumentSequenceWriter.AddFixedDocument();
                fixedPageWriter = fixedDocumentWriter.AddFixedPage();
                image = fixedPageWriter.AddImage(XpsImageType.JpegImageType);
                // A zero DPI on either axis falls back to 150 before being passed on. The fallback
                // is written into the static field itself, so it stays in place for later calls
                // that do not reset the field.
                if (0 == m_xDPI)
                {
                    m_xDPI = 150;
                }
                if (0 == m_yDPI)
                {
                    m_yDPI = 150;
                }
                Module1.WriteStream(image.GetStream(), m_imageFile);
                Module1.WritePageContent(fixedPageWriter.XmlWriter, image, m_imageWidth, m_imageHeight, m_xDPI, m_yDPI, m_bUseImageDPI);

                // Commits run from image to sequence, the reverse of the Add order, so each part
                // is finished before the part that contains it.
                image.Commit();
                fixedPageWriter.Commit();
                fixedDocumentWriter.Commit();
                fixedDocumentSequenceWriter.Commit();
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
}//XpsSaveJpgPage
