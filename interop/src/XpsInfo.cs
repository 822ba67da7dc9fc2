/// <summary>
/// Finds one page's size and the page count of an XPS file and writes them through native int
/// pointers. The constructor stores the caller's three output pointers in static fields, and
/// m_pszFile and m_pageNumber are static too, so every input must be set before Run is started. Run
/// opens the file read-only, walks every page of every document counting from 1, and writes the
/// width and height of the page whose count equals m_pageNumber, truncated to int (816.5 gives
/// 816), then the total. m_succeeded is cleared on entry and set only after the total is written,
/// so any exception leaves it false.
/// </summary>
public class XpsInfo
{
	public static string m_pszFile;

	public static int m_pageNumber;

	public static unsafe int* m_pImageWidth;

	public static unsafe int* m_pImageHeight;

	public static unsafe int* m_pTotalPages;

	public static bool m_succeeded;

	public unsafe XpsInfo(int* pnWidth, int* pnHeight, int* pnTotalPages)
	{
		m_pImageWidth = pnWidth;
		m_pImageHeight = pnHeight;
		m_pTotalPages = pnTotalPages;
	}

	[System.STAThread]
	public static unsafe void Run()
	{
		System.Windows.Xps.Packaging.XpsDocument xpsDoc = null;
		System.Windows.Documents.FixedDocumentSequence fixedDocSeq = null;
		System.Windows.Documents.DocumentReference xpsDocRef = null;
		System.Windows.Documents.FixedDocument fixedDoc = null;
		System.Collections.Generic.IEnumerator<System.Windows.Documents.DocumentReference> xpsDocRefEnumerator = null;
		System.Collections.Generic.IEnumerator<System.Windows.Documents.PageContent> pageContentEnumerator = null;
		System.Windows.Documents.PageContent pageContent = null;
		System.Windows.Documents.FixedPage fixedPage = null;

		m_succeeded = false;
		try {
			double w = 0.0;
			double h = 0.0;

			xpsDoc = new System.Windows.Xps.Packaging.XpsDocument(m_pszFile, System.IO.FileAccess.Read);
			fixedDocSeq = xpsDoc.GetFixedDocumentSequence();

			int pageCounter = 0;
			xpsDocRefEnumerator = fixedDocSeq.References.GetEnumerator();
			try {
				while (xpsDocRefEnumerator.MoveNext()) {
					xpsDocRef = xpsDocRefEnumerator.Current;

					fixedDoc = xpsDocRef.GetDocument(false);

					pageContentEnumerator = fixedDoc.Pages.GetEnumerator();

					try {
						while (pageContentEnumerator.MoveNext()) {
							pageContent = pageContentEnumerator.Current;

							fixedPage = pageContent.GetPageRoot(false);

							w = fixedPage.Width;
							h = fixedPage.Height;

							pageCounter++;

							if (pageCounter == m_pageNumber) {
								*m_pImageWidth = (int)w;
								*m_pImageHeight = (int)h;
							}
						}
					}

					finally {
						if (pageContentEnumerator != null) {
							pageContentEnumerator.Dispose();
						}
					}
				}

			}

			finally {
				if (xpsDocRefEnumerator != null) {
					xpsDocRefEnumerator.Dispose();
				}
			}

			*m_pTotalPages = pageCounter;
			m_succeeded = true;
		} catch (System.Exception) {
		} finally {
			// The document is closed even when reading fails, so the file is not left open.
			if (xpsDoc != null) {
				xpsDoc.Close();
			}
		}
	}
}
