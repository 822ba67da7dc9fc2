/*
 * Opens the XPS file read-only and counts pages from 1 across every document in its sequence. When
 * the running count equals m_pageNumber, that page is laid out at its own size and rendered into a
 * bitmap scaled by the resolution factors. The bitmap is then encoded as PNG into
 * m_pszTempFileName, which is created or overwritten. The loops keep running after the match, so
 * later pages are loaded but not rendered. The document is closed in the finally block on both the
 * success and failure paths.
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
/// Renders one page of an XPS file to a PNG. Inputs are static fields set before Run is called; a
/// failure clears m_succeeded for the caller.
/// </summary>
public class XpsLoad
{
    public static string m_pszTempFileName;
    public static string m_pszFile;
    public static double m_XResFactor;
    public static double m_YResFactor;
    public static int m_pageNumber;
    public static bool m_succeeded;

    [STAThread]
    public static void Run()
    {
        XpsDocument doc = null;

        m_succeeded = false;
        try
        {
            FixedPage fixedPage = null;

            double width=0;
            double height=0;
            doc = new XpsDocument(m_pszFile, FileAccess.Read);
            FixedDocumentSequence docSeq = doc.GetFixedDocumentSequence();

            int i = 0;
            foreach (DocumentReference docRef in docSeq.References)
            {
                FixedDocument fixedDocument = docRef.GetDocument(false);
                
                foreach (var pageContent in fixedDocument.Pages)
                {
                    // The counter spans document boundaries: with two documents of three pages
                    // each, m_pageNumber 5 selects the second page of the second document.
                    i = i + 1;
                    if (i == m_pageNumber)
                    {
                        fixedPage = pageContent.GetPageRoot(false);
                        width = fixedPage.Width;
                        height = fixedPage.Height;

                        Rect r = new Rect();
                        r.Height = height;
                        r.Width = width;
                        // Arranging the page in a rectangle of its own width and height at the
                        // origin lays it out before it is drawn into the bitmap.
                        fixedPage.Arrange(r);
                        
                        PixelFormat format = default(PixelFormat);
                        RenderTargetBitmap renderTargetBitmap;

                        // A page of 816 by 1056 units with both factors at 2.0 gives a 1632 by
                        // 2112 pixel bitmap at 192 DPI, so the page fills the bitmap at twice the
                        // detail; the int cast drops any fractional pixel.
                        renderTargetBitmap = new RenderTargetBitmap(
                                     (int)(width * m_XResFactor),
                                     (int)(height * m_YResFactor),
                                     96 * m_XResFactor,
                                     96 * m_YResFactor, format);

                        renderTargetBitmap.Render(fixedPage);
                        {//scoping
                            PngBitmapEncoder pngEncoder = new PngBitmapEncoder();
                            pngEncoder.Frames.Add(BitmapFrame.Create((BitmapSource)renderTargetBitmap));

                            using (FileStream fs = new FileStream(m_pszTempFileName, FileMode.Create, FileAccess.Write))
                            {
                                pngEncoder.Save(fs);
                                fs.Close();
                            }
                        }//scoping
                    }
                }
            }
            // This point is also reached when no page matched m_pageNumber, for example a number
            // of zero or one past the last page; in that case no PNG is written.
            m_succeeded = true;
        }//try
        catch (System.Exception)
        {

        }
        finally
        {
            // The document is closed even when rendering fails, so the file is not left open.
            if (doc != null)
            {
                doc.Close();
            }
        }
    }
}
