/*
 * Removes one page from an existing XPS file in place by deleting its part and rewriting the fixed
 * document markup without it. Run opens the package read-write and walks the pages of
 * FixedDocuments[0] only. It deletes the part of any page whose PageNumber equals m_pageToRemove
 * and records a PageContent element for every other page in an in-memory FixedDocument. That
 * markup then replaces the stream of the fixed document part. Errors are swallowed, and
 * m_succeeded becomes true only after the package closes.
 */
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
        IXpsFixedDocumentSequenceReader fixedDocumentSequenceReader = null;
        IXpsFixedDocumentReader fixedDocumentReader = null;
        MemoryStream memoryStream = null;
        XmlTextWriter writer = null;
        IXpsFixedPageReader page = null;
        byte[] documentBytes = null;

        PackagePart documentPart = null;
        Stream partStream = null;
        
        m_succeeded = false;
        try
        {
            content = Package.Open(m_FileName, FileMode.Open, FileAccess.ReadWrite);
            xpsDocument = new XpsDocument(content);
            fixedDocumentSequenceReader = xpsDocument.FixedDocumentSequenceReader;

            // Only the first fixed document of the sequence is examined; pages in any later
            // document are left as they are.
            fixedDocumentReader = fixedDocumentSequenceReader.FixedDocuments[0];

            memoryStream = new MemoryStream();
            writer = new XmlTextWriter(memoryStream, System.Text.Encoding.UTF8);
            writer.WriteStartDocument();
            writer.WriteStartElement("FixedDocument", "http://schemas.microsoft.com/xps/2005/06");
            for (int i = 0; i < fixedDocumentReader.FixedPages.Count; i++)
            {
                page = (IXpsFixedPageReader)fixedDocumentReader.FixedPages[i];
                // For three pages where only the second page's PageNumber matches, the second
                // page's part is deleted and the rewritten markup lists the first and third page
                // URIs; with no match, nothing is deleted and every page is listed again.
                if (m_pageToRemove == page.PageNumber)
                {
                    content.DeletePart(page.Uri);
                }
                else
                {
                    writer.WriteStartElement("PageContent");
                    writer.WriteAttributeString("Source", page.Uri.ToString());
                    writer.WriteEndElement();
                }
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();

            documentBytes = memoryStream.ToArray();

            documentPart = content.GetPart(fixedDocumentReader.Uri);
            // FileMode.Create truncates the existing part stream, so the new markup replaces the
            // old content instead of overwriting only its first bytes.
            partStream = documentPart.GetStream(FileMode.Create);
            partStream.Write(documentBytes, 0, documentBytes.Length);
            partStream.Close();
            content.Close();
            m_succeeded = true;
        }//try
        catch (System.Exception)
        {

        }

    }//Run
}//RemoveXpsPage
