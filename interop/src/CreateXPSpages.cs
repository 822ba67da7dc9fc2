using System;
using System.IO;
using System.IO.Packaging;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;

/// <summary>
/// Builds a new XPS file from pages of two existing documents via a visuals collator; the paths
/// arrive as null-terminated char pointers.
/// </summary>
public class CreateXPSpages
{
    public unsafe static char * m_targetDocument;
    public unsafe static char * m_leadDocument;
    public unsafe static char * m_origDocument;
    public static int m_pageNumber;
    public static bool m_succeeded;

    [STAThread]
    public unsafe static void Run()
    {
        Package package             = null;
        XpsDocument xpsDocument     = null;
        XpsDocumentWriter xpsWriter = null;
        SerializerWriterCollator collator = null;
        int result = 0;

        m_succeeded = false;
        try
        {
            //Create the target file
            package = Package.Open( new string( m_targetDocument), FileMode.Create, FileAccess.ReadWrite );

            try
            {
                xpsDocument = new XpsDocument( package );
                xpsWriter = System.Windows.Xps.Packaging.XpsDocument.CreateXpsDocumentWriter(xpsDocument);

                // Get the DocumentCollator
                collator = (SerializerWriterCollator)xpsWriter.CreateVisualsCollator();
                // Every visual written between BeginBatchWrite and EndBatchWrite goes into the same
                // target document, so EndBatchWrite must run before the document is closed.
                collator.BeginBatchWrite();

                //Append the lead and original document pages to the target document
                result = Module1.AddXPSDocument(m_leadDocument, m_origDocument, m_pageNumber, collator);
                collator.EndBatchWrite();

                //Close the document; the package is closed below even when writing fails
                xpsDocument.Close();
            }
            finally
            {
                package.Close();
            }
            // A page that could not be added fails the whole job.
            m_succeeded = (result == 1);
        }//try
        catch (System.Exception)
        {

        }
    }//Run
}//CreateXPSpages
