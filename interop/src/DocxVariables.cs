using System.IO;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;

/// <summary>
/// The state of one DOCX being written, kept alive between native calls by the GCHandle that
/// DocXInteropWriterInit hands out. The int flags are 0 or 1, as the native side keeps them.
/// </summary>
internal class DocxVariables {
	internal FileStream DocXFileStream;
	internal WordprocessingDocument Document;
	/// <summary>
	/// Writes word/document.xml; w:document and w:body stay open until the document is closed.
	/// </summary>
	internal XmlTextWriter MainPartWriter;
	/// <summary>
	/// The number of image parts added so far; the newest one's relationship id is
	/// "rId" + (iImageId - 1).
	/// </summary>
	internal int iImageId;
	/// <summary>
	/// The z-index of the last shape written.
	/// </summary>
	internal int iObjectId;
	internal int bFirstPage;
	internal int bPageEmpty;
	internal int b1stParagraph;
	internal int bParagraphOpened;
	internal int pRGBPalette;
	/// <summary>
	/// The image id of each hatch style's pattern part, 0 until that style is first used.
	/// </summary>
	internal int[] arrHatchIds;
	internal uint uPageWidth;
	internal uint uPageHeight;
	internal double dFactor;
	internal int xDpi;
	internal int yDpi;
}
