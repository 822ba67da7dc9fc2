/*
 * Drives the native document writers through the Module1 wrappers. The docx run opens a writer
 * handle, sets the page size, writes shapes and text on a first page and pictures on a second,
 * closes the file, and then tries the temp-file and memory helpers. The xps run writes a two-page
 * file and feeds it to the XPS file functions. Every writer call goes through Check, so the first
 * result other than 1 throws and ends the run. Main returns 0 after a full run and 2 for bad
 * arguments.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// Calls the interop library's entry points as its native caller does: structures filled in
/// native memory, strings zero terminated.
///   InteropExample docx FILE.docx          two pages of shapes, text and an image, then the
///                                          utility wrappers
///   InteropExample xps FILE.xps PAGE.jpg   the XPS writer and the XPS file functions (WPF:
///                                          Windows only)
/// </summary>
internal static unsafe class Program
{
	static int Main(string[] args)
	{
		if (args.Length == 2 && args[0] == "docx") {
			return Docx(args[1]);
		}
		if (args.Length == 3 && args[0] == "xps") {
			return Xps(args[1], args[2]);
		}
		Console.Error.WriteLine("usage: InteropExample docx FILE.docx | xps FILE.xps PAGE.jpg");
		return 2;
	}

	static void Check(string call, int result)
	{
		Console.WriteLine(call + " -> " + result);
		// The line printed above shows the failing result before the exception leaves Main.
		if (result != 1) {
			throw new InvalidOperationException(call + " failed with " + result);
		}
	}

	static int Docx(string path)
	{
		// The path is passed as a zero-terminated ANSI copy in native memory, which is freed as
		// soon as Init returns. handle starts null and Init fills it.
		IntPtr file = Marshal.StringToHGlobalAnsi(path);
		void* handle = null;
		Check("DocXInteropWriterInit", Module1.DocXInteropWriterInit(&handle, (sbyte*)file, null));
		Marshal.FreeHGlobal(file);

		// A Letter page at 300 dpi.
		tagRECT page = new tagRECT { left = 0, top = 0, right = 2550, bottom = 3300 };
		Check("DocXInteropSetPageDimensions", Module1.DocXInteropSetPageDimensions(handle, &page, 300, 300));
		// Colors are COLORREF values with red in the low byte: 0x0000FF is red, 0xFF0000 blue,
		// 0x00FFFF yellow and 0x008000 green.
		tagLOGPEN red = new tagLOGPEN { lopnStyle = 0, lopnWidth = new tagPOINT { x = 8 }, lopnColor = 0x0000FF };
		tagLOGPEN blueDash = new tagLOGPEN { lopnStyle = 1, lopnWidth = new tagPOINT { x = 6 }, lopnColor = 0xFF0000 };
		tagLOGBRUSH yellow = new tagLOGBRUSH { lbStyle = 0, lbColor = 0x00FFFF };
		tagLOGBRUSH hatch = new tagLOGBRUSH { lbStyle = 2, lbColor = 0x008000, lbHatch = (UIntPtr)4 };

		Check("DocXInteropStartNewpage", Module1.DocXInteropStartNewpage(handle));
		// The four-point buffer is reused, and the polygon call reads only its first three points.
		tagPOINT* points = stackalloc tagPOINT[4];
		points[0] = new tagPOINT { x = 300, y = 300 };
		points[1] = new tagPOINT { x = 700, y = 600 };
		points[2] = new tagPOINT { x = 1100, y = 300 };
		points[3] = new tagPOINT { x = 1500, y = 600 };
		Check("DocXInteropWriterPolyline", Module1.DocXInteropWriterPolyline(handle, points, 4, &red));
		points[0] = new tagPOINT { x = 1700, y = 300 };
		points[1] = new tagPOINT { x = 2200, y = 300 };
		points[2] = new tagPOINT { x = 1950, y = 700 };
		Check("DocXInteropWriterPolygon", Module1.DocXInteropWriterPolygon(handle, points, 3, &red, &yellow));
		tagPOINT center = new tagPOINT { x = 600, y = 1100 };
		Check("DocXInteropWriterEllipse", Module1.DocXInteropWriterEllipse(handle, &center, 300, 200, &blueDash, &yellow));
		tagPOINT from = new tagPOINT { x = 300, y = 1500 }, to = new tagPOINT { x = 2200, y = 1500 };
		Check("DocXInteropWriterLine", Module1.DocXInteropWriterLine(handle, &from, &to, &blueDash));
		from = new tagPOINT { x = 1300, y = 900 };
		to = new tagPOINT { x = 2200, y = 1300 };
		Check("DocXInteropWriterRectangle", Module1.DocXInteropWriterRectangle(handle, &from, &to, &red, &hatch));
		center = new tagPOINT { x = 1250, y = 2100 };
		Check("DocXInteropWriterArc", Module1.DocXInteropWriterArc(handle, &center, 400, 0.0, 180.0, &red));

		// lfWeight 700 is bold and 400, set below, is normal. The face name bytes go into the
		// struct's zeroed fixed buffer, so the terminator is already there; the 16 bytes fit the
		// 32-byte field.
		tagLOGFONTA font = new tagLOGFONTA { lfHeight = 50, lfWeight = 700 };
		byte[] face = System.Text.Encoding.ASCII.GetBytes("Liberation Serif");
		Marshal.Copy(face, 0, (IntPtr)font.lfFaceName, face.Length);
		tagPOINT reference = new tagPOINT { x = 300, y = 2700 };
		// fixed pins each string and yields a zero-terminated pointer. The inline, box and frame
		// calls differ in their last argument: 0, 1 and 2.
		fixed (char* text = "Inline text on page one, ", more = "continued in the same paragraph.", box = "Text box", frame = "Text frame") {
			Check("DocXInteropWriterText inline", Module1.DocXInteropWriterText(handle, text, null, &font, &red, null, null, 0.0, 100.0, 0.0, 100, 102, 0));
			font.lfWeight = 400;
			font.lfItalic = 1;
			Check("DocXInteropWriterText inline", Module1.DocXInteropWriterText(handle, more, null, &font, null, null, null, 0.0, 0.0, 0.0, 102, -1, 0));
			Check("DocXInteropWriterText box", Module1.DocXInteropWriterText(handle, box, &reference, &font, &blueDash, null, null, 0.0, 0.0, 0.0, 0, 0, 1));
			reference.y = 2900;
			Check("DocXInteropWriterText frame", Module1.DocXInteropWriterText(handle, frame, &reference, &font, null, null, null, 0.0, 0.0, 0.0, 0, 0, 2));
		}

		Check("DocXInteropStartNewpage", Module1.DocXInteropStartNewpage(handle));
		// MakeBitmap returns native pixel memory that both image calls share; it is freed after
		// both have returned and before Close.
		_BITMAPHANDLE bitmap = MakeBitmap(400, 300);
		// The inline target spans 900 by 375 page units, from (300, 300) to (1200, 675).
		tagRECT target = new tagRECT { left = 300, top = 300, right = 1200, bottom = 675 };
		Check("DocXInteropWriterImage inline", Module1.DocXInteropWriterImage(handle, &bitmap, &target, 0));
		target = new tagRECT { left = 1300, top = 1200, right = 900, bottom = 675 };
		Check("DocXInteropWriterImage floating", Module1.DocXInteropWriterImage(handle, &bitmap, &target, 1));
		Marshal.FreeHGlobal((IntPtr)bitmap.Data);
		fixed (char* text = "Page two: an inline and a floating picture.") {
			Check("DocXInteropWriterText inline", Module1.DocXInteropWriterText(handle, text, null, &font, null, null, null, 0.0, 0.0, 0.0, 100, -1, 0));
		}
		Check("DocXInteropWriterClose", Module1.DocXInteropWriterClose(handle));
		Console.WriteLine("wrote " + path + " (" + new System.IO.FileInfo(path).Length + " bytes)");

		// The utility wrappers.
		char* temp = stackalloc char[260];
		fixed (char* folder = System.IO.Path.GetTempPath(), prefix = "exa") {
			// new string(temp) reads up to the first zero char. The exists checks show whether the
			// file was created here and then deleted.
			uint unique = Module1.GetTempFileName(folder, prefix, 0, temp);
			Console.WriteLine("GetTempFileName -> " + unique + " " + new string(temp) + " exists " + System.IO.File.Exists(new string(temp)));
		}
		Console.WriteLine("DeleteFile -> " + Module1.DeleteFile(temp) + " exists " + System.IO.File.Exists(new string(temp)));
		Console.WriteLine("abs(-42) -> " + Module1.abs(-42));
		char* source = stackalloc char[4];
		sbyte* copy = stackalloc sbyte[8];
		// source is four chars, 8 bytes; if the count is in bytes, 8 fills exactly source and
		// copy. Each char then holds 0x4141, and copy[0] and copy[7] print 65.
		Module1.MemorySet(source, 0x41, 8);
		Module1.MemoryCopy(copy, source, 8);
		Console.WriteLine("MemorySet/MemoryCopy -> " + new string(source, 0, 4) + " " + copy[0] + "," + copy[7]);
		return 0;
	}

	/// <summary>
	/// A 24-bit gradient: red across, green down.
	/// </summary>
	static _BITMAPHANDLE MakeBitmap(int width, int height)
	{
		// For 400 by 300 pixels, each line is 1200 bytes and the buffer 360,000 bytes, with no row
		// padding.
		_BITMAPHANDLE bitmap = new _BITMAPHANDLE { uStructSize = (uint)sizeof(_BITMAPHANDLE), Width = width, Height = height, BitsPerPixel = 24, BytesPerLine = width * 3 };
		bitmap.Data = (byte*)Marshal.AllocHGlobal(width * height * 3);
		for (int y = 0; y < height; y++) {
			for (int x = 0; x < width; x++) {
				byte* pixel = bitmap.Data + y * bitmap.BytesPerLine + x * 3;
				pixel[0] = 160;
				// At x = 200, y = 150 of 400 by 300: pixel[1] = 255 * 150 / 300 = 127, pixel[2] =
				// 255 * 200 / 400 = 127, and pixel[0] stays 160.
				pixel[1] = (byte)(255 * y / height);
				pixel[2] = (byte)(255 * x / width);
			}
		}
		return bitmap;
	}

	static int Xps(string path, string jpeg)
	{
		IntPtr file = Marshal.StringToHGlobalAnsi(path);
		void* handle = null;
		Check("XpsInteropWriterInit", Module1.XpsInteropWriterInit(&handle, (sbyte*)file, null));
		Marshal.FreeHGlobal(file);
		// 816 by 1056 is 8.5 by 11 inches at 96 units per inch, the XPS unit.
		tagRECT page = new tagRECT { right = 816, bottom = 1056 };
		tagLOGPEN pen = new tagLOGPEN { lopnWidth = new tagPOINT { x = 3 }, lopnColor = 0x0000FF };
		tagLOGBRUSH brush = new tagLOGBRUSH { lbColor = 0x00FFFF };
		tagPOINT from = new tagPOINT { x = 96, y = 96 }, to = new tagPOINT { x = 720, y = 480 };
		Check("XpsInteropStartNewpage", Module1.XpsInteropStartNewpage(handle, &page));
		Check("XpsInteropWriterLine", Module1.XpsInteropWriterLine(handle, &from, &to, &pen));
		Check("XpsInteropWriterRectangle", Module1.XpsInteropWriterRectangle(handle, &from, &to, &pen, &brush));
		Check("XpsInteropStartNewpage", Module1.XpsInteropStartNewpage(handle, &page));
		// The second page draws the same line with its end points swapped.
		Check("XpsInteropWriterLine", Module1.XpsInteropWriterLine(handle, &to, &from, &pen));
		Check("XpsInteropWriterClose", Module1.XpsInteropWriterClose(handle));

		int width = 0, height = 0, pages = 0;
		// The output names come from the XPS path: out.xps gives out.image.xps, out.merged.xps,
		// out.appended.xps and out.png.
		string imagePage = System.IO.Path.ChangeExtension(path, ".image.xps");
		string merged = System.IO.Path.ChangeExtension(path, ".merged.xps");
		string appended = System.IO.Path.ChangeExtension(path, ".appended.xps");
		string png = System.IO.Path.ChangeExtension(path, ".png");
		// The image path is made absolute before it is pinned, so a relative argument is resolved
		// against the current folder.
		fixed (char* xps = path, image = System.IO.Path.GetFullPath(jpeg), imageXps = imagePage, mergedXps = merged, appendedXps = appended, pngFile = png) {
			Check("XpsInteropGetPageInfo", Module1.XpsInteropGetPageInfo(xps, 1, &width, &height, &pages));
			Console.WriteLine("page 1: " + width + "x" + height + " of " + pages + " pages");
			Check("XpsInteropSaveXpsJpgPage", Module1.XpsInteropSaveXpsJpgPage(imageXps, image, 400, 300, 96, 96, 1));
			Check("CreateXPSStreamPages", Module1.CreateXPSStreamPages(mergedXps, imageXps, xps, 2));
			// This call differs from the merge above only in leaving out the trailing 2.
			Check("CreateXPSStreamPages append", Module1.CreateXPSStreamPages(appendedXps, imageXps, xps));
			Check("RemovePagesFromXpsFile", Module1.RemovePagesFromXpsFile(appendedXps, 1));
			Check("XpsInteropGetXpsPage", Module1.XpsInteropGetXpsPage(mergedXps, pngFile, 2, 24, 1.0, 1.0));
		}
		return 0;
	}
}
