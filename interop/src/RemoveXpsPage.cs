using System;
using System.Text;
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
/// Rewrites the first fixed document of an XPS file without one page.
/// </summary>
public class RemoveXpsPage
{
    public static string m_FileName;
    public static int m_pageToRemove;
    public static bool m_succeeded;

    [STAThread]
    public static void Run()
    {
        Package content = null;
        XpsDocument xpsDocument = null;
        IXpsFixedDocumentSequenceReader fixedDocumentSequenceReader1 = null;
        IXpsFixedDocumentReader fixedDocumentReader = null;
        MemoryStream memoryStream1 = null;
        XmlTextWriter w = null;
        IXpsFixedPageReader page = null;
        byte[] zz = null;

        PackagePart part1 = null;
        Stream s2 = null;
        
        m_succeeded = false;
        try
        {
            content = Package.Open(m_FileName, FileMode.Open, FileAccess.ReadWrite);
            xpsDocument = new XpsDocument(content);
            fixedDocumentSequenceReader1 = xpsDocument.FixedDocumentSequenceReader;

            int i1 = fixedDocumentSequenceReader1.FixedDocuments.Count;
            // Only the first document is changed; a page number in any later document is never
            // removed.
            fixedDocumentReader = fixedDocumentSequenceReader1.FixedDocuments[0];

            memoryStream1 = new MemoryStream();
            w = new XmlTextWriter(memoryStream1, System.Text.Encoding.UTF8);
            w.WriteStartDocument();
            w.WriteStartElement("FixedDocument", "http://schemas.microsoft.com/xps/2005/06");
            for (int i = 0; i < fixedDocumentReader.FixedPages.Count; i++)
            {
                page = (IXpsFixedPageReader)fixedDocumentReader.FixedPages[i];
                // Matching is on the reader's PageNumber, and every page with that number is
                // dropped.
                if (m_pageToRemove == page.PageNumber)
                {
                    // The page part is deleted while the new page list is built, so it is gone
                    // even if the rewrite later fails.
                    content.DeletePart(page.Uri);
                }
                else
                {
                    // Remaining pages keep their order and part URIs; anything else the old
                    // document part held is not copied.
                    w.WriteStartElement("PageContent");
                    w.WriteAttributeString("Source", page.Uri.ToString());
                    w.WriteEndElement();
                }
            }
            w.WriteEndElement();
            w.WriteEndDocument();
            w.Flush();
            w.Close();

            zz = memoryStream1.ToArray();

            part1 = content.GetPart(fixedDocumentReader.Uri);
            // FileMode.Create truncates the old document part before the new list is written.
            s2 = part1.GetStream(FileMode.Create);
            s2.Write(zz, 0, zz.Length);
            s2.Close();
            content.Close();
            m_succeeded = true;
        }//try
        catch (System.Exception)
        {

        }

    }//Run
}//RemoveXpsPage
