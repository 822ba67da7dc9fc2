/*
 * Turns drawing calls that pass unmanaged pointers into a WordprocessingML package streamed as
 * XML, and passes a parallel set of XPS calls to an XPSVariables object. Each Init method keeps
 * its state object alive with a normal GCHandle and writes the handle's value through the caller's
 * pointer. Later calls turn that value back into the object, and the Close methods free it. A DOCX
 * caller inits, then sets page dimensions, which fix the dFactor and DPI that every pixel
 * conversion uses, then starts pages, draws and closes. Paragraph flags and the object and image
 * counters on DocxVariables decide where each shape, run or image lands.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Xml;

internal partial class Module1 {
	/// <summary>
	/// Cdecl import of the C runtime's sin, which takes radians. SuppressUnmanagedCodeSecurity,
	/// here and on the other imports, skips the per-call stack walk for the unmanaged code
	/// permission.
	/// </summary>
	[DllImport("msvcrt", CallingConvention=CallingConvention.Cdecl, EntryPoint="sin", SetLastError=true), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public extern static double sin(double x);

	/// <summary>
	/// C runtime labs, reached through the abs wrapper. Its C argument is a long, which is 32 bits
	/// on Windows, so the int signature lines up with it.
	/// </summary>
	[DllImport("msvcrt", SetLastError=true, EntryPoint="labs", CallingConvention=CallingConvention.Cdecl), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public extern static int labs(int n);

	/// <summary>
	/// Wide-character Win32 DeleteFile. It takes a null-terminated UTF-16 path and returns nonzero
	/// on success or zero on failure. SetLastError=true lets Marshal.GetLastWin32Error read the
	/// failure code.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), DllImport("kernel32", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern unsafe static int DeleteFileW(char* lpFileName);

	/// <summary>
	/// Secure C runtime wide string copy. destSize counts characters of dest, including room for
	/// the terminator, not bytes.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcrt", CallingConvention=CallingConvention.Cdecl, EntryPoint="wcscpy_s", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern unsafe static int wcscpy_s(char* dest, uint destSize, char* src);

	/// <summary>
	/// StdCall import from the ltkrnu library, unlike the cdecl C runtime imports above. A
	/// mismatched calling convention on these entries would leave the stack unbalanced in a 32-bit
	/// process.
	/// </summary>
	[DllImport("ltkrnu", SetLastError=true, EntryPoint="L_LocalFree", CallingConvention=CallingConvention.StdCall), MethodImpl(MethodImplOptions.Unmanaged), SuppressUnmanagedCodeSecurity]
	public extern unsafe static void L_LocalFree(void* pMemory, int nLine, char* pszFile);

	/// <summary>
	/// StdCall allocation import from the same library. It takes a count and a size as two separate
	/// arguments, plus the same line and file pair as L_LocalFree, and returns an untyped pointer.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("ltkrnu", CallingConvention=CallingConvention.StdCall, EntryPoint="L_LocalAlloc", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern unsafe static void* L_LocalAlloc(uint uCount, uint uSize, int nLine, char* pszFile);

	/// <summary>
	/// Wide-path save used by DocXInteropWriterImage, which treats a return of 1 as success. Any
	/// other return is handed back unchanged to that method's caller.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("ltkrnu", CallingConvention=CallingConvention.StdCall, EntryPoint="L_SaveBitmap", SetLastError=true)]
	public extern unsafe static int L_SaveBitmap(char* pszFile, _BITMAPHANDLE* pBitmap, int nFormat, int nBitsPerPixel, int nQFactor, _SAVEFILEOPTION* pSaveOptions);

	/// <summary>
	/// Copy routine behind all three MemoryCopy overloads. Each overload forwards its count
	/// unchanged, so nothing in this file scales the count by an element size.
	/// </summary>
	[DllImport("ltkrnu", CallingConvention=CallingConvention.StdCall, EntryPoint="L_MemoryCopy", SetLastError=true), SuppressUnmanagedCodeSecurity, MethodImpl(MethodImplOptions.Unmanaged)]
	public extern unsafe static void* L_MemoryCopy(void* pDest, void* pSrc, uint uCount);

	/// <summary>
	/// Cdecl import of the C runtime's cos, which takes radians.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcrt", CallingConvention=CallingConvention.Cdecl, EntryPoint="cos", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern static double cos(double x);

	/// <summary>
	/// Win32 GetTempFileName. With uUnique 0 it creates an empty, uniquely named file in lpPathName
	/// and writes that file's full path into lpTempFileName, which must hold 260 characters. It
	/// returns 0 on failure.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig), DllImport("kernel32", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern unsafe static uint GetTempFileNameW(char* lpPathName, char* lpPrefixString, uint uUnique, char* lpTempFileName);

	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
	public extern unsafe static uint GetEnvironmentVariableW(char* lpName, char* lpBuffer, uint nSize);

	/// <summary>
	/// ANSI variant of DeleteFile, taking a null-terminated path in the system code page.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("kernel32", CallingConvention=CallingConvention.StdCall, EntryPoint="DeleteFileA", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern unsafe static int DeleteFileA(sbyte* lpFileName);

	/// <summary>
	/// ANSI-path counterpart of L_SaveBitmap, taking the ANSI save-options structure in place of
	/// the wide one.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("ltkrnu", CallingConvention=CallingConvention.StdCall, EntryPoint="L_SaveBitmapA", SetLastError=true)]
	public extern unsafe static int L_SaveBitmapA(sbyte* pszFile, _BITMAPHANDLE* pBitmap, int nFormat, int nBitsPerPixel, int nQFactor, _SAVEFILEOPTIONA* pSaveOptions);

	/// <summary>
	/// Secure C runtime narrow string copy. destSize counts bytes of dest, including the
	/// terminator.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged), DllImport("msvcrt", CallingConvention=CallingConvention.Cdecl, EntryPoint="strcpy_s", SetLastError=true), SuppressUnmanagedCodeSecurity]
	public extern unsafe static int strcpy_s(sbyte* dest, uint destSize, sbyte* src);

	#region GetTempFileName

	/// <summary>
	/// Forwards straight to the wide import, so the return is the Win32 one: the length of the
	/// name, or 0 on failure.
	/// </summary>
	internal unsafe static uint GetTempFileName(char* lpPathName, char* lpPrefixString, uint uUnique, char* lpTempFileName) {
		return GetTempFileNameW(lpPathName, lpPrefixString, uUnique, lpTempFileName);
	}

	#endregion

	#region DeleteFile

	/// <summary>
	/// Forwards to DeleteFileW. DocXInteropWriterImage calls it in finally, so the temporary JPEG
	/// is removed whether or not the save and embed worked.
	/// </summary>
	internal unsafe static int DeleteFile(char* lpFileName) {
		return DeleteFileW(lpFileName);
	}

	#endregion

	#region abs

	/// <summary>
	/// Routes int absolute value through the C runtime labs.
	/// </summary>
	internal static int abs(int _X) {
		return labs(_X);
	}

	#endregion

	#region XpsInteropWriterInit

	/// <summary>
	/// Creates the XPS state and hands back a handle. Only pszFile is checked: a null path returns
	/// -13 and leaves *pXpsHandle untouched. The result is 1 unless an exception is thrown, and
	/// then it is -30. The value CallAction returns plays no part in it.
	/// </summary>
	internal unsafe static int XpsInteropWriterInit(void** pXpsHandle, sbyte* pszFile, char* pwszPrinter) {
		XPSVariables xpsvariables = null;
		int result;
		try {
			if (pszFile == null) {
				result = -13;
			}
			else {
				xpsvariables = new XPSVariables();
				// Parameters is a list kept on the object and reused by every call. Each call
				// therefore clears it, then adds its own pointers in a fixed order, so no pointer
				// from an earlier call is left behind.
				xpsvariables.Parameters.Clear();
				xpsvariables.Parameters.Add(new IntPtr(pszFile));
				xpsvariables.CallAction(XPSVariables.MyAction.DoInitAction);
				// A Normal handle keeps the object reachable between calls even though no managed
				// reference holds it. Without it the garbage collector could reclaim the object
				// before the next call.
				GCHandle gchandle = GCHandle.Alloc(xpsvariables, GCHandleType.Normal);
				// The caller keeps the handle's value, not the object's address. It is written as
				// a 32-bit int into *pXpsHandle, and every later call rebuilds the GCHandle from
				// it with FromIntPtr.
				IntPtr ptr = GCHandle.ToIntPtr(gchandle);
				*(int*)pXpsHandle = (int)((void*)ptr);
				result = 1;
			}
		}
		catch (Exception)
		{
			result = -30;
		}
		return result;
	}
	#endregion

	#region XpsInteropStartNewpage

	/// <summary>
	/// Starts an XPS page for the source rectangle. Both pointers must be non-null, or -13 is
	/// returned. The action's own return value is passed back, and -310 only when it throws.
	/// </summary>
	internal unsafe static int XpsInteropStartNewpage(void* pXpsHandle, tagRECT* pSrcDimension) {
		XPSVariables xpsvariables = null;
		int result;
		if (pSrcDimension == null || pXpsHandle == null) {
			result = -13;
		}
		else {
			// Rebuilds the GCHandle from the value XpsInteropWriterInit stored. pXpsHandle must
			// therefore be that value, and XpsInteropWriterClose must not yet have freed it.
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pXpsHandle));
			xpsvariables = gchandle.Target as XPSVariables;
			try {
				xpsvariables.Parameters.Clear();
				xpsvariables.Parameters.Add(new IntPtr(pSrcDimension));
				result = xpsvariables.CallAction(XPSVariables.MyAction.DoStartNewpageAction);
				return result;
			}
			catch (Exception)
			{
				result = -310;
			}
		}
		return result;
	}
	#endregion

	#region XpsInteropWriterClose

	/// <summary>
	/// Ends the XPS output. The finally block closes both events and frees the handle even when the
	/// close action throws, so the handle is dead afterwards whatever the result. A thrown
	/// exception gives 0.
	/// </summary>
	internal unsafe static int XpsInteropWriterClose(void* pXpsHandle) {
		XPSVariables xpsvariables = null;
		int result;
		if (pXpsHandle == null) {
			result = -13;
		}
		else {
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pXpsHandle));
			xpsvariables = gchandle.Target as XPSVariables;
			try {
				// The close action takes no parameters, but the list is still cleared so that no
				// pointer from the last drawing call remains in it.
				xpsvariables.Parameters.Clear();
				result = xpsvariables.CallAction(XPSVariables.MyAction.DoCloseAction);
			}
			catch (Exception)
			{
				result = 0;
			}
			finally
			{
				xpsvariables.MainEvent.Close();
				xpsvariables.ThreadEvent.Close();
				gchandle.Free();
			}
		}
		return result;
	}
	#endregion

	#region XpsInteropWriterLine

	/// <summary>
	/// Draws an XPS line. The handle and both points must be non-null, or -13 is returned. pPen is
	/// not checked, and a null pen goes in as IntPtr.Zero. Any exception yields 0.
	/// </summary>
	internal unsafe static int XpsInteropWriterLine(void* pXpsHandle, tagPOINT* pPt1, tagPOINT* pPt2, tagLOGPEN* pPen) {
		XPSVariables xpsvariables = null;
		int result;
		if (pXpsHandle == null) {
			result = -13;
		}
		else if (pPt1 == null || pPt2 == null) {
			result = -13;
		}
		else {
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pXpsHandle));
			xpsvariables = gchandle.Target as XPSVariables;
			try {
				xpsvariables.Parameters.Clear();
				xpsvariables.Parameters.Add(new IntPtr(pPt1));
				xpsvariables.Parameters.Add(new IntPtr(pPt2));
				xpsvariables.Parameters.Add(new IntPtr(pPen));
				result = xpsvariables.CallAction(XPSVariables.MyAction.DoLineAction);
			}
			catch (Exception)
			{
				result = 0;
			}
		}
		return result;
	}
	#endregion

	#region XpsInteropWriterRectangle

	/// <summary>
	/// Same pattern as the line call, with a fourth parameter, pBrush. It is not checked either,
	/// and travels as IntPtr.Zero when null.
	/// </summary>
	internal unsafe static int XpsInteropWriterRectangle(void* pXpsHandle, tagPOINT* pPt1, tagPOINT* pPt2, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		XPSVariables xpsvariables = null;
		int result;
		if (pXpsHandle == null) {
			result = -13;
		}
		else if (pPt1 == null || pPt2 == null) {
			result = -13;
		}
		else {
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pXpsHandle));
			xpsvariables = gchandle.Target as XPSVariables;
			try {
				xpsvariables.Parameters.Clear();
				xpsvariables.Parameters.Add(new IntPtr(pPt1));
				xpsvariables.Parameters.Add(new IntPtr(pPt2));
				xpsvariables.Parameters.Add(new IntPtr(pPen));
				xpsvariables.Parameters.Add(new IntPtr(pBrush));
				result = xpsvariables.CallAction(XPSVariables.MyAction.DoRectangleAction);
			}
			catch (Exception)
			{
				result = 0;
			}
		}
		return result;
	}
	#endregion

	#region MemoryCopy

	/// <summary>
	/// Palette-entry overload. count is forwarded as is.
	/// </summary>
	internal unsafe static void MemoryCopy(tagRGBQUAD* dest, tagRGBQUAD* src, uint count) {
		L_MemoryCopy(dest, src, count);
	}

	/// <summary>
	/// Copies from a wide buffer into a narrow one as raw memory, with no character conversion.
	/// count is forwarded as is.
	/// </summary>
	internal unsafe static void MemoryCopy(sbyte* dest, char* src, uint count) {
		L_MemoryCopy(dest, src, count);
	}
	#endregion

	#region DocXInteropWriterInit

	/// <summary>
	/// Creates the DOCX state. It opens the file, creates the package and its main part, and writes
	/// the XML declaration and the namespaced w:document and w:body start tags. Both elements are
	/// left open for the drawing calls and for DocXInteropWriterClose. A null path returns -13 and
	/// writes no handle. Any exception returns -1490.
	/// </summary>
	internal unsafe static int DocXInteropWriterInit(void** pDocXHandle, sbyte* pszFile, char* pwszPrinter) {
		DocxVariables docxVariables = null;
		string path = null;
		try
		{
			int result;
			if (pszFile == null)
			{
				result = -13;
			}
			else
			{
				docxVariables = new DocxVariables();
				// Image ids start at 0. Each embedded picture or hatch bitmap increments iImageId
				// first and uses iImageId - 1 in its relationship id, so the first part added is
				// rId0.
				docxVariables.iImageId = 0;
				// bFirstPage and bPageEmpty start at 1, so the first DocXInteropStartNewpage
				// writes no section break ahead of any content.
				docxVariables.bFirstPage = 1;
				docxVariables.bPageEmpty = 1;
				docxVariables.pRGBPalette = 0;
				// Six zeroed slots, one per hatch style 0 to 5. Zero means that style's bitmap is
				// not in the package yet, which WriteHatchStyle checks through GetHatchId.
				docxVariables.arrHatchIds = new int[6];
				// Both paragraph flags start clear. The first inline text therefore opens a
				// paragraph with first-paragraph properties, and the first picture gets a
				// paragraph of its own.
				docxVariables.b1stParagraph = 0;
				docxVariables.bParagraphOpened = 0;
				// The path is read as a null-terminated string in the system ANSI code page.
				// FileMode.Create replaces any existing file of that name.
				path = new string(pszFile);
				docxVariables.DocXFileStream = new FileStream(path, FileMode.Create);
				// The package is built over the open FileStream and is saved into it when
				// DocXInteropWriterClose disposes the document.
				docxVariables.Document = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Create(docxVariables.DocXFileStream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document);
				docxVariables.Document.AddMainDocumentPart();
				// All body markup goes through this one XmlTextWriter on the main part's stream.
				// Every writer method adds to the same open element tree and must leave it
				// balanced.
				docxVariables.MainPartWriter = new XmlTextWriter(docxVariables.Document.MainDocumentPart.GetStream(), System.Text.Encoding.UTF8);
				// true writes standalone="yes" in the XML declaration.
				docxVariables.MainPartWriter.WriteStartDocument(true);
				docxVariables.MainPartWriter.WriteStartElement("w:document");
				// The prefixes are declared as plain attributes on the root. Every later prefixed
				// name written as a single string, such as w:p, v:oval or wp:inline, falls inside
				// their scope.
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:ve", "http://schemas.openxmlformats.org/markup-compatibility/2006");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:o", "urn:schemas-microsoft-com:office:office");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:v", "urn:schemas-microsoft-com:vml");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:w10", "urn:schemas-microsoft-com:office:word");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
				docxVariables.MainPartWriter.WriteAttributeString("xmlns:wne", "http://schemas.microsoft.com/office/word/2006/wordml");
				docxVariables.MainPartWriter.WriteStartElement("w:body");
				// A Normal GCHandle keeps the state reachable between calls. Its value is stored
				// as a 32-bit int at pDocXHandle, and FromIntPtr turns it back into the object in
				// every later call.
				GCHandle gchandle = GCHandle.Alloc(docxVariables, GCHandleType.Normal);
				IntPtr ptr = GCHandle.ToIntPtr(gchandle);
				*(int*)pDocXHandle = (int)((void*)ptr);
				result = 1;
			}
			return result;
		}
		catch (Exception)
		{
			// The handle is written only as the last step, so an exception anywhere earlier leaves
			// *pDocXHandle as the caller set it.
			return -1490;
		}
	}
	#endregion

	#region DocXInteropSetPageDimensions

	/// <summary>
	/// Sets page size and scale. Both pointers are required, or -13 is returned. nXDPI and nYDPI
	/// are stored and used by every later pixel conversion, so this call belongs before any drawing
	/// call. Any exception gives -310.
	/// </summary>
	internal unsafe static int DocXInteropSetPageDimensions(void* pDocXHandle, tagRECT* pSrcDimension, int nXDPI, int nYDPI) {
		DocxVariables docxVariables = null;
		int result;
		try
		{
			if (pSrcDimension == null || pDocXHandle == null)
			{
				result = -13;
			}
			else
			{
				GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
				// A handle to an object of another type makes the as-cast give null. The next
				// field access then throws, and the result is -310.
				docxVariables = gchandle.Target as DocxVariables;
				// Page size comes from right minus left and bottom minus top of the source
				// rectangle. The width also has 10 added before any scaling.
				docxVariables.uPageWidth = (uint)(pSrcDimension->right - pSrcDimension->left + 10);
				docxVariables.uPageHeight = (uint)(pSrcDimension->bottom - pSrcDimension->top);
				// dFactor is reset to 1 on every call, so the scaling depends only on this
				// rectangle.
				docxVariables.dFactor = 1.0;
				docxVariables.xDpi = nXDPI;
				docxVariables.yDpi = nYDPI;
				// A page longer than 22 inches on either axis is scaled down, with its larger
				// pixel side set to 22 inches at that axis' DPI. Take 300 dpi and a 0..8000 by
				// 0..5000 rectangle: width 8010, height 5000, and the width exceeds 6600. So
				// dFactor = 6600 / 8010 ≈ 0.824, the height becomes 4119 and the width 6600.
				if (docxVariables.uPageHeight > 22.0 * nYDPI || docxVariables.uPageWidth > 22.0 * nXDPI)
				{
					if (docxVariables.uPageHeight > docxVariables.uPageWidth)
					{
						double maxSide = nYDPI * 22;
						docxVariables.dFactor = maxSide / docxVariables.uPageHeight;
						// The uint cast truncates the scaled side. dFactor also multiplies every
						// coordinate in the conversion helpers, so shapes shrink by the same ratio
						// as the page.
						docxVariables.uPageWidth = (uint)(docxVariables.uPageWidth * docxVariables.dFactor);
						docxVariables.uPageHeight = (uint)maxSide;
					}
					else
					{
						double maxSide = nXDPI * 22;
						docxVariables.dFactor = maxSide / docxVariables.uPageWidth;
						docxVariables.uPageHeight = (uint)(docxVariables.uPageHeight * docxVariables.dFactor);
						docxVariables.uPageWidth = (uint)maxSide;
					}
				}
				result = 1;
			}
		}
		catch (Exception)
		{
			result = -310;
		}
		return result;
	}
	#endregion

	#region DocXInteropStartNewpage

	/// <summary>
	/// Begins a new page. A failed section write is returned as is, before the flags are reset. Any
	/// exception gives -310.
	/// </summary>
	internal unsafe static int DocXInteropStartNewpage(void* pDocXHandle) {
		DocxVariables docxVariables = null;
		int result = 1;
		try
		{
			if (pDocXHandle == null)
			{
				result = -13;
			}
			else
			{
				GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
				docxVariables = gchandle.Target as DocxVariables;
				// On the first call both flags still hold 1 from init, so nothing is written. On
				// every later call bFirstPage is 0, and WritePageProperties ends the previous page
				// with a section-break paragraph carrying its size.
				if (docxVariables.bFirstPage == 0 || docxVariables.bPageEmpty == 0)
				{
					result = WritePageProperties(docxVariables);
					if (result != 1)
					{
						return result;
					}
				}
				// Clearing the paragraph flags makes the new page's first inline text open a
				// paragraph with first-paragraph indent and spacing again.
				docxVariables.bFirstPage = 0;
				docxVariables.b1stParagraph = 0;
				docxVariables.bParagraphOpened = 0;
			}
		}
		catch (Exception)
		{
			result = -310;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterPolyline

	/// <summary>
	/// Writes an open VML polyline inside a picture run. Coordinates go from pixels to points using
	/// dFactor and the per-axis DPI. Returns -13 for bad arguments, 0 on an exception, else 1.
	/// </summary>
	internal unsafe static int DocXInteropWriterPolyline(void* pDocXHandle, tagPOINT* pPoints, uint uPointCount, tagLOGPEN* pPen) {
		DocxVariables docxVariables = null;
		uint pointIndex;
		string points = null;
		string[] styleParts = null;
		string style = null;
		int result;
		try
		{
			// A polyline needs at least two points, and a polygon at least three.
			if (pPoints == null || uPointCount < 2U || pDocXHandle == null)
			{
				result = -13;
			}
			else
			{
				GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
				docxVariables = gchandle.Target as DocxVariables;
				BeginPicture(docxVariables);
				docxVariables.MainPartWriter.WriteStartElement("v:polyline");
				styleParts = new string[4];
				styleParts[0] = "position:absolute;";
				styleParts[1] = "z-index:";
				// Each shape that increments iObjectId gets a higher z-index than every shape
				// before it, so later drawings stack on top. Polygons and rectangles use -1
				// instead.
				docxVariables.iObjectId++;
				styleParts[2] = Convert.ToString(docxVariables.iObjectId);
				styleParts[3] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
				style = string.Concat(styleParts);
				docxVariables.MainPartWriter.WriteAttributeString("style", style);
				// The points attribute is a flat comma list of x,y pairs in points. At 300 dpi and
				// dFactor 1, pixels (0,0) and (300,150) give "0pt,0pt,72pt,36pt". The first pair
				// ends with a comma, the loop adds one between later pairs, and none follows the
				// last.
				points = Convert.ToString(PixelsToPoints(pPoints->x, docxVariables.dFactor, docxVariables.xDpi)) + "pt," + Convert.ToString(PixelsToPoints(pPoints->y, docxVariables.dFactor, docxVariables.yDpi)) + "pt,";
				for (pointIndex = 1U; pointIndex < uPointCount; pointIndex++)
				{
					points = points + Convert.ToString(PixelsToPoints(pPoints[pointIndex].x, docxVariables.dFactor, docxVariables.xDpi)) + "pt," + Convert.ToString(PixelsToPoints(pPoints[pointIndex].y, docxVariables.dFactor, docxVariables.yDpi)) + "pt";
					if (pointIndex < uPointCount - 1U)
					{
						points += ",";
					}
				}
				docxVariables.MainPartWriter.WriteAttributeString("points", points);
				// Stroke colour and weight are attributes of the shape element itself. They must
				// be written before WritePenStyle adds its v:stroke child, because XmlTextWriter
				// throws if an attribute follows child content.
				if (pPen != null)
				{
					int penWidth;
					// The stroke weight is the larger of the pen width's two components, converted
					// with the horizontal DPI.
					if (pPen->lopnWidth.x > pPen->lopnWidth.y)
					{
						penWidth = pPen->lopnWidth.x;
					}
					else
					{
						penWidth = pPen->lopnWidth.y;
					}
					// The pen colour stores red in the low byte. Swapping the low and
					// high bytes gives RRGGBB order for the hex string, so 0x000000FF becomes
					// 0xFF0000 and is written as "#ff0000".
					docxVariables.MainPartWriter.WriteAttributeString("strokecolor", "#" + ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
					// A pen width of 3 px at 300 dpi and dFactor 1 gives strokeweight "0.72pt".
					docxVariables.MainPartWriter.WriteAttributeString("strokeweight", Convert.ToString(PixelsToPoints(penWidth, docxVariables.dFactor, docxVariables.xDpi)) + "pt");
				}
				// A polyline is never filled, whatever pen is given.
				docxVariables.MainPartWriter.WriteAttributeString("filled", "false");
				// WritePenStyle does nothing when pPen is null, so a penless polyline gets no
				// v:stroke child.
				WritePenStyle(docxVariables, pPen);
				docxVariables.MainPartWriter.WriteEndElement();
				// Ending the shape before EndPicture keeps the nesting w:r, w:pict, v:polyline
				// balanced.
				EndPicture(docxVariables);
				result = 1;
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterPolygon

	/// <summary>
	/// Writes a closed outline as a VML polyline, filled when a brush is given. Three points are
	/// needed, or -13 is returned. Any exception gives 0.
	/// </summary>
	internal unsafe static int DocXInteropWriterPolygon(void* pDocXHandle, tagPOINT* pPoints, uint uPointCount, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		DocxVariables docxVariables = null;
		string points = null;
		string[] closingParts = null;
		uint pointIndex;
		string[] styleParts = null;
		string style = null;
		int result;
		try
		{
			if (pPoints == null || uPointCount < 3U || pDocXHandle == null)
			{
				result = -13;
			}
			else
			{
				GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
				docxVariables = gchandle.Target as DocxVariables;
				BeginPicture(docxVariables);
				docxVariables.MainPartWriter.WriteStartElement("v:polyline");
				styleParts = new string[4];
				styleParts[0] = "position:absolute;";
				styleParts[1] = "z-index:";
				// z-index -1, with iObjectId left untouched, places every polygon below the shapes
				// that take positive z-indices.
				styleParts[2] = Convert.ToString(-1);
				styleParts[3] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
				style = string.Concat(styleParts);
				docxVariables.MainPartWriter.WriteAttributeString("style", style);
				points = Convert.ToString(PixelsToPoints(pPoints->x, docxVariables.dFactor, docxVariables.xDpi)) + "pt," + Convert.ToString(PixelsToPoints(pPoints->y, docxVariables.dFactor, docxVariables.yDpi)) + "pt,";
				for (pointIndex = 1U; pointIndex < uPointCount; pointIndex++)
				{
					points = points + Convert.ToString(PixelsToPoints(pPoints[pointIndex].x, docxVariables.dFactor, docxVariables.xDpi)) + "pt," + Convert.ToString(PixelsToPoints(pPoints[pointIndex].y, docxVariables.dFactor, docxVariables.yDpi)) + "pt";
					if (pointIndex < uPointCount - 1U)
					{
						points += ",";
					}
				}
				// The outline is closed by appending the first point when the last differs. At 300
				// dpi, (0,0),(300,0),(0,300) becomes "0pt,0pt,72pt,0pt,0pt,72pt,0pt,0pt". A list
				// already ending on its start point is left as is.
				if (pPoints[uPointCount - 1U].x != pPoints->x || pPoints[uPointCount - 1U].y != pPoints->y)
				{
					closingParts = new string[6];
					closingParts[0] = points;
					closingParts[1] = ",";
					closingParts[2] = Convert.ToString(PixelsToPoints(pPoints->x, docxVariables.dFactor, docxVariables.xDpi));
					closingParts[3] = "pt,";
					closingParts[4] = Convert.ToString(PixelsToPoints(pPoints->y, docxVariables.dFactor, docxVariables.yDpi));
					closingParts[5] = "pt";
					points = string.Concat(closingParts);
				}
				docxVariables.MainPartWriter.WriteAttributeString("points", points);
				if (pPen != null)
				{
					int penWidth;
					if (pPen->lopnWidth.x > pPen->lopnWidth.y)
					{
						penWidth = pPen->lopnWidth.x;
					}
					else
					{
						penWidth = pPen->lopnWidth.y;
					}
					docxVariables.MainPartWriter.WriteAttributeString("strokecolor", "#" + ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
					docxVariables.MainPartWriter.WriteAttributeString("strokeweight", Convert.ToString(PixelsToPoints(penWidth, docxVariables.dFactor, docxVariables.xDpi)) + "pt");
				}
				// filled depends only on whether a brush is given. WriteBrushStyle then adds a
				// v:fill child unless the brush style is 1.
				if (pBrush != null)
				{
					docxVariables.MainPartWriter.WriteAttributeString("filled", "true");
				}
				else
				{
					docxVariables.MainPartWriter.WriteAttributeString("filled", "false");
				}
				// Both style children follow all of the element's attributes. Brush before pen
				// gives v:fill, then v:stroke.
				WriteBrushStyle(docxVariables, pBrush);
				WritePenStyle(docxVariables, pPen);
				docxVariables.MainPartWriter.WriteEndElement();
				EndPicture(docxVariables);
				result = 1;
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterEllipse

	/// <summary>
	/// Only the handle is validated here. WriteEllipse checks the centre and radii and returns -13
	/// itself.
	/// </summary>
	internal unsafe static int DocXInteropWriterEllipse(void* pDocXHandle, tagPOINT* pCenter, uint uXRadius, uint uYRadius, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		int result;
		if (pDocXHandle == null)
		{
			result = -13;
		}
		else
		{
			DocxVariables docxVariables = null;
			try
			{
				GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
				docxVariables = gchandle.Target as DocxVariables;
				result = WriteEllipse(docxVariables, pCenter, uXRadius, uYRadius, pPen, pBrush);
			}
			catch (Exception)
			{
				result = 0;
			}
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterLine

	/// <summary>
	/// Writes a VML line between two points. The three pointers are required, or -13 is returned.
	/// pPen may be null. Any exception gives 0, otherwise 1.
	/// </summary>
	internal unsafe static int DocXInteropWriterLine(void* pDocXHandle, tagPOINT* pStartPoint, tagPOINT* pEndPoint, tagLOGPEN* pPen) {
		DocxVariables docxVariables = null;
		string[] parts = null;
		int result = 1;
		string style = null;
		string from = null;
		try
		{
			if (pStartPoint == null || pEndPoint == null || pDocXHandle == null)
			{
				return -13;
			}
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
			docxVariables = gchandle.Target as DocxVariables;
			parts = new string[3];
			parts[0] = "position:absolute;z-index:";
			docxVariables.iObjectId++;
			parts[1] = Convert.ToString(docxVariables.iObjectId);
			parts[2] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
			style = string.Concat(parts);
			// A fresh four-slot array is reused for both endpoints. (600,300) at 300 dpi and
			// dFactor 1 gives "144pt,72pt".
			parts = new string[4];
			parts[0] = Convert.ToString(PixelsToPoints(pStartPoint->x, docxVariables.dFactor, docxVariables.xDpi));
			parts[1] = "pt,";
			parts[2] = Convert.ToString(PixelsToPoints(pStartPoint->y, docxVariables.dFactor, docxVariables.yDpi));
			parts[3] = "pt";
			from = string.Concat(parts);
			parts[0] = Convert.ToString(PixelsToPoints(pEndPoint->x, docxVariables.dFactor, docxVariables.xDpi));
			parts[1] = "pt,";
			parts[2] = Convert.ToString(PixelsToPoints(pEndPoint->y, docxVariables.dFactor, docxVariables.yDpi));
			parts[3] = "pt";
			string to = string.Concat(parts);
			BeginPicture(docxVariables);
			docxVariables.MainPartWriter.WriteStartElement("v:line");
			docxVariables.MainPartWriter.WriteAttributeString("style", style);
			docxVariables.MainPartWriter.WriteAttributeString("from", from);
			docxVariables.MainPartWriter.WriteAttributeString("to", to);
			if (pPen != null)
			{
				int penWidth;
				if (pPen->lopnWidth.x > pPen->lopnWidth.y)
				{
					penWidth = pPen->lopnWidth.x;
				}
				else
				{
					penWidth = pPen->lopnWidth.y;
				}
				docxVariables.MainPartWriter.WriteAttributeString("strokecolor", "#" + ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
				docxVariables.MainPartWriter.WriteAttributeString("strokeweight", Convert.ToString(PixelsToPoints(penWidth, docxVariables.dFactor, docxVariables.xDpi)) + "pt");
			}
			WritePenStyle(docxVariables, pPen);
			docxVariables.MainPartWriter.WriteEndElement();
			EndPicture(docxVariables);
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterRectangle

	/// <summary>
	/// Writes a VML rectangle from two opposite corners. The three pointers are required, or -13 is
	/// returned. Any exception gives 0.
	/// </summary>
	internal unsafe static int DocXInteropWriterRectangle(void* pDocXHandle, tagPOINT* pStartPoint, tagPOINT* pEndPoint, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		DocxVariables docxVariables = null;
		string[] styleParts = null;
		int left;
		int top;
		int width;
		int height;
		int result = 1;
		string style = null;
		try
		{
			if (pStartPoint == null || pEndPoint == null || pDocXHandle == null)
			{
				return -13;
			}
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
			docxVariables = gchandle.Target as DocxVariables;
			// The corners may come in any order. Start (400,100) and end (100,300) give left 100,
			// top 100, width 300 and height 200. At 300 dpi those become margin-left 24pt,
			// margin-top 24pt, width 72pt and height 48pt.
			left = pStartPoint->x < pEndPoint->x ? pStartPoint->x : pEndPoint->x;
			top = pStartPoint->y < pEndPoint->y ? pStartPoint->y : pEndPoint->y;
			width = (pStartPoint->x > pEndPoint->x ? pStartPoint->x : pEndPoint->x) - left;
			height = (pStartPoint->y > pEndPoint->y ? pStartPoint->y : pEndPoint->y) - top;
			styleParts = new string[11];
			styleParts[0] = "position:absolute;margin-left:";
			styleParts[1] = Convert.ToString(PixelsToPoints(left, docxVariables.dFactor, docxVariables.xDpi));
			styleParts[2] = "pt;margin-top:";
			styleParts[3] = Convert.ToString(PixelsToPoints(top, docxVariables.dFactor, docxVariables.yDpi));
			styleParts[4] = "pt;width:";
			styleParts[5] = Convert.ToString(PixelsToPoints(width, docxVariables.dFactor, docxVariables.xDpi));
			styleParts[6] = "pt;height:";
			styleParts[7] = Convert.ToString(PixelsToPoints(height, docxVariables.dFactor, docxVariables.yDpi));
			styleParts[8] = "pt;z-index:";
			// Like polygons, rectangles take z-index -1 and leave iObjectId unchanged.
			styleParts[9] = Convert.ToString(-1);
			styleParts[10] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
			style = string.Concat(styleParts);
			BeginPicture(docxVariables);
			docxVariables.MainPartWriter.WriteStartElement("v:rect");
			docxVariables.MainPartWriter.WriteAttributeString("style", style);
			if (pPen != null)
			{
				int penWidth;
				if (pPen->lopnWidth.x > pPen->lopnWidth.y)
				{
					penWidth = pPen->lopnWidth.x;
				}
				else
				{
					penWidth = pPen->lopnWidth.y;
				}
				docxVariables.MainPartWriter.WriteAttributeString("strokecolor", "#" + ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
				docxVariables.MainPartWriter.WriteAttributeString("strokeweight", Convert.ToString(PixelsToPoints(penWidth, docxVariables.dFactor, docxVariables.xDpi)) + "pt");
			}
			if (pBrush != null)
			{
				docxVariables.MainPartWriter.WriteAttributeString("filled", "true");
			}
			else
			{
				docxVariables.MainPartWriter.WriteAttributeString("filled", "false");
			}
			WriteBrushStyle(docxVariables, pBrush);
			WritePenStyle(docxVariables, pPen);
			docxVariables.MainPartWriter.WriteEndElement();
			EndPicture(docxVariables);
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterArc

	/// <summary>
	/// Writes an unfilled VML arc on the circle of radius uRadius around pCenter. A null centre or
	/// handle, or a zero radius, returns -13. Any exception gives 0.
	/// </summary>
	internal unsafe static int DocXInteropWriterArc(void* pDocXHandle, tagPOINT* pCenter, uint uRadius, double StartAngle, double SweepAngle, tagLOGPEN* pPen) {
		DocxVariables docxVariables = null;
		string[] styleParts = null;
		int result = 1;
		string style = null;
		int diameter;
		int top;
		int left;
		double endAngle;
		try
		{
			if (pCenter == null || uRadius == 0U || pDocXHandle == null)
			{
				return -13;
			}
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
			docxVariables = gchandle.Target as DocxVariables;
			endAngle = StartAngle + SweepAngle;
			// The bounding square runs from centre minus radius to centre plus radius. Centre
			// (600,600) and radius 150 give left and top 450 and a 300 px side.
			left = pCenter->x - (int)uRadius;
			top = pCenter->y - (int)uRadius;
			diameter = (int)uRadius * 2;
			styleParts = new string[11];
			styleParts[0] = "position:absolute;margin-left:";
			styleParts[1] = Convert.ToString(PixelsToPoints(left, docxVariables.dFactor, docxVariables.xDpi));
			styleParts[2] = "pt;margin-top:";
			styleParts[3] = Convert.ToString(PixelsToPoints(top, docxVariables.dFactor, docxVariables.yDpi));
			styleParts[4] = "pt;width:";
			styleParts[5] = Convert.ToString(PixelsToPoints(diameter, docxVariables.dFactor, docxVariables.xDpi));
			styleParts[6] = "pt;height:";
			styleParts[7] = Convert.ToString(PixelsToPoints(diameter, docxVariables.dFactor, docxVariables.yDpi));
			styleParts[8] = "pt;z-index:";
			docxVariables.iObjectId++;
			styleParts[9] = Convert.ToString(docxVariables.iObjectId);
			styleParts[10] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
			style = string.Concat(styleParts);
			BeginPicture(docxVariables);
			docxVariables.MainPartWriter.WriteStartElement("v:arc");
			docxVariables.MainPartWriter.WriteAttributeString("style", style);
			// Angles are written as 90 minus the caller's value. StartAngle 0 and SweepAngle 90
			// give startangle 90 and endangle 0, with no further normalising here.
			docxVariables.MainPartWriter.WriteAttributeString("startangle", Convert.ToString(90.0 - StartAngle));
			docxVariables.MainPartWriter.WriteAttributeString("endangle", Convert.ToString(90.0 - endAngle));
			// The arc is always unfilled, and no brush parameter exists.
			docxVariables.MainPartWriter.WriteAttributeString("filled", "false");
			if (pPen != null)
			{
				int penWidth;
				if (pPen->lopnWidth.x > pPen->lopnWidth.y)
				{
					penWidth = pPen->lopnWidth.x;
				}
				else
				{
					penWidth = pPen->lopnWidth.y;
				}
				docxVariables.MainPartWriter.WriteAttributeString("strokecolor", "#" + ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
				docxVariables.MainPartWriter.WriteAttributeString("strokeweight", Convert.ToString(PixelsToPoints(penWidth, docxVariables.dFactor, docxVariables.xDpi)) + "pt");
			}
			WritePenStyle(docxVariables, pPen);
			docxVariables.MainPartWriter.WriteEndElement();
			EndPicture(docxVariables);
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterText

	/// <summary>
	/// nTextType chooses the writer: 0 inline text in the page's paragraphs (WriteInlineText), 1 a
	/// text box at pRef (WriteTextBox), 2 a frame at pRef (WriteTextFrame).
	/// </summary>
	internal unsafe static int DocXInteropWriterText(void* pDocXHandle, char* pwszText, tagPOINT* pRef, tagLOGFONTA* pFont, tagLOGPEN* pPen, tagLOGBRUSH* pBrush, int* pSpacing, double dX, double dY, double dXOffset, int nBaseLine1, int nBaseLine2, int nTextType) {
		// Text and handle are required, or -13 is returned. pRef is checked only by the box and
		// frame writers. Any exception gives 0.
		DocxVariables docxVariables = null;
		int result;
		try
		{
			if (pwszText == null || pDocXHandle == null)
			{
				result = -13;
			}
			else
			{
				GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
				docxVariables = gchandle.Target as DocxVariables;
				// Any nTextType other than 0 or 1 takes the frame branch, not only 2.
				if (nTextType == 0)
				{
					result = WriteInlineText(docxVariables, pwszText, pFont, pPen, pBrush, pSpacing, dX, dY, dXOffset, nBaseLine1, nBaseLine2);
				}
				else if (nTextType == 1)
				{
					result = WriteTextBox(docxVariables, pwszText, pRef, pFont, pPen, pBrush, pSpacing);
				}
				else
				{
					// The frame is a paragraph of its own, so an open one is ended first.
					EndOpenParagraph(docxVariables);
					result = WriteTextFrame(docxVariables, pwszText, pRef, pFont, pPen, pBrush, pSpacing, dX, dY, nBaseLine1, nBaseLine2);
				}
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterImage

	/// <summary>
	/// prcTarget holds left, top, width and height. The 24-bit bitmap is saved as a JPEG to a
	/// temporary file, added as the image part that WriteInlineImage or WriteFloatingImage
	/// (bFloating) refers to, and the file is deleted again.
	/// </summary>
	internal unsafe static int DocXInteropWriterImage(void* pDocXHandle, _BITMAPHANDLE* pBitmap, tagRECT* prcTarget, int bFloating) {
		// A null handle, bitmap or target returns -13 before the try, so no temporary file is
		// made.
		DocxVariables docxVariables = null;
		// 260 characters is the buffer size that GetTempFileNameW needs for the path it writes.
		char* pwszTempFile = stackalloc char[260];
		int result;
		if (pDocXHandle == null || pBitmap == null || prcTarget == null)
		{
			return -13;
		}
		try
		{
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
			docxVariables = gchandle.Target as DocxVariables;
			// fixed pins the managed temp-path string and prefix while the native call reads them.
			// With uUnique 0 the call creates the file. If it fails, the method returns 0, and
			// finally still runs.
			fixed (char* pwszTempPath = Path.GetTempPath(), pwszPrefix = "dcx")
			{
				if (GetTempFileName(pwszTempPath, pwszPrefix, 0U, pwszTempFile) == 0U)
				{
					return 0;
				}
			}
			// 10 is the JPEG format; a quality factor of 2 keeps the most detail.
			result = L_SaveBitmap(pwszTempFile, pBitmap, 10, 24, 2, null);
			if (result == 1)
			{
				// iImageId is raised first, so the relationship id is rId followed by the new
				// value minus 1. WriteInlineImage and WriteFloatingImage use the same iImageId - 1
				// to point at this part, so nothing may add another image in between.
				docxVariables.iImageId++;
				// The saved JPEG is streamed into a new image part. The file stream is disposed
				// before finally deletes the file, so no open handle of ours blocks the delete.
				using (FileStream stream = new FileStream(new string(pwszTempFile), FileMode.Open, FileAccess.Read))
				{
					docxVariables.Document.MainDocumentPart.AddImagePart(DocumentFormat.OpenXml.Packaging.ImagePartType.Jpeg, "rId" + Convert.ToString(docxVariables.iImageId - 1)).FeedData(stream);
				}
				// Any paragraph left open by inline text is ended first, so the image sits in a
				// paragraph of its own in both branches.
				EndOpenParagraph(docxVariables);
				// A floating image needs its paragraph and run made here, because
				// WriteFloatingImage writes only w:drawing. WriteInlineImage opens and closes its
				// own paragraph and run.
				if (bFloating != 0)
				{
					BeginParagraph(docxVariables);
					docxVariables.MainPartWriter.WriteStartElement("w:r");
					result = WriteFloatingImage(docxVariables, prcTarget);
					docxVariables.MainPartWriter.WriteEndElement();
					EndParagraph(docxVariables);
				}
				else
				{
					result = WriteInlineImage(docxVariables, prcTarget);
				}
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		finally
		{
			DeleteFile(pwszTempFile);
		}
		return result;
	}
	#endregion

	#region DocXInteropWriterClose

	/// <summary>
	/// Ends the document: an open paragraph, the final section, w:body and w:document; adds the
	/// theme part, then saves the package and closes the file. The handle is freed in finally even
	/// when closing fails, so it must not be used again.
	/// </summary>
	internal unsafe static int DocXInteropWriterClose(void* pDocXHandle) {
		DocxVariables docxVariables = null;
		int result;
		if (pDocXHandle == null)
		{
			result = -13;
		}
		else
		{
			// The handle must be the value DocXInteropWriterInit stored and not yet freed.
			GCHandle gchandle = GCHandle.FromIntPtr(new IntPtr(pDocXHandle));
			docxVariables = gchandle.Target as DocxVariables;
			try
			{
				// The open paragraph must end before the final w:sectPr, which sits directly in
				// w:body after all content.
				EndOpenParagraph(docxVariables);
				// Its result, 1 or 0, becomes the return value unless a later step throws or the
				// theme fails.
				result = WriteLastPageProperties(docxVariables);
				// These two ends close w:body and w:document, both open since
				// DocXInteropWriterInit.
				docxVariables.MainPartWriter.WriteEndElement();
				docxVariables.MainPartWriter.WriteEndElement();
				docxVariables.MainPartWriter.WriteEndDocument();
				// Closing the writer flushes the main part's XML before the theme part is added.
				docxVariables.MainPartWriter.Close();
				// The theme part gets its own XmlTextWriter. The a namespace is declared on
				// a:theme, so the raw markup that follows resolves.
				DocumentFormat.OpenXml.Packaging.ThemePart themePart = docxVariables.Document.MainDocumentPart.AddNewPart<DocumentFormat.OpenXml.Packaging.ThemePart>();
				XmlTextWriter themePartWriter = new XmlTextWriter(themePart.GetStream(), System.Text.Encoding.UTF8);
				themePartWriter.WriteStartDocument(true);
				themePartWriter.WriteStartElement("a:theme");
				themePartWriter.WriteAttributeString("xmlns:a", "http://schemas.openxmlformats.org/drawingml/2006/main");
				themePartWriter.WriteAttributeString("name", "Office Theme");
				// A failed theme write only sets the result to 0. The part is still closed and the
				// package saved.
				if (InitializeThemePart(themePartWriter) != 1)
				{
					result = 0;
				}
				themePartWriter.WriteEndElement();
				themePartWriter.WriteEndDocument();
				themePartWriter.Close();
				// Disposing the document saves the package into DocXFileStream. Only then is the
				// file stream closed.
				docxVariables.Document.Dispose();
				docxVariables.DocXFileStream.Close();
			}
			catch (Exception)
			{
				result = 0;
			}
			finally
			{
				gchandle.Free();
			}
		}
		return result;
	}
	#endregion

	#region BeginPicture

	/// <summary>
	/// A VML picture sits in a run: inside the paragraph that inline text left open, or else in a
	/// paragraph of its own. EndPicture closes what this opened while the flag is unchanged.
	/// </summary>
	internal static void BeginPicture(DocxVariables DocXVar) {
		if (DocXVar.bParagraphOpened == 0)
		{
			BeginParagraph(DocXVar);
		}
		// w:pict is left open for the caller's VML element, which must be ended before EndPicture.
		DocXVar.MainPartWriter.WriteStartElement("w:r");
		DocXVar.MainPartWriter.WriteStartElement("w:pict");
	}

	/// <summary>
	/// The two ends close w:pict and w:r in that order. The caller's own VML element must already
	/// be closed, or these ends would close it instead.
	/// </summary>
	internal static void EndPicture(DocxVariables DocXVar) {
		DocXVar.MainPartWriter.WriteEndElement();
		DocXVar.MainPartWriter.WriteEndElement();
		if (DocXVar.bParagraphOpened == 0)
		{
			EndParagraph(DocXVar);
		}
	}
	#endregion

	#region EndOpenParagraph

	/// <summary>
	/// Ends the paragraph that inline text left open, so the next text opens a new one.
	/// </summary>
	internal static void EndOpenParagraph(DocxVariables DocXVar) {
		// b1stParagraph is cleared too. The next inline text then writes first-paragraph
		// properties again: dX indent and dY spacing.
		if (DocXVar.bParagraphOpened != 0)
		{
			EndParagraph(DocXVar);
			DocXVar.bParagraphOpened = 0;
			DocXVar.b1stParagraph = 0;
		}
	}
	#endregion

	#region WritePageProperties

	/// <summary>
	/// Writes a section-break paragraph, a w:p holding w:pPr holding w:sectPr. It ends the page
	/// written so far with that page's size and zero margins. Returns 1, or 0 on an exception.
	/// </summary>
	internal static int WritePageProperties(DocxVariables DocXVar) {
		int result;
		try
		{
			DocXVar.MainPartWriter.WriteStartElement("w:p");
			DocXVar.MainPartWriter.WriteStartElement("w:pPr");
			DocXVar.MainPartWriter.WriteStartElement("w:sectPr");
			DocXVar.MainPartWriter.WriteStartElement("w:pgSz");
			// Width and height are divided by dFactor and multiplied by it again inside
			// PixelsToTwips, so the result is uPageWidth * 1440 / xDpi. A source 0..2540 wide is
			// 2550 px with the added 10. At 300 dpi that is 12240 twips, 8.5 inches.
			DocXVar.MainPartWriter.WriteAttributeString("w:w", Convert.ToString(PixelsToTwips((float)((float)DocXVar.uPageWidth / DocXVar.dFactor), DocXVar.dFactor, DocXVar.xDpi)));
			DocXVar.MainPartWriter.WriteAttributeString("w:h", Convert.ToString(PixelsToTwips((float)((float)DocXVar.uPageHeight / DocXVar.dFactor), DocXVar.dFactor, DocXVar.yDpi)));
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:pgMar");
			// Zero margins make the indents and spacing from SetParagraphProp count from the page
			// edge, in the same frame as the page-relative shapes.
			DocXVar.MainPartWriter.WriteAttributeString("w:top", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:right", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:bottom", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:left", Convert.ToString(0));
			// Header, footer and column spacing are 720 twips, half an inch, scaled by dFactor.
			// The grid line pitch is 360, scaled the same way.
			DocXVar.MainPartWriter.WriteAttributeString("w:header", Convert.ToString(720.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteAttributeString("w:footer", Convert.ToString(720.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteAttributeString("w:gutter", Convert.ToString(0.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:cols");
			DocXVar.MainPartWriter.WriteAttributeString("w:space", Convert.ToString(720.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:docGrid");
			DocXVar.MainPartWriter.WriteAttributeString("w:linePitch", Convert.ToString(360.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteEndElement();
			// Three ends close w:sectPr, w:pPr and w:p.
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteEndElement();
			result = 1;
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteLastPageProperties

	/// <summary>
	/// Writes the body-level w:sectPr for the last page. Unlike WritePageProperties it is not
	/// wrapped in a paragraph, and WordprocessingML needs it as the last child of w:body. That is
	/// why DocXInteropWriterClose calls it just before ending the body.
	/// </summary>
	internal static int WriteLastPageProperties(DocxVariables DocXVar) {
		int result;
		try
		{
			DocXVar.MainPartWriter.WriteStartElement("w:sectPr");
			DocXVar.MainPartWriter.WriteStartElement("w:pgSz");
			DocXVar.MainPartWriter.WriteAttributeString("w:w", Convert.ToString(PixelsToTwips((float)((float)DocXVar.uPageWidth / DocXVar.dFactor), DocXVar.dFactor, DocXVar.xDpi)));
			DocXVar.MainPartWriter.WriteAttributeString("w:h", Convert.ToString(PixelsToTwips((float)((float)DocXVar.uPageHeight / DocXVar.dFactor), DocXVar.dFactor, DocXVar.yDpi)));
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:pgMar");
			DocXVar.MainPartWriter.WriteAttributeString("w:top", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:right", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:bottom", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:left", Convert.ToString(0));
			DocXVar.MainPartWriter.WriteAttributeString("w:header", Convert.ToString(720.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteAttributeString("w:footer", Convert.ToString(720.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteAttributeString("w:gutter", Convert.ToString(0.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:cols");
			DocXVar.MainPartWriter.WriteAttributeString("w:space", Convert.ToString(720.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:docGrid");
			DocXVar.MainPartWriter.WriteAttributeString("w:linePitch", Convert.ToString(360.0 * DocXVar.dFactor));
			DocXVar.MainPartWriter.WriteEndElement();
			// One end closes w:sectPr. w:body stays open for the caller.
			DocXVar.MainPartWriter.WriteEndElement();
			result = 1;
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteInlineText

	/// <summary>
	/// Writes one text run into the current paragraph, opening the paragraph when needed. It then
	/// uses the two baselines to decide whether the next run starts a new paragraph. Returns -13
	/// for null text, 0 on an exception, else 1.
	/// </summary>
	internal unsafe static int WriteInlineText(DocxVariables DocXVar, char* pwszText, tagLOGFONTA* pFont, tagLOGPEN* pPen, tagLOGBRUSH* pBrush, int* pSpacing, double dX, double dY, double dXOffset, int nBaseLine1, int nBaseLine2) {
		int result;
		try
		{
			if (pwszText == null)
			{
				result = -13;
			}
			else
			{
				// b1stParagraph 0 means no paragraph has been started since the page began or
				// since the last EndOpenParagraph.
				if (DocXVar.b1stParagraph == 0)
				{
					BeginParagraph(DocXVar);
					// bFrameText 0 with bFirstPar 1 gives first-line indent dX and space before
					// dY.
					SetParagraphProp(DocXVar, dX, dY, dXOffset, nBaseLine1, nBaseLine2, pFont, 0, 1);
					DocXVar.b1stParagraph = 1;
					DocXVar.bParagraphOpened = 1;
				}
				DocXVar.MainPartWriter.WriteStartElement("w:r");
				AddTextStyle(DocXVar, pFont, pPen, pBrush);
				DocXVar.MainPartWriter.WriteStartElement("w:t");
				// xml:space preserve keeps the run's leading and trailing spaces. WriteString
				// escapes characters such as < and &.
				DocXVar.MainPartWriter.WriteAttributeString("xml:space", "preserve");
				DocXVar.MainPartWriter.WriteString(new string(pwszText));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				// baselineDistance is the absolute difference of the two baselines.
				int baselineDistance;
				if (nBaseLine2 - nBaseLine1 < 0)
				{
					baselineDistance = -(nBaseLine2 - nBaseLine1);
				}
				else
				{
					baselineDistance = nBaseLine2 - nBaseLine1;
				}
				// A jump of more than 3 pixels starts a new paragraph. Baselines 100 and 140
				// differ by 40, so the paragraph is ended and another opened. 100 and 102 stay in
				// the same paragraph, and the next run follows in it.
				if (baselineDistance > 3 && nBaseLine2 != -1)
				{
					if (DocXVar.bParagraphOpened != 0)
					{
						EndParagraph(DocXVar);
						DocXVar.bParagraphOpened = 0;
					}
					BeginParagraph(DocXVar);
					// bFirstPar 0 indents by dXOffset and adds space before only when the baseline
					// test in SetParagraphProp passes.
					SetParagraphProp(DocXVar, dX, dY, dXOffset, nBaseLine1, nBaseLine2, pFont, 0, 0);
					DocXVar.bParagraphOpened = 1;
				}
				else if (nBaseLine2 == -1 && DocXVar.bParagraphOpened != 0)
				{
					EndParagraph(DocXVar);
					DocXVar.bParagraphOpened = 0;
				}
				result = 1;
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteTextBox

	/// <summary>
	/// Writes text in an unbordered, unfilled VML text box at pRef. Text and pRef are required, or
	/// -13 is returned. Any exception gives 0.
	/// </summary>
	internal unsafe static int WriteTextBox(DocxVariables DocXVar, char* pwszText, tagPOINT* pRef, tagLOGFONTA* pFont, tagLOGPEN* pPen, tagLOGBRUSH* pBrush, int* pSpacing) {
		string[] styleParts = null;
		int result;
		string style = null;
		try
		{
			if (pwszText == null || pRef == null)
			{
				result = -13;
			}
			else
			{
				styleParts = new string[8];
				styleParts[0] = "position:absolute;margin-left:";
				styleParts[1] = Convert.ToString(PixelsToPoints(pRef->x, DocXVar.dFactor, DocXVar.xDpi));
				styleParts[2] = "pt;margin-top:";
				styleParts[3] = Convert.ToString(PixelsToPoints(pRef->y, DocXVar.dFactor, DocXVar.yDpi));
				styleParts[4] = "pt;z-index:";
				DocXVar.iObjectId++;
				styleParts[5] = Convert.ToString(DocXVar.iObjectId);
				styleParts[6] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
				// The box has no set width or height. mso-fit-shape-to-text together with
				// mso-wrap-style:none leaves its size to the text.
				styleParts[7] = ";mso-wrap-style:none";
				style = string.Concat(styleParts);
				BeginPicture(DocXVar);
				DocXVar.MainPartWriter.WriteStartElement("v:shape");
				DocXVar.MainPartWriter.WriteAttributeString("style", style);
				DocXVar.MainPartWriter.WriteAttributeString("filled", "f");
				DocXVar.MainPartWriter.WriteAttributeString("stroked", "f");
				DocXVar.MainPartWriter.WriteStartElement("v:textbox");
				DocXVar.MainPartWriter.WriteAttributeString("style", "mso-fit-shape-to-text:t");
				// Zero insets put the text's top-left corner at pRef itself.
				DocXVar.MainPartWriter.WriteAttributeString("inset", "0pt,0pt,0pt,0pt");
				DocXVar.MainPartWriter.WriteStartElement("w:txbxContent");
				// Passing baselines 0 and 0, with the first-paragraph flag held set, keeps
				// WriteInlineText from opening or switching paragraphs for this single run, which
				// goes in the text box's own paragraph.
				BeginParagraph(DocXVar);
				int b1stParagraph = DocXVar.b1stParagraph;
				DocXVar.b1stParagraph = 1;
				WriteInlineText(DocXVar, pwszText, pFont, pPen, pBrush, pSpacing, 0.0, 0.0, 0.0, 0, 0);
				// Restoring b1stParagraph leaves the page's paragraph state as it was. The inner
				// call does not touch bParagraphOpened, so EndPicture closes exactly what
				// BeginPicture opened.
				DocXVar.b1stParagraph = b1stParagraph;
				EndParagraph(DocXVar);
				// Three ends close w:txbxContent, v:textbox and v:shape, in that order.
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				EndPicture(DocXVar);
				result = 1;
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteTextFrame

	/// <summary>
	/// Writes text in a paragraph positioned as a page-anchored frame at pRef. Text and pRef are
	/// required, or -13 is returned. Any exception gives 0, otherwise the result of EndParagraph,
	/// 1.
	/// </summary>
	internal unsafe static int WriteTextFrame(DocxVariables DocXVar, char* pwszText, tagPOINT* pRef, tagLOGFONTA* pFont, tagLOGPEN* pPen, tagLOGBRUSH* pBrush, int* pSpacing, double dX, double dY, int nBaseLine1, int nBaseLine2) {
		int result;
		try
		{
			if (pwszText == null || pRef == null)
			{
				result = -13;
			}
			else
			{
				BeginParagraph(DocXVar);
				// bFrameText 1 gives zero indent and spacing and leaves w:pPr open for the
				// w:framePr that follows.
				SetParagraphProp(DocXVar, dX, dY, 0.0, nBaseLine1, nBaseLine2, pFont, 1, 0);
				DocXVar.MainPartWriter.WriteStartElement("w:framePr");
				DocXVar.MainPartWriter.WriteAttributeString("w:hRule", "auto");
				DocXVar.MainPartWriter.WriteAttributeString("w:vAnchor", "page");
				DocXVar.MainPartWriter.WriteAttributeString("w:hAnchor", "page");
				DocXVar.MainPartWriter.WriteAttributeString("w:dropCap", "margin");
				// The frame position is in twips from the page corner. pRef (600,300) at 300 dpi
				// and dFactor 1 gives w:x 2880 and w:y 1440.
				DocXVar.MainPartWriter.WriteAttributeString("w:x", Convert.ToString(PixelsToTwips(pRef->x, DocXVar.dFactor, DocXVar.xDpi)));
				DocXVar.MainPartWriter.WriteAttributeString("w:y", Convert.ToString(PixelsToTwips(pRef->y, DocXVar.dFactor, DocXVar.yDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				// This end closes the w:pPr that SetParagraphProp left open.
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("w:r");
				AddTextStyle(DocXVar, pFont, pPen, pBrush);
				DocXVar.MainPartWriter.WriteStartElement("w:t");
				DocXVar.MainPartWriter.WriteAttributeString("xml:space", "preserve");
				DocXVar.MainPartWriter.WriteString(new string(pwszText));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				result = EndParagraph(DocXVar);
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region AddTextStyle

	/// <summary>
	/// Writes the run's w:rPr. Each part is optional: no font means no bold, italic, underline,
	/// size or face, and no pen means no w:color. Always returns 1, and exceptions reach the
	/// caller.
	/// </summary>
	internal unsafe static int AddTextStyle(DocxVariables DocXVar, tagLOGFONTA* pFont, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		string fontSize = null;
		DocXVar.MainPartWriter.WriteStartElement("w:rPr");
		if (pFont != null)
		{
			// A weight of 500 or more turns bold on. The italic and underline bytes turn on
			// italic and single underline.
			if (pFont->lfWeight >= 500)
			{
				DocXVar.MainPartWriter.WriteStartElement("w:b");
				DocXVar.MainPartWriter.WriteAttributeString("w:val", "true");
				DocXVar.MainPartWriter.WriteEndElement();
			}
			if (pFont->lfItalic != 0)
			{
				DocXVar.MainPartWriter.WriteStartElement("w:i");
				DocXVar.MainPartWriter.WriteAttributeString("w:val", "true");
				DocXVar.MainPartWriter.WriteEndElement();
			}
			if (pFont->lfUnderline != 0)
			{
				DocXVar.MainPartWriter.WriteStartElement("w:u");
				DocXVar.MainPartWriter.WriteAttributeString("w:val", "single");
				DocXVar.MainPartWriter.WriteEndElement();
			}
			// w:sz is in half-points: height * 2 * 72 * dFactor / xDpi, rounded. A 50 px height at
			// 300 dpi gives 24, that is 12 pt. A negative (character) height counts by its size.
			fontSize = Convert.ToString((int)Math.Round(Math.Abs(pFont->lfHeight) * 2 * 72.0 * DocXVar.dFactor / DocXVar.xDpi));
			DocXVar.MainPartWriter.WriteStartElement("w:sz");
			DocXVar.MainPartWriter.WriteAttributeString("w:val", fontSize);
			DocXVar.MainPartWriter.WriteEndElement();
			DocXVar.MainPartWriter.WriteStartElement("w:rFonts");
			// The face name is read as a null-terminated ANSI string in the system
			// code page. It sets ascii, hAnsi and complex-script fonts alike.
			DocXVar.MainPartWriter.WriteAttributeString("w:ascii", new string(pFont->lfFaceName));
			DocXVar.MainPartWriter.WriteAttributeString("w:hAnsi", new string(pFont->lfFaceName));
			DocXVar.MainPartWriter.WriteAttributeString("w:cs", new string(pFont->lfFaceName));
			DocXVar.MainPartWriter.WriteAttributeString("w:hint", "cs");
			DocXVar.MainPartWriter.WriteEndElement();
		}
		// A colour of 0, black, writes no w:color and leaves the default colour. Other values are
		// byte-swapped to RRGGBB without a leading #, so 0x00336699 becomes 996633.
		if (pPen != null && pPen->lopnColor > 0U)
		{
			DocXVar.MainPartWriter.WriteStartElement("w:color");
			DocXVar.MainPartWriter.WriteAttributeString("w:val", ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
			DocXVar.MainPartWriter.WriteEndElement();
		}
		DocXVar.MainPartWriter.WriteEndElement();
		return 1;
	}
	#endregion

	#region BeginParagraph

	/// <summary>
	/// Opens w:p and leaves it open. The matching EndParagraph is the caller's job, and the
	/// paragraph flags are not changed here.
	/// </summary>
	internal static int BeginParagraph(DocxVariables DocXVar) {
		DocXVar.MainPartWriter.WriteStartElement("w:p");
		return 1;
	}
	#endregion

	#region SetParagraphProp

	/// <summary>
	/// Writes w:pPr with a first-line indent and space before, in twips. bFrameText 1 zeroes both.
	/// Otherwise bFirstPar picks dX or dXOffset for the indent.
	/// </summary>
	internal unsafe static int SetParagraphProp(DocxVariables DocXVar, double dX, double dY, double dXOffset, int nBaseLine1, int nBaseLine2, tagLOGFONTA* pLogFont, int bFrameText, int bFirstPar) {
		DocXVar.MainPartWriter.WriteStartElement("w:pPr");
		DocXVar.MainPartWriter.WriteStartElement("w:ind");
		DocXVar.MainPartWriter.WriteAttributeString("w:left", "0");
		DocXVar.MainPartWriter.WriteAttributeString("w:right", "0.01");
		if (bFrameText != 0)
		{
			DocXVar.MainPartWriter.WriteAttributeString("w:firstLine", "0");
		}
		else if (bFirstPar != 0)
		{
			// dX of 150 px at 300 dpi and dFactor 1 gives firstLine 720, half an inch.
			DocXVar.MainPartWriter.WriteAttributeString("w:firstLine", Convert.ToString(PixelsToTwips((float)dX, DocXVar.dFactor, DocXVar.xDpi)));
		}
		else
		{
			DocXVar.MainPartWriter.WriteAttributeString("w:firstLine", Convert.ToString(PixelsToTwips((float)dXOffset, DocXVar.dFactor, DocXVar.xDpi)));
		}
		DocXVar.MainPartWriter.WriteEndElement();
		DocXVar.MainPartWriter.WriteStartElement("w:spacing");
		DocXVar.MainPartWriter.WriteAttributeString("w:after", "0");
		if (bFrameText != 0)
		{
			DocXVar.MainPartWriter.WriteAttributeString("w:before", "0");
		}
		else if (bFirstPar != 0 || (nBaseLine2 != -1 && (pLogFont != null ? pLogFont->lfHeight : 0) * DocXVar.dFactor + nBaseLine1 - nBaseLine2 > 2.0))
		{
			// Space before is dY for a first paragraph. It is also dY when nBaseLine2 is not -1
			// and font height times dFactor plus nBaseLine1 minus nBaseLine2 exceeds 2. With
			// height 40, dFactor 1 and baselines 100 and 120, that is 20, so dY is used. With 100
			// and 150 it is -10, and space before is 0. A null font counts as height 0.
			DocXVar.MainPartWriter.WriteAttributeString("w:before", Convert.ToString(PixelsToTwips((float)dY, DocXVar.dFactor, DocXVar.yDpi)));
		}
		else
		{
			DocXVar.MainPartWriter.WriteAttributeString("w:before", "0");
		}
		// Single line spacing is 240 (a line's 240ths) with the auto rule.
		DocXVar.MainPartWriter.WriteAttributeString("w:lineRule", "auto");
		DocXVar.MainPartWriter.WriteAttributeString("w:line", "240");
		DocXVar.MainPartWriter.WriteEndElement();
		// A frame's w:framePr goes into this w:pPr, which WriteTextFrame then ends.
		if (bFrameText == 0)
		{
			DocXVar.MainPartWriter.WriteEndElement();
		}
		return 1;
	}
	#endregion

	#region EndParagraph

	/// <summary>
	/// Ends whatever element is open, relying on it being the w:p from BeginParagraph. Always
	/// returns 1.
	/// </summary>
	internal static int EndParagraph(DocxVariables DocXVar) {
		DocXVar.MainPartWriter.WriteEndElement();
		return 1;
	}
	#endregion

	#region WriteInlineImage

	/// <summary>
	/// Writes the image just embedded as an inline w:drawing, in a paragraph and run of its own,
	/// sized from prcTarget. A null target returns -13. An exception returns 0.
	/// </summary>
	internal unsafe static int WriteInlineImage(DocxVariables DocXVar, tagRECT* prcTarget) {
		int result;
		try
		{
			if (prcTarget == null)
			{
				result = -13;
			}
			else
			{
				BeginParagraph(DocXVar);
				DocXVar.MainPartWriter.WriteStartElement("w:r");
				DocXVar.MainPartWriter.WriteStartElement("w:drawing");
				DocXVar.MainPartWriter.WriteStartElement("wp:inline");
				DocXVar.MainPartWriter.WriteAttributeString("distT", "0");
				DocXVar.MainPartWriter.WriteAttributeString("distB", "0");
				DocXVar.MainPartWriter.WriteAttributeString("distL", "0");
				DocXVar.MainPartWriter.WriteAttributeString("distR", "0");
				DocXVar.MainPartWriter.WriteStartElement("wp:extent");
				// The right and bottom fields are used directly as the extent, so they must
				// hold width and height, not the right and bottom edges. A 300 px width at 300 dpi
				// is 914400 EMU.
				DocXVar.MainPartWriter.WriteAttributeString("cx", Convert.ToString(PixelToEMU(prcTarget->right, DocXVar.dFactor, DocXVar.xDpi)));
				DocXVar.MainPartWriter.WriteAttributeString("cy", Convert.ToString(PixelToEMU(prcTarget->bottom, DocXVar.dFactor, DocXVar.yDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:effectExtent");
				// A 19050 EMU effect margin on each side, 1.5 points at 12700 EMU per point.
				DocXVar.MainPartWriter.WriteAttributeString("l", "19050");
				DocXVar.MainPartWriter.WriteAttributeString("t", "19050");
				DocXVar.MainPartWriter.WriteAttributeString("r", "19050");
				DocXVar.MainPartWriter.WriteAttributeString("b", "19050");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:docPr");
				// docPr takes iImageId as its id, while the cNvPr id and the names use iImageId -
				// 1. The blip's r:embed must match the rId that DocXInteropWriterImage gave the
				// image part.
				DocXVar.MainPartWriter.WriteAttributeString("id", Convert.ToString(DocXVar.iImageId));
				DocXVar.MainPartWriter.WriteAttributeString("name", "picture" + Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteAttributeString("descr", "picture" + Convert.ToString(DocXVar.iImageId - 1) + ".jpeg");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:cNvGraphicFramePr");
				DocXVar.MainPartWriter.WriteStartElement("a:graphicFrameLocks");
				// The a and pic namespaces are declared locally on the elements that use them,
				// since the root declares neither prefix.
				DocXVar.MainPartWriter.WriteAttributeString("xmlns:a", "http://schemas.openxmlformats.org/drawingml/2006/main");
				DocXVar.MainPartWriter.WriteAttributeString("noChangeAspect", "1");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:graphic");
				DocXVar.MainPartWriter.WriteAttributeString("xmlns:a", "http://schemas.openxmlformats.org/drawingml/2006/main");
				DocXVar.MainPartWriter.WriteStartElement("a:graphicData");
				DocXVar.MainPartWriter.WriteAttributeString("uri", "http://schemas.openxmlformats.org/drawingml/2006/picture");
				DocXVar.MainPartWriter.WriteStartElement("pic:pic");
				DocXVar.MainPartWriter.WriteAttributeString("xmlns:pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");
				DocXVar.MainPartWriter.WriteStartElement("pic:nvPicPr");
				DocXVar.MainPartWriter.WriteStartElement("pic:cNvPr");
				DocXVar.MainPartWriter.WriteAttributeString("id", Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteAttributeString("name", "picture" + Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("pic:cNvPicPr");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("pic:blipFill");
				DocXVar.MainPartWriter.WriteStartElement("a:blip");
				DocXVar.MainPartWriter.WriteAttributeString("r:embed", "rId" + Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:stretch");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("pic:spPr");
				DocXVar.MainPartWriter.WriteStartElement("a:xfrm");
				DocXVar.MainPartWriter.WriteStartElement("a:off");
				DocXVar.MainPartWriter.WriteAttributeString("x", "0");
				DocXVar.MainPartWriter.WriteAttributeString("y", "0");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:ext");
				DocXVar.MainPartWriter.WriteAttributeString("cx", Convert.ToString(PixelToEMU(prcTarget->right, DocXVar.dFactor, DocXVar.xDpi)));
				DocXVar.MainPartWriter.WriteAttributeString("cy", Convert.ToString(PixelToEMU(prcTarget->bottom, DocXVar.dFactor, DocXVar.yDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:prstGeom");
				DocXVar.MainPartWriter.WriteAttributeString("prst", "rect");
				DocXVar.MainPartWriter.WriteEndElement();
				// The ends from here close, in order, pic:spPr, pic:pic, a:graphicData, a:graphic,
				// wp:inline, w:drawing and w:r. EndParagraph then closes w:p.
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				EndParagraph(DocXVar);
				result = 1;
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteFloatingImage

	/// <summary>
	/// Writes an anchored, page-relative w:drawing placed behind text. The caller supplies the run
	/// and paragraph around it. A null target returns -13. An exception returns 0.
	/// </summary>
	internal unsafe static int WriteFloatingImage(DocxVariables DocXVar, tagRECT* prcTarget) {
		int result;
		try
		{
			if (prcTarget == null)
			{
				result = -13;
			}
			else
			{
				DocXVar.MainPartWriter.WriteStartElement("w:drawing");
				DocXVar.MainPartWriter.WriteStartElement("wp:anchor");
				DocXVar.MainPartWriter.WriteAttributeString("distT", "0");
				DocXVar.MainPartWriter.WriteAttributeString("distB", "0");
				DocXVar.MainPartWriter.WriteAttributeString("distL", "0");
				DocXVar.MainPartWriter.WriteAttributeString("distR", "0");
				DocXVar.MainPartWriter.WriteAttributeString("simplePos", "0");
				DocXVar.MainPartWriter.WriteAttributeString("behindDoc", "1");
				DocXVar.MainPartWriter.WriteAttributeString("locked", "0");
				DocXVar.MainPartWriter.WriteAttributeString("layoutInCell", "1");
				DocXVar.MainPartWriter.WriteAttributeString("allowOverlap", "1");
				// relativeHeight takes iImageId, so each later image stacks above the earlier
				// ones.
				DocXVar.MainPartWriter.WriteAttributeString("relativeHeight", Convert.ToString(DocXVar.iImageId));
				DocXVar.MainPartWriter.WriteStartElement("wp:simplePos");
				DocXVar.MainPartWriter.WriteAttributeString("x", "0");
				DocXVar.MainPartWriter.WriteAttributeString("y", "0");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:positionH");
				DocXVar.MainPartWriter.WriteAttributeString("relativeFrom", "page");
				DocXVar.MainPartWriter.WriteStartElement("wp:posOffset");
				// The horizontal and vertical offsets are page-relative EMU taken from the left and
				// top of the target rectangle.
				DocXVar.MainPartWriter.WriteString(Convert.ToString(PixelToEMU(prcTarget->left, DocXVar.dFactor, DocXVar.xDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:positionV");
				DocXVar.MainPartWriter.WriteAttributeString("relativeFrom", "page");
				DocXVar.MainPartWriter.WriteStartElement("wp:posOffset");
				DocXVar.MainPartWriter.WriteString(Convert.ToString(PixelToEMU(prcTarget->top, DocXVar.dFactor, DocXVar.yDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:extent");
				DocXVar.MainPartWriter.WriteAttributeString("cx", Convert.ToString(PixelToEMU(prcTarget->right, DocXVar.dFactor, DocXVar.xDpi)));
				DocXVar.MainPartWriter.WriteAttributeString("cy", Convert.ToString(PixelToEMU(prcTarget->bottom, DocXVar.dFactor, DocXVar.yDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:effectExtent");
				DocXVar.MainPartWriter.WriteAttributeString("l", "19050");
				DocXVar.MainPartWriter.WriteAttributeString("t", "19050");
				DocXVar.MainPartWriter.WriteAttributeString("r", "19050");
				DocXVar.MainPartWriter.WriteAttributeString("b", "19050");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:wrapSquare");
				DocXVar.MainPartWriter.WriteAttributeString("wrapText", "left");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:docPr");
				DocXVar.MainPartWriter.WriteAttributeString("id", Convert.ToString(DocXVar.iImageId));
				DocXVar.MainPartWriter.WriteAttributeString("name", "picture" + Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteAttributeString("descr", "picture" + Convert.ToString(DocXVar.iImageId - 1) + ".jpeg");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("wp:cNvGraphicFramePr");
				DocXVar.MainPartWriter.WriteStartElement("a:graphicFrameLocks");
				DocXVar.MainPartWriter.WriteAttributeString("xmlns:a", "http://schemas.openxmlformats.org/drawingml/2006/main");
				DocXVar.MainPartWriter.WriteAttributeString("noChangeAspect", "1");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:graphic");
				DocXVar.MainPartWriter.WriteAttributeString("xmlns:a", "http://schemas.openxmlformats.org/drawingml/2006/main");
				DocXVar.MainPartWriter.WriteStartElement("a:graphicData");
				DocXVar.MainPartWriter.WriteAttributeString("uri", "http://schemas.openxmlformats.org/drawingml/2006/picture");
				DocXVar.MainPartWriter.WriteStartElement("pic:pic");
				DocXVar.MainPartWriter.WriteAttributeString("xmlns:pic", "http://schemas.openxmlformats.org/drawingml/2006/picture");
				DocXVar.MainPartWriter.WriteStartElement("pic:nvPicPr");
				DocXVar.MainPartWriter.WriteStartElement("pic:cNvPr");
				DocXVar.MainPartWriter.WriteAttributeString("id", Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteAttributeString("name", "picture" + Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("pic:cNvPicPr");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("pic:blipFill");
				DocXVar.MainPartWriter.WriteStartElement("a:blip");
				DocXVar.MainPartWriter.WriteAttributeString("r:embed", "rId" + Convert.ToString(DocXVar.iImageId - 1));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:stretch");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("pic:spPr");
				DocXVar.MainPartWriter.WriteStartElement("a:xfrm");
				DocXVar.MainPartWriter.WriteStartElement("a:off");
				DocXVar.MainPartWriter.WriteAttributeString("x", "0");
				DocXVar.MainPartWriter.WriteAttributeString("y", "0");
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:ext");
				DocXVar.MainPartWriter.WriteAttributeString("cx", Convert.ToString(PixelToEMU(prcTarget->right, DocXVar.dFactor, DocXVar.xDpi)));
				DocXVar.MainPartWriter.WriteAttributeString("cy", Convert.ToString(PixelToEMU(prcTarget->bottom, DocXVar.dFactor, DocXVar.yDpi)));
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteStartElement("a:prstGeom");
				DocXVar.MainPartWriter.WriteAttributeString("prst", "rect");
				DocXVar.MainPartWriter.WriteEndElement();
				// These six ends close pic:spPr, pic:pic, a:graphicData, a:graphic, wp:anchor and
				// w:drawing, leaving the caller's w:r open.
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				DocXVar.MainPartWriter.WriteEndElement();
				result = 1;
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WritePenStyle

	/// <summary>
	/// Adds a v:stroke child for the pen's dash style, and a null pen writes nothing. The styles
	/// follow the GDI pen constants: 0 solid, 1 dash, 2 dot, 3 dash-dot, 4 dash-dot-dot, and 5
	/// null, which turns the stroke off with on="false". Any other value is written as solid.
	/// </summary>
	internal unsafe static int WritePenStyle(DocxVariables DocXVar, tagLOGPEN* pPen) {
		int result;
		try
		{
			result = 1;
			if (pPen == null)
			{
				return result;
			}
			DocXVar.MainPartWriter.WriteStartElement("v:stroke");
			if (pPen->lopnStyle != 0)
			{
				if (pPen->lopnStyle != 1)
				{
					if (pPen->lopnStyle != 2)
					{
						if (pPen->lopnStyle != 3)
						{
							if (pPen->lopnStyle != 4)
							{
								if (pPen->lopnStyle != 5)
								{
									DocXVar.MainPartWriter.WriteAttributeString("dashstyle", "solid");
								}
								else
								{
									DocXVar.MainPartWriter.WriteAttributeString("on", "false");
								}
							}
							else
							{
								DocXVar.MainPartWriter.WriteAttributeString("dashstyle", "shortdashdotdot");
							}
						}
						else
						{
							DocXVar.MainPartWriter.WriteAttributeString("dashstyle", "shortdashdot");
						}
					}
					else
					{
						DocXVar.MainPartWriter.WriteAttributeString("dashstyle", "shortdot");
					}
				}
				else
				{
					DocXVar.MainPartWriter.WriteAttributeString("dashstyle", "shortdash");
				}
			}
			else
			{
				DocXVar.MainPartWriter.WriteAttributeString("dashstyle", "solid");
			}
			DocXVar.MainPartWriter.WriteEndElement();
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteBrushStyle

	/// <summary>
	/// Adds a v:fill child for a brush. A null brush writes nothing and returns 1. Returns 0 on an
	/// exception.
	/// </summary>
	internal unsafe static int WriteBrushStyle(DocxVariables DocXVar, tagLOGBRUSH* pBrush) {
		int result;
		try
		{
			result = 1;
			if (pBrush == null)
			{
				return result;
			}
			// Style 1, the GDI null brush, also returns without a v:fill, so a shape marked filled
			// because a brush pointer was given gets no fill element.
			if (pBrush->lbStyle == 1)
			{
				return result;
			}
			// v:fill is opened before the colour and type attributes. WriteHatchStyle adds its
			// attributes to this same start tag.
			DocXVar.MainPartWriter.WriteStartElement("v:fill");
			// The brush colour stores red in the low byte, as the pen colours do, and
			// is swapped the same way for the hex string.
			string color = "#" + ToHexString((int)(pBrush->lbColor >> 16 & 255 | (pBrush->lbColor >> 8 & 255) << 8 | (pBrush->lbColor & 255) << 16));
			// Style 0 and every style other than 1 and 2 give a solid fill. Style 2 gives a
			// pattern fill, and the brush's hatch index is handed to WriteHatchStyle.
			uint brushStyle = pBrush->lbStyle;
			if (brushStyle != 0U)
			{
				if (brushStyle != 2U)
				{
					DocXVar.MainPartWriter.WriteAttributeString("type", "solid");
					DocXVar.MainPartWriter.WriteAttributeString("color", color);
				}
				else
				{
					DocXVar.MainPartWriter.WriteAttributeString("type", "pattern");
					DocXVar.MainPartWriter.WriteAttributeString("color", color);
					WriteHatchStyle(DocXVar, pBrush);
				}
			}
			else
			{
				DocXVar.MainPartWriter.WriteAttributeString("type", "solid");
				DocXVar.MainPartWriter.WriteAttributeString("color", color);
			}
			DocXVar.MainPartWriter.WriteEndElement();
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region WriteHatchStyle

	/// <summary>
	/// A hatched fill is a pattern image: an 8x8 bitmap of the hatch whose black pixels take the
	/// fill colour. Styles 0 to 5 are horizontal, vertical, forward diagonal, backward diagonal,
	/// cross and diagonal cross; any other falls back to 0, as GetHatchId does. Each style's
	/// bitmap is added to the package once, and its image id kept in arrHatchIds.
	/// </summary>
	internal unsafe static int WriteHatchStyle(DocxVariables DocXVar, tagLOGBRUSH* pBrush) {
		// lbHatch is pointer-sized and is narrowed to uint before the range check.
		uint uHatch = (uint)pBrush->lbHatch.ToUInt64();
		if (uHatch > 5U)
		{
			uHatch = 0U;
		}
		// A stored id of 0 means this style's bitmap is not in the package yet. It is built and
		// added once, and later fills of the same style reuse that part.
		if (GetHatchId(DocXVar, uHatch) == 0U)
		{
			MemoryStream stream = new MemoryStream();
			BinaryWriter bitmap = new BinaryWriter(stream);
			// A 24-bit BMP: file header, info header, then the rows from the bottom up.
			bitmap.Write((byte)'B');
			bitmap.Write((byte)'M');
			// The file size is 54 header bytes plus 8 rows of 24 bytes, 246 in all. Each row holds
			// 8 pixels of 3 bytes, already a multiple of 4, so no row padding is needed.
			bitmap.Write(54 + 8 * 24);
			bitmap.Write(0);
			// Pixel data starts at offset 54, after the 14-byte file header and the 40-byte info
			// header written next.
			bitmap.Write(54);
			bitmap.Write(40);
			// 8 by 8 pixels, one plane, 24 bits and no compression. Then come 192 bytes of pixel
			// data, 2835 pixels per metre both ways (about 72 dpi), and no palette.
			bitmap.Write(8);
			bitmap.Write(8);
			bitmap.Write((short)1);
			bitmap.Write((short)24);
			bitmap.Write(0);
			bitmap.Write(8 * 24);
			bitmap.Write(2835);
			bitmap.Write(2835);
			bitmap.Write(0);
			bitmap.Write(0);
			// Rows are written from y = 7 down to y = 0, so in the bottom-up BMP y = 0 is the top
			// row. x == y then runs from top-left to bottom-right, and x + y == 7 from top-right
			// to bottom-left.
			for (int y = 7; y >= 0; y--)
			{
				for (int x = 0; x < 8; x++)
				{
					bool[] lines = { y == 0, x == 0, x == y, x + y == 7, x == 0 || y == 0, x == y || x + y == 7 };
					// Pixels on the chosen style's lines are black (0) and the rest white (255),
					// in all three channels.
					byte value = lines[uHatch] ? (byte)0 : (byte)255;
					bitmap.Write(value);
					bitmap.Write(value);
					bitmap.Write(value);
				}
			}
			bitmap.Flush();
			// The stream is rewound so FeedData reads the bitmap from its first byte.
			stream.Position = 0;
			// The counter is shared with the JPEG images, so hatch and picture relationship ids
			// never collide. After one embedded picture, this bitmap gets rId1 and slot uHatch
			// holds 2.
			DocXVar.iImageId++;
			DocXVar.Document.MainDocumentPart.AddImagePart(DocumentFormat.OpenXml.Packaging.ImagePartType.Bmp, "rId" + Convert.ToString(DocXVar.iImageId - 1)).FeedData(stream);
			DocXVar.arrHatchIds[uHatch] = DocXVar.iImageId;
		}
		// o:title and r:id go onto the v:fill start tag still open in WriteBrushStyle. That is why
		// this runs before anything is written inside v:fill.
		DocXVar.MainPartWriter.WriteAttributeString("o:title", "hatch" + Convert.ToString(uHatch));
		DocXVar.MainPartWriter.WriteAttributeString("r:id", "rId" + Convert.ToString(GetHatchId(DocXVar, uHatch) - 1U));
		return 1;
	}
	#endregion

	#region WriteEllipse

	/// <summary>
	/// Writes a VML oval inside a picture run, sized to the ellipse's bounding box. A null centre
	/// or a zero radius returns -13. An exception returns 0.
	/// </summary>
	internal unsafe static int WriteEllipse(DocxVariables DocXVar, tagPOINT* pCenter, uint uXRadius, uint uYRadius, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		string[] styleParts = null;
		int result;
		try
		{
			result = 1;
			if (pCenter == null || uXRadius == 0U || uYRadius == 0U)
			{
				result = -13;
			}
			else
			{
				// Centre (600,600) with radii 300 and 150, at 300 dpi and dFactor 1, gives left
				// 300 px (72pt), top 450 px (108pt), width 600 px (144pt) and height 300 px
				// (72pt).
				int left = pCenter->x - (int)uXRadius;
				int top = pCenter->y - (int)uYRadius;
				int width = (int)uXRadius * 2;
				int height = (int)uYRadius * 2;
				styleParts = new string[11];
				styleParts[0] = "position:absolute;margin-left:";
				styleParts[1] = Convert.ToString(PixelsToPoints(left, DocXVar.dFactor, DocXVar.xDpi));
				styleParts[2] = "pt;margin-top:";
				styleParts[3] = Convert.ToString(PixelsToPoints(top, DocXVar.dFactor, DocXVar.yDpi));
				styleParts[4] = "pt;width:";
				styleParts[5] = Convert.ToString(PixelsToPoints(width, DocXVar.dFactor, DocXVar.xDpi));
				styleParts[6] = "pt;height:";
				styleParts[7] = Convert.ToString(PixelsToPoints(height, DocXVar.dFactor, DocXVar.yDpi));
				styleParts[8] = "pt;z-index:";
				// Ovals take an increasing z-index, as lines, polylines, arcs and text boxes do.
				DocXVar.iObjectId++;
				styleParts[9] = Convert.ToString(DocXVar.iObjectId);
				styleParts[10] = ";mso-position-horizontal-relative:page;mso-position-vertical-relative:page";
				string style = string.Concat(styleParts);
				BeginPicture(DocXVar);
				DocXVar.MainPartWriter.WriteStartElement("v:oval");
				DocXVar.MainPartWriter.WriteAttributeString("style", style);
				if (pPen != null)
				{
					int penWidth;
					if (pPen->lopnWidth.x > pPen->lopnWidth.y)
					{
						penWidth = pPen->lopnWidth.x;
					}
					else
					{
						penWidth = pPen->lopnWidth.y;
					}
					DocXVar.MainPartWriter.WriteAttributeString("strokecolor", "#" + ToHexString((int)(pPen->lopnColor >> 16 & 255 | (pPen->lopnColor >> 8 & 255) << 8 | (pPen->lopnColor & 255) << 16)));
					DocXVar.MainPartWriter.WriteAttributeString("strokeweight", Convert.ToString(PixelsToPoints(penWidth, DocXVar.dFactor, DocXVar.xDpi)) + "pt");
				}
				if (pBrush != null)
				{
					DocXVar.MainPartWriter.WriteAttributeString("filled", "true");
				}
				else
				{
					DocXVar.MainPartWriter.WriteAttributeString("filled", "false");
				}
				WriteBrushStyle(DocXVar, pBrush);
				WritePenStyle(DocXVar, pPen);
				DocXVar.MainPartWriter.WriteEndElement();
				EndPicture(DocXVar);
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region InitializeThemePart

	/// <summary>
	/// Writes the theme's body as raw markup, inside the a:theme start that DocXInteropWriterClose
	/// opened and later ends. WriteRaw skips the writer's checks, so every start written here must
	/// have its matching end. A null writer returns -13. An exception returns 0.
	/// </summary>
	internal static int InitializeThemePart(XmlTextWriter ThemePartWriter) {
		int result;
		try
		{
			result = 1;
			if (ThemePartWriter == null)
			{
				result = -13;
			}
			else
			{
				// themeElements holds, in order, the colour scheme, the font scheme and the format
				// scheme.
				ThemePartWriter.WriteRaw("<a:themeElements>");
				ThemePartWriter.WriteRaw("<a:clrScheme name=\"Custom 2\">");
				ThemePartWriter.WriteRaw("<a:dk1>");
				ThemePartWriter.WriteRaw("<a:sysClr val=\"windowText\" lastClr=\"000000\"/>");
				ThemePartWriter.WriteRaw("</a:dk1>");
				ThemePartWriter.WriteRaw("<a:lt1>");
				ThemePartWriter.WriteRaw("<a:sysClr val=\"window\" lastClr=\"F5F5F5\"/>");
				ThemePartWriter.WriteRaw("</a:lt1>");
				ThemePartWriter.WriteRaw("<a:dk2>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"1F497D\"/>");
				ThemePartWriter.WriteRaw("</a:dk2>");
				ThemePartWriter.WriteRaw("<a:lt2>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"EEECE1\"/>");
				ThemePartWriter.WriteRaw("</a:lt2>");
				ThemePartWriter.WriteRaw("<a:accent1>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"000000\"/>");
				ThemePartWriter.WriteRaw("</a:accent1>");
				ThemePartWriter.WriteRaw("<a:accent2>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"FD0CFF\"/>");
				ThemePartWriter.WriteRaw("</a:accent2>");
				ThemePartWriter.WriteRaw("<a:accent3>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"E36C09\"/>");
				ThemePartWriter.WriteRaw("</a:accent3>");
				ThemePartWriter.WriteRaw("<a:accent4>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"000000\"/>");
				ThemePartWriter.WriteRaw("</a:accent4>");
				ThemePartWriter.WriteRaw("<a:accent5>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"548DD4\"/>");
				ThemePartWriter.WriteRaw("</a:accent5>");
				ThemePartWriter.WriteRaw("<a:accent6>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"FE66FF\"/>");
				ThemePartWriter.WriteRaw("</a:accent6>");
				ThemePartWriter.WriteRaw("<a:hlink>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"E36C09\"/>");
				ThemePartWriter.WriteRaw("</a:hlink>");
				ThemePartWriter.WriteRaw("<a:folHlink>");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"7030A0\"/>");
				ThemePartWriter.WriteRaw("</a:folHlink>");
				ThemePartWriter.WriteRaw("</a:clrScheme>");
				// The font scheme gives a major and a minor font. Each has Latin, East Asian and
				// complex-script entries plus per-script fonts.
				ThemePartWriter.WriteRaw("<a:fontScheme name=\"Office\">");
				ThemePartWriter.WriteRaw("<a:majorFont>");
				ThemePartWriter.WriteRaw("<a:latin typeface=\"Cambria\"/>");
				ThemePartWriter.WriteRaw("<a:ea typeface=\"\"/>");
				ThemePartWriter.WriteRaw("<a:cs typeface=\"\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Arab\" typeface=\"Times New Roman\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Hebr\" typeface=\"Times New Roman\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Thai\" typeface=\"Angsana New\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Ethi\" typeface=\"Nyala\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Beng\" typeface=\"Vrinda\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Gujr\" typeface=\"Shruti\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Khmr\" typeface=\"MoolBoran\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Knda\" typeface=\"Tunga\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Guru\" typeface=\"Raavi\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Cans\" typeface=\"Euphemia\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Cher\" typeface=\"Plantagenet Cherokee\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Yiii\" typeface=\"Microsoft Yi Baiti\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Tibt\" typeface=\"Microsoft Himalaya\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Thaa\" typeface=\"MV Boli\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Deva\" typeface=\"Mangal\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Telu\" typeface=\"Gautami\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Taml\" typeface=\"Latha\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Syrc\" typeface=\"Estrangelo Edessa\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Orya\" typeface=\"Kalinga\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Mlym\" typeface=\"Kartika\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Laoo\" typeface=\"DokChampa\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Sinh\" typeface=\"Iskoola Pota\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Mong\" typeface=\"Mongolian Baiti\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Viet\" typeface=\"Times New Roman\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Uigh\" typeface=\"Microsoft Uighur\"/>");
				ThemePartWriter.WriteRaw("</a:majorFont>");
				ThemePartWriter.WriteRaw("<a:minorFont>");
				ThemePartWriter.WriteRaw("<a:latin typeface=\"Calibri\"/>");
				ThemePartWriter.WriteRaw("<a:ea typeface=\"\"/>");
				ThemePartWriter.WriteRaw("<a:cs typeface=\"\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Arab\" typeface=\"Arial\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Hebr\" typeface=\"Arial\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Thai\" typeface=\"Cordia New\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Ethi\" typeface=\"Nyala\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Beng\" typeface=\"Vrinda\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Gujr\" typeface=\"Shruti\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Khmr\" typeface=\"DaunPenh\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Knda\" typeface=\"Tunga\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Guru\" typeface=\"Raavi\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Cans\" typeface=\"Euphemia\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Cher\" typeface=\"Plantagenet Cherokee\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Yiii\" typeface=\"Microsoft Yi Baiti\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Tibt\" typeface=\"Microsoft Himalaya\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Thaa\" typeface=\"MV Boli\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Deva\" typeface=\"Mangal\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Telu\" typeface=\"Gautami\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Taml\" typeface=\"Latha\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Syrc\" typeface=\"Estrangelo Edessa\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Orya\" typeface=\"Kalinga\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Mlym\" typeface=\"Kartika\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Laoo\" typeface=\"DokChampa\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Sinh\" typeface=\"Iskoola Pota\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Mong\" typeface=\"Mongolian Baiti\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Viet\" typeface=\"Arial\"/>");
				ThemePartWriter.WriteRaw("<a:font script=\"Uigh\" typeface=\"Microsoft Uighur\"/>");
				ThemePartWriter.WriteRaw("</a:minorFont>");
				ThemePartWriter.WriteRaw("</a:fontScheme>");
				// The format scheme lists three fills, three line styles, three effect styles and
				// three background fills.
				ThemePartWriter.WriteRaw("<a:fmtScheme name=\"Office\">");
				ThemePartWriter.WriteRaw("<a:fillStyleLst>");
				ThemePartWriter.WriteRaw("<a:solidFill>");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\"/>");
				ThemePartWriter.WriteRaw("</a:solidFill>");
				ThemePartWriter.WriteRaw("<a:gradFill rotWithShape=\"1\">");
				ThemePartWriter.WriteRaw("<a:gsLst>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"0\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:tint val=\"50000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"300000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"35000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:tint val=\"37000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"300000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"100000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:tint val=\"15000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"350000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("</a:gsLst>");
				ThemePartWriter.WriteRaw("<a:lin ang=\"16200000\" scaled=\"1\"/>");
				ThemePartWriter.WriteRaw("</a:gradFill>");
				ThemePartWriter.WriteRaw("<a:gradFill rotWithShape=\"1\">");
				ThemePartWriter.WriteRaw("<a:gsLst>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"0\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:shade val=\"51000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"130000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"80000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:shade val=\"93000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"130000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"100000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:shade val=\"94000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"135000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("</a:gsLst>");
				ThemePartWriter.WriteRaw("<a:lin ang=\"16200000\" scaled=\"0\"/>");
				ThemePartWriter.WriteRaw("</a:gradFill>");
				ThemePartWriter.WriteRaw("</a:fillStyleLst>");
				ThemePartWriter.WriteRaw("<a:lnStyleLst>");
				ThemePartWriter.WriteRaw("<a:ln w=\"9525\" cap=\"flat\" cmpd=\"sng\" algn=\"ctr\">");
				ThemePartWriter.WriteRaw("<a:solidFill>");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:shade val=\"95000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"105000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:solidFill>");
				ThemePartWriter.WriteRaw("<a:prstDash val=\"solid\"/>");
				ThemePartWriter.WriteRaw("</a:ln>");
				ThemePartWriter.WriteRaw("<a:ln w=\"25400\" cap=\"flat\" cmpd=\"sng\" algn=\"ctr\">");
				ThemePartWriter.WriteRaw("<a:solidFill>");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\"/>");
				ThemePartWriter.WriteRaw("</a:solidFill>");
				ThemePartWriter.WriteRaw("<a:prstDash val=\"solid\"/>");
				ThemePartWriter.WriteRaw("</a:ln>");
				ThemePartWriter.WriteRaw("<a:ln w=\"38100\" cap=\"flat\" cmpd=\"sng\" algn=\"ctr\">");
				ThemePartWriter.WriteRaw("<a:solidFill>");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\"/>");
				ThemePartWriter.WriteRaw("</a:solidFill>");
				ThemePartWriter.WriteRaw("<a:prstDash val=\"solid\"/>");
				ThemePartWriter.WriteRaw("</a:ln>");
				ThemePartWriter.WriteRaw("</a:lnStyleLst>");
				ThemePartWriter.WriteRaw("<a:effectStyleLst>");
				ThemePartWriter.WriteRaw("<a:effectStyle>");
				ThemePartWriter.WriteRaw("<a:effectLst>");
				ThemePartWriter.WriteRaw("<a:outerShdw blurRad=\"40000\" dist=\"20000\" dir=\"5400000\" rotWithShape=\"0\">");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"000000\">");
				ThemePartWriter.WriteRaw("<a:alpha val=\"38000\"/>");
				ThemePartWriter.WriteRaw("</a:srgbClr>");
				ThemePartWriter.WriteRaw("</a:outerShdw>");
				ThemePartWriter.WriteRaw("</a:effectLst>");
				ThemePartWriter.WriteRaw("</a:effectStyle>");
				ThemePartWriter.WriteRaw("<a:effectStyle>");
				ThemePartWriter.WriteRaw("<a:effectLst>");
				ThemePartWriter.WriteRaw("<a:outerShdw blurRad=\"40000\" dist=\"23000\" dir=\"5400000\" rotWithShape=\"0\">");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"000000\">");
				ThemePartWriter.WriteRaw("<a:alpha val=\"35000\"/>");
				ThemePartWriter.WriteRaw("</a:srgbClr>");
				ThemePartWriter.WriteRaw("</a:outerShdw>");
				ThemePartWriter.WriteRaw("</a:effectLst>");
				ThemePartWriter.WriteRaw("</a:effectStyle>");
				ThemePartWriter.WriteRaw("<a:effectStyle>");
				ThemePartWriter.WriteRaw("<a:effectLst>");
				ThemePartWriter.WriteRaw("<a:outerShdw blurRad=\"40000\" dist=\"23000\" dir=\"5400000\" rotWithShape=\"0\">");
				ThemePartWriter.WriteRaw("<a:srgbClr val=\"000000\">");
				ThemePartWriter.WriteRaw("<a:alpha val=\"35000\"/>");
				ThemePartWriter.WriteRaw("</a:srgbClr>");
				ThemePartWriter.WriteRaw("</a:outerShdw>");
				ThemePartWriter.WriteRaw("</a:effectLst>");
				ThemePartWriter.WriteRaw("<a:scene3d>");
				ThemePartWriter.WriteRaw("<a:camera prst=\"orthographicFront\">");
				ThemePartWriter.WriteRaw("<a:rot lat=\"0\" lon=\"0\" rev=\"0\"/>");
				ThemePartWriter.WriteRaw("</a:camera>");
				ThemePartWriter.WriteRaw("<a:lightRig rig=\"threePt\" dir=\"t\">");
				ThemePartWriter.WriteRaw("<a:rot lat=\"0\" lon=\"0\" rev=\"1200000\"/>");
				ThemePartWriter.WriteRaw("</a:lightRig>");
				ThemePartWriter.WriteRaw("</a:scene3d>");
				ThemePartWriter.WriteRaw("<a:sp3d>");
				ThemePartWriter.WriteRaw("<a:bevelT w=\"63500\" h=\"25400\"/>");
				ThemePartWriter.WriteRaw("</a:sp3d>");
				ThemePartWriter.WriteRaw("</a:effectStyle>");
				ThemePartWriter.WriteRaw("</a:effectStyleLst>");
				ThemePartWriter.WriteRaw("<a:bgFillStyleLst>");
				ThemePartWriter.WriteRaw("<a:solidFill>");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\"/>");
				ThemePartWriter.WriteRaw("</a:solidFill>");
				ThemePartWriter.WriteRaw("<a:gradFill rotWithShape=\"1\">");
				ThemePartWriter.WriteRaw("<a:gsLst>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"0\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:tint val=\"40000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"350000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"40000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:tint val=\"45000\"/>");
				ThemePartWriter.WriteRaw("<a:shade val=\"99000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"350000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"100000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:shade val=\"20000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"255000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("</a:gsLst>");
				ThemePartWriter.WriteRaw("<a:path path=\"circle\">");
				ThemePartWriter.WriteRaw("<a:fillToRect l=\"50000\" t=\"-80000\" r=\"50000\" b=\"180000\"/>");
				ThemePartWriter.WriteRaw("</a:path>");
				ThemePartWriter.WriteRaw("</a:gradFill>");
				ThemePartWriter.WriteRaw("<a:gradFill rotWithShape=\"1\">");
				ThemePartWriter.WriteRaw("<a:gsLst>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"0\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:tint val=\"80000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"300000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("<a:gs pos=\"100000\">");
				ThemePartWriter.WriteRaw("<a:schemeClr val=\"phClr\">");
				ThemePartWriter.WriteRaw("<a:shade val=\"30000\"/>");
				ThemePartWriter.WriteRaw("<a:satMod val=\"200000\"/>");
				ThemePartWriter.WriteRaw("</a:schemeClr>");
				ThemePartWriter.WriteRaw("</a:gs>");
				ThemePartWriter.WriteRaw("</a:gsLst>");
				ThemePartWriter.WriteRaw("<a:path path=\"circle\">");
				ThemePartWriter.WriteRaw("<a:fillToRect l=\"50000\" t=\"50000\" r=\"50000\" b=\"50000\"/>");
				ThemePartWriter.WriteRaw("</a:path>");
				ThemePartWriter.WriteRaw("</a:gradFill>");
				ThemePartWriter.WriteRaw("</a:bgFillStyleLst>");
				ThemePartWriter.WriteRaw("</a:fmtScheme>");
				ThemePartWriter.WriteRaw("</a:themeElements>");
				// Empty objectDefaults and extraClrSchemeLst elements close out the theme's
				// content.
				ThemePartWriter.WriteRaw("<a:objectDefaults/>");
				ThemePartWriter.WriteRaw("<a:extraClrSchemeLst/>");
			}
		}
		catch (Exception)
		{
			result = 0;
		}
		return result;
	}
	#endregion

	#region GetHighlightColor

	/// <summary>
	/// Maps an exact 0xRRGGBB value, with red in the high byte, to a highlight colour name.
	/// 0xFF0000 (16711680) gives red and 0x0000FF (255) gives blue. Any other value, near matches
	/// included, gives none. A colour in the low-byte-red order of the pens and brushes must be
	/// byte-swapped first.
	/// </summary>
	internal static string GetHighlightColor(uint clColor) {
		string result;
		switch (clColor)
		{
			case 0U:
				result = "black";
				break;
			case 255U:
				result = "blue";
				break;
			case 65535U:
				result = "cyan";
				break;
			case 128U:
				result = "darkBlue";
				break;
			case 32896U:
				result = "darkCyan";
				break;
			case 8421504U:
				result = "darkGray";
				break;
			case 32768U:
				result = "darkGreen";
				break;
			case 8388736U:
				result = "darkMagenta";
				break;
			case 8388608U:
				result = "darkRed";
				break;
			case 8421376U:
				result = "darkYellow";
				break;
			case 65280U:
				result = "green";
				break;
			case 12632256U:
				result = "lightGray";
				break;
			case 16711680U:
				result = "red";
				break;
			case 16711935U:
				result = "magenta";
				break;
			case 16776960U:
				result = "yellow";
				break;
			case 16777215U:
				result = "white";
				break;
			default:
				result = "none";
				break;
		}
		return result;
	}
	#endregion

	#region GetHatchId

	/// <summary>
	/// Returns the image id stored for a hatch style, or 0 if that style's bitmap has not been
	/// added. Values above 5 read slot 0, the same fallback WriteHatchStyle uses.
	/// </summary>
	internal static uint GetHatchId(DocxVariables DocXVar, uint uHatch) {
		uint result;
		if (uHatch != 0U)
		{
			if (uHatch != 1U)
			{
				if (uHatch != 2U)
				{
					if (uHatch != 3U)
					{
						if (uHatch != 4U)
						{
							if (uHatch != 5U)
							{
								result = (uint)DocXVar.arrHatchIds[0];
							}
							else
							{
								result = (uint)DocXVar.arrHatchIds[5];
							}
						}
						else
						{
							result = (uint)DocXVar.arrHatchIds[4];
						}
					}
					else
					{
						result = (uint)DocXVar.arrHatchIds[3];
					}
				}
				else
				{
					result = (uint)DocXVar.arrHatchIds[2];
				}
			}
			else
			{
				result = (uint)DocXVar.arrHatchIds[1];
			}
		}
		else
		{
			result = (uint)DocXVar.arrHatchIds[0];
		}
		return result;
	}
	#endregion

	#region FixStartAndSweepAngles

	/// <summary>
	/// Normalises an arc given by start and sweep. A negative sweep is turned around to run from
	/// the other end. Start 400 with sweep -90 first reduces the start to 40, then gives start -50
	/// and sweep 90, and -50 is raised to 310.
	/// </summary>
	internal static unsafe void FixStartAndSweepAngles(double* pdStart, double* pdSweep) {
		double start = *pdStart;
		double sweep = *pdSweep;
		while (*pdStart > 360.0)
		{
			*pdStart -= 360.0;
		}
		if (*pdSweep < 0.0)
		{
			start = *pdStart + *pdSweep;
			sweep = -1.0 * *pdSweep;
		}
		while (start < 0.0)
		{
			start += 360.0;
		}
		*pdStart = start;
		*pdSweep = sweep;
	}
	#endregion

	#region FixStartAndEndAngles

	/// <summary>
	/// Brings the start into [0, 360) and the end into (0, 360]. Start -30 becomes 330, an end of 0
	/// becomes 360, and an end of 720 becomes 360. The two are normalised independently, so the end
	/// may come out smaller than the start.
	/// </summary>
	internal static unsafe void FixStartAndEndAngles(double* pdStart, double* pdEnd) {
		while (*pdStart < 0.0)
		{
			*pdStart += 360.0;
		}
		while (*pdEnd <= 0.0)
		{
			*pdEnd += 360.0;
		}
		while (*pdStart >= 360.0)
		{
			*pdStart -= 360.0;
		}
		while (*pdEnd > 360.0)
		{
			*pdEnd -= 360.0;
		}
	}
	#endregion

	#region PixelsToTwips

	/// <summary>
	/// 1440 twips per inch: 300 px at 300 dpi and factor 1 is 1440 twips.
	/// </summary>
	internal static float PixelsToTwips(float pixels, double factor, int dpi) {
		return (float)(pixels * 72.0 * 20.0 * factor / (float)dpi);
	}
	#endregion

	#region TwipsToPixels

	/// <summary>
	/// At factor 1, 1440 twips at 300 dpi come back as 300 px.
	/// </summary>
	internal static float TwipsToPixels(float twips, double factor, int dpi) {
		return (float)(twips / 20.0 * (float)dpi * factor / 72.0);
	}
	#endregion

	#region PixelsToPoints

	/// <summary>
	/// 72 points per inch: 300 px at 300 dpi and factor 1 is 72 pt.
	/// </summary>
	internal static float PixelsToPoints(float pixels, double factor, int dpi) {
		return (float)(pixels * 72.0 * factor / (float)dpi);
	}
	#endregion

	#region PixelToEMU

	/// <summary>
	/// 914400 EMU per inch, with the result truncated to int. 150 px at 300 dpi and factor 1 is
	/// 457200 EMU.
	/// </summary>
	internal static int PixelToEMU(float pixel, double factor, int dpi) {
		return (int)(pixel * 914400.0 * factor / (float)dpi);
	}
	#endregion

	#region MultiplyBy2

	internal static float MultiplyBy2(float value) {
		return (float)(value * 2.0);
	}
	#endregion

	#region ToHexString

	/// <summary>
	/// Writes a value as lowercase hex with at least six digits. 255 gives "0000ff" and 0x996633
	/// gives "996633". Zero and negative values skip the loop and come out as "000000". Values
	/// above 0xFFFFFF get more than six digits.
	/// </summary>
	internal static string ToHexString(int value) {
		string hex = "";
		int letterIndex;
		string digit = null;
		while (value > 0)
		{
			// Each pass takes the lowest hex digit and puts it in front. Remainders 10 to 15
			// become a to f.
			digit = Convert.ToString(value % 16);
			if (value % 16 < 10)
			{
				hex = digit + hex;
			}
			else
			{
				letterIndex = value % 16;
				letterIndex -= 10;
				if (letterIndex != 0)
				{
					if (letterIndex != 1)
					{
						if (letterIndex != 2)
						{
							if (letterIndex != 3)
							{
								if (letterIndex != 4)
								{
									if (letterIndex == 5)
									{
										hex = "f" + hex;
									}
								}
								else
								{
									hex = "e" + hex;
								}
							}
							else
							{
								hex = "d" + hex;
							}
						}
						else
						{
							hex = "c" + hex;
						}
					}
					else
					{
						hex = "b" + hex;
					}
				}
				else
				{
					hex = "a" + hex;
				}
			}
			value /= 16;
		}
		// Shorter results are left-padded with zeros to six characters, the width of an RRGGBB
		// colour.
		while (hex.Length < 6)
		{
			hex = "0" + hex;
		}
		return hex;
	}
	#endregion

	#region ConvertAngle

	/// <summary>
	/// Angles above 360 are truncated to an integer before the modulo, so 450.5 becomes 90, and
	/// those below -360 are brought into one turn the same way, so -450 becomes 270. Values from
	/// -360 to 360 are left unchanged.
	/// </summary>
	internal static unsafe void ConvertAngle(double* pAngle) {
		double angle = *pAngle;
		if (angle > 360.0)
		{
			*pAngle = (double)((int)(*pAngle) % 360);
		}
		else if (angle < -360.0)
		{
			*pAngle = (double)((int)(*pAngle) % 360);
			*pAngle += 360.0;
		}
	}
	#endregion

	#region MemoryCopy

	/// <summary>
	/// Narrow-to-narrow overload. count is forwarded as is.
	/// </summary>
	internal unsafe static void MemoryCopy(sbyte* dest, sbyte* src, uint count) {
		L_MemoryCopy(dest, src, count);
	}
	#endregion
}
