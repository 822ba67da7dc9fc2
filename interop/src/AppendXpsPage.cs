/*
 * Builds a new XPS file at the target path by merging two existing documents. The paths arrive
 * through static fields as native null-terminated character pointers. Run clears m_succeeded,
 * deletes any existing target, and hands each input name to Module1.AddXPSDocuments to fill one
 * shared FixedDocumentSequence. It then serializes that sequence into a freshly created package.
 * Exceptions are swallowed, so m_succeeded, set only after the package closes without error, is
 * the caller's only result.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Collections.Generic;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Windows.Documents;
using System.Windows.Documents.Serialization;

public class AppendXpsPage
{
    /// <summary>
    /// Each pointer must reference a null-terminated UTF-16 string before Run; new string(char*)
    /// reads up to the first null character.
    /// </summary>
    public unsafe static char * m_targetDocument;
    public unsafe static char * m_leadDocument;
    public unsafe static char * m_sourceDocument;
    public static bool m_succeeded;

    [STAThread]
    public unsafe static void Run()
    {
        List<string> ListOfDocNames      = null;
        FixedDocumentSequence seqNew     = null;
        XpsDocument           xpsDocument  = null;
        Package package        = null;

        m_succeeded = false;
        try
        {
            if (File.Exists(new string(m_targetDocument)))
            { 
                File.Delete(new string(m_targetDocument));
            }
            ListOfDocNames = new List<string>();
            // The list order, source before lead, decides the order in which each name is handed
            // to Module1.AddXPSDocuments for the same sequence.
            ListOfDocNames.Add(new string(m_sourceDocument));
            ListOfDocNames.Add(new string(m_leadDocument));
            package = Package.Open(new string(m_targetDocument), FileMode.Create);
            try
            {
                xpsDocument = new XpsDocument(package);
                seqNew = new FixedDocumentSequence();
                foreach (string strTitle in ListOfDocNames)
                {
                    Module1.AddXPSDocuments(strTitle, seqNew);
                }

                XpsDocumentWriter xpsWriter = XpsDocument.CreateXpsDocumentWriter(xpsDocument);
                xpsWriter.Write(seqNew);
                xpsDocument.Close();
            }
            finally
            {
                // The target is closed even when the merge fails, so it is not left open.
                package.Close();
            }
            m_succeeded = true;
        }//try
        catch (System.Exception)
        {

        }
    }//Run
}//AppendXpsPage
