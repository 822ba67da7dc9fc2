/*
 * Drives the DOCX writer's entry points the way a native caller would. Arguments are built in
 * unmanaged memory or on the stack, init returns a handle, the page size and a first page are set,
 * shapes, text and images are drawn, and close writes the file. Each test then reopens the package
 * with the Open XML SDK and inspects word/document.xml, its VML shapes, its paragraphs and the
 * related parts. Every entry returns 1 on success and -13 when it turns down its input. Expected
 * positions follow from 300 dpi, where 300 pixels are one inch, 72 points or 1440 twips.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

/// <summary>
/// The DOCX writer through its entry points, as a native caller uses them: each test writes a
/// document and reads back word/document.xml.
/// </summary>
public unsafe class DocxWriterTests
{
	/// <summary>
	/// These namespaces locate WordprocessingML, VML and relationship-id nodes in the read-back
	/// XML.
	/// </summary>
	static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
	static readonly XNamespace V = "urn:schemas-microsoft-com:vml";
	static readonly XNamespace R = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";

	/// <summary>
	/// Init, page size (right, bottom at 300 dpi), first page, the drawing, close.
	/// </summary>
	internal static XDocument Write(Action<IntPtr> draw, int right = 2550, int bottom = 3300, string path = null)
	{
		// A fresh temp path per call keeps tests apart. A test passes its own path when it needs
		// to reopen the package and look at its parts.
		path = path ?? Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
		IntPtr file = Marshal.StringToHGlobalAnsi(path);
		void* handle = null;
		// Init fills the handle through a pointer to it and takes the path as an ANSI string.
		Assert.Equal(1, Module1.DocXInteropWriterInit(&handle, (sbyte*)file, null));
		Marshal.FreeHGlobal(file);
		// The default 2550 by 3300 pixels is 8.5 by 11 inches at 300 dpi.
		tagRECT* page = New(new tagRECT { right = right, bottom = bottom });
		Assert.Equal(1, Module1.DocXInteropSetPageDimensions(handle, page, 300, 300));
		Assert.Equal(1, Module1.DocXInteropStartNewpage(handle));
		draw((IntPtr)handle);
		Assert.Equal(1, Module1.DocXInteropWriterClose(handle));
		using (WordprocessingDocument document = WordprocessingDocument.Open(path, false)) {
			// Every written document must carry a theme part.
			Assert.NotNull(document.MainDocumentPart.ThemePart);
			return XDocument.Load(document.MainDocumentPart.GetStream());
		}
	}

	/// <summary>
	/// A copy of the value in native memory, as the native caller hands it in.
	/// </summary>
	internal static T* New<T>(T value) where T : unmanaged
	{
		// AllocHGlobal memory is unmanaged and never moved by the garbage collector, so the
		// pointer stays valid while the writer reads it.
		T* pointer = (T*)Marshal.AllocHGlobal(sizeof(T));
		*pointer = value;
		return pointer;
	}

	static tagLOGPEN* Pen(uint color, uint style = 0, int width = 6)
	{
		// Only the x of the pen width is set, and the colour is a COLORREF with red in its low
		// byte.
		return New(new tagLOGPEN { lopnStyle = style, lopnWidth = new tagPOINT { x = width }, lopnColor = color });
	}

	[Fact]
	public void PolylineStyleAndPointsInPointsWithSwappedPenColour()
	{
		// points[0] is left at (0,0), since stackalloc memory here starts zeroed.
		tagPOINT* points = stackalloc tagPOINT[2];
		points[1] = new tagPOINT { x = 300, y = 150 };
		tagLOGPEN* pen = Pen(0x0000FF, 1);
		XElement line = Write(h => Assert.Equal(1, Module1.DocXInteropWriterPolyline((void*)h, points, 2, pen))).Descendants(V + "polyline").Single();

		// (0,0) and (300,150) px become 0pt,0pt and 72pt,36pt. A 6 px pen is 6 / 300 × 72 =
		// 1.44pt. The pen colour 0x0000FF reads back as #ff0000, with its bytes reversed. Pen
		// style 1 gives a shortdash stroke.
		Assert.Equal("0pt,0pt,72pt,36pt", (string)line.Attribute("points"));
		Assert.Equal("#ff0000", (string)line.Attribute("strokecolor"));
		Assert.Equal("1.44pt", (string)line.Attribute("strokeweight"));
		Assert.StartsWith("position:absolute;z-index:1;", (string)line.Attribute("style"));
		Assert.Equal("shortdash", (string)line.Element(V + "stroke").Attribute("dashstyle"));
		// The shape sits two levels below a w:r run of the body.
		Assert.Equal(W + "r", line.Parent.Parent.Name);
	}

	[Fact]
	public void PolygonIsClosedAndFilledWithSwappedPenAndBrushColours()
	{
		tagPOINT* points = stackalloc tagPOINT[3];
		points[1] = new tagPOINT { x = 300 };
		points[2] = new tagPOINT { x = 300, y = 300 };
		tagLOGPEN* pen = Pen(0x0000FF);
		tagLOGBRUSH* brush = New(new tagLOGBRUSH { lbStyle = 0, lbColor = 0xFF0000 });
		XElement polygon = Write(h => Assert.Equal(1, Module1.DocXInteropWriterPolygon((void*)h, points, 3, pen, brush))).Descendants(V + "polyline").Single();

		// The polygon is written as a polyline whose last point repeats the first, so (0,0),
		// (300,0), (300,300) closes back to 0pt,0pt. The brush colour 0xFF0000 becomes the fill
		// #0000ff.
		Assert.Equal("0pt,0pt,72pt,0pt,72pt,72pt,0pt,0pt", (string)polygon.Attribute("points"));
		Assert.Equal("true", (string)polygon.Attribute("filled"));
		Assert.Equal("#ff0000", (string)polygon.Attribute("strokecolor"));
		Assert.Equal("#0000ff", (string)polygon.Element(V + "fill").Attribute("color"));
	}

	[Fact]
	public void EllipseLineRectangleAndArcBoxes()
	{
		tagPOINT* center = New(new tagPOINT { x = 500, y = 400 }), nearEdge = New(new tagPOINT { x = 50, y = -40 });
		tagPOINT* start = New(new tagPOINT { x = 300, y = 200 }), end = New(new tagPOINT { x = 100, y = 50 });
		tagLOGPEN* pen = Pen(0x00FF00, 5);
		XDocument document = Write(h => {
			Assert.Equal(1, Module1.DocXInteropWriterEllipse((void*)h, center, 100, 50, null, null));
			Assert.Equal(1, Module1.DocXInteropWriterLine((void*)h, start, end, pen));
			Assert.Equal(1, Module1.DocXInteropWriterRectangle((void*)h, start, end, null, null));
			Assert.Equal(1, Module1.DocXInteropWriterArc((void*)h, center, 100, 30.0, 60.0, null));
			// Boxes that start left of and above the page keep their negative margins.
			Assert.Equal(1, Module1.DocXInteropWriterRectangle((void*)h, nearEdge, end, null, null));
			Assert.Equal(1, Module1.DocXInteropWriterArc((void*)h, nearEdge, 100, 30.0, 60.0, null));
		});

		// The ellipse at (500,400) with radii 100 and 50 spans 400–600 by 350–450 px. That gives
		// margins of 96pt and 84pt and a size of 48pt by 24pt.
		Assert.StartsWith("position:absolute;margin-left:96pt;margin-top:84pt;width:48pt;height:24pt;", (string)document.Descendants(V + "oval").Single().Attribute("style"));
		XElement line = document.Descendants(V + "line").Single();
		Assert.Equal("72pt,48pt", (string)line.Attribute("from"));
		Assert.Equal("24pt,12pt", (string)line.Attribute("to"));
		// Pen style 5 turns the stroke off.
		Assert.Equal("false", (string)line.Element(V + "stroke").Attribute("on"));
		// The rectangle from (300,200) to (100,50) is put in order as left 100, top 50, 200 by 150
		// px, which is 24pt, 12pt, 48pt and 36pt. It goes behind the text with z-index -1.
		Assert.StartsWith("position:absolute;margin-left:24pt;margin-top:12pt;width:48pt;height:36pt;z-index:-1;", (string)document.Descendants(V + "rect").First().Attribute("style"));
		// From (50,-40) to (100,50), the top of -40 px is -9.6pt and the box is 50 by 90 px, which
		// is 12pt by 21.6pt.
		Assert.StartsWith("position:absolute;margin-left:12pt;margin-top:-9.6pt;width:12pt;height:21.6pt;", (string)document.Descendants(V + "rect").Last().Attribute("style"));
		// The arc's box starts at its centre less the radius, (50 − 100, −40 − 100) = (−50, −140)
		// px, which is -12pt and -33.6pt.
		Assert.StartsWith("position:absolute;margin-left:-12pt;margin-top:-33.6pt;width:48pt;", (string)document.Descendants(V + "arc").Last().Attribute("style"));
		XElement arc = document.Descendants(V + "arc").First();
		// Radius 100 around (500,400) gives a 200 px square from (400,300), so 96pt, 72pt and 48pt
		// a side.
		Assert.StartsWith("position:absolute;margin-left:96pt;margin-top:72pt;width:48pt;height:48pt;", (string)arc.Attribute("style"));
		Assert.Equal("60", (string)arc.Attribute("startangle"));
		Assert.Equal("0", (string)arc.Attribute("endangle"));
	}

	[Fact]
	public void HatchedBrushIsAPatternImagePartAddedOncePerStyle()
	{
		// Brush style 2 with hatch 4 draws a hatched fill in the brush colour.
		tagPOINT* start = New(new tagPOINT()), end = New(new tagPOINT { x = 100, y = 100 });
		tagLOGBRUSH* brush = New(new tagLOGBRUSH { lbStyle = 2, lbColor = 0xFF, lbHatch = (UIntPtr)4 });
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
		XDocument document = Write(h => {
			Assert.Equal(1, Module1.DocXInteropWriterRectangle((void*)h, start, end, null, brush));
			Assert.Equal(1, Module1.DocXInteropWriterRectangle((void*)h, start, end, null, brush));
		}, path: path);

		string[] ids = document.Descendants(V + "fill").Select(f => (string)f.Attribute(R + "id")).ToArray();
		// Both rectangles use the same hatch, so their fills share one relationship, rId0, and
		// only one BMP image part is added.
		Assert.Equal(new[] { "rId0", "rId0" }, ids);
		Assert.Equal("pattern", (string)document.Descendants(V + "fill").First().Attribute("type"));
		using (WordprocessingDocument saved = WordprocessingDocument.Open(path, false)) {
			Assert.Equal("image/bmp", saved.MainDocumentPart.GetPartById("rId0").ContentType);
			Assert.Single(saved.MainDocumentPart.ImageParts);
		}
	}

	[Fact]
	public void InlineTextRunsCarryFontPropertiesAndSwitchParagraphOnBaseline()
	{
		// A height of 50 px at 300 dpi is 12pt, or 24 half-points. Weight 700 makes the run bold.
		// The face name is the single letter A.
		tagLOGFONTA* font = New(new tagLOGFONTA { lfHeight = 50, lfWeight = 700, lfItalic = 1, lfUnderline = 1 });
		tagLOGFONTA* characterHeight = New(new tagLOGFONTA { lfHeight = -51 });
		font->lfFaceName[0] = (sbyte)'A';
		tagLOGPEN* pen = Pen(0x0000FF);
		XDocument document = Write(h => {
			fixed (char* first = "one ", second = "two", third = "three") {
				// The step from 100 to 102 in the first two of the last three ints keeps "one "
				// and "two" in one paragraph. "two" carries 102 to 140, and "three" opens a new
				// paragraph. The 300.0 becomes the paragraph's first-line indent, one inch or 1440
				// twips.
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, first, null, font, pen, null, null, 300.0, 0.0, 0.0, 100, 102, 0));
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, second, null, font, null, null, null, 0.0, 0.0, 0.0, 102, 140, 0));
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, third, null, characterHeight, null, null, null, 0.0, 0.0, 0.0, 140, -1, 0));
			}
		});

		XElement[] paragraphs = document.Root.Element(W + "body").Elements(W + "p").Where(p => p.Elements(W + "r").Any()).ToArray();
		Assert.Equal(new[] { "one two", "three" }, paragraphs.Select(p => string.Concat(p.Descendants(W + "t").Select(t => t.Value))).ToArray());
		Assert.Equal("1440", (string)paragraphs[0].Descendants(W + "ind").Single().Attribute(W + "firstLine"));
		Assert.Equal("240", (string)paragraphs[0].Descendants(W + "spacing").Single().Attribute(W + "line"));
		XElement properties = paragraphs[0].Descendants(W + "rPr").First();
		Assert.NotNull(properties.Element(W + "b"));
		Assert.NotNull(properties.Element(W + "i"));
		Assert.Equal("single", (string)properties.Element(W + "u").Attribute(W + "val"));
		Assert.Equal("24", (string)properties.Element(W + "sz").Attribute(W + "val"));
		Assert.Equal("A", (string)properties.Element(W + "rFonts").Attribute(W + "ascii"));
		// The pen colour 0x0000FF becomes the run colour ff0000, without the # that VML uses.
		Assert.Equal("ff0000", (string)properties.Element(W + "color").Attribute(W + "val"));
		// A negative height is the character height: its size in rounded half-points.
		Assert.Equal("24", (string)paragraphs[1].Descendants(W + "sz").Single().Attribute(W + "val"));
	}

	[Fact]
	public void InlineTextWithoutFontStartsItsNextParagraph()
	{
		XDocument document = Write(h => {
			fixed (char* first = "one", second = "two") {
				// Without a font, the step from 100 to 140 still ends the paragraph, so "two"
				// starts the next one.
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, first, null, null, null, null, null, 0.0, 0.0, 0.0, 100, 140, 0));
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, second, null, null, null, null, null, 0.0, 0.0, 0.0, 140, -1, 0));
			}
		});

		Assert.Equal(new[] { "one", "two" }, document.Root.Element(W + "body").Elements(W + "p").Where(p => p.Elements(W + "r").Any()).Select(p => p.Value).ToArray());
	}

	[Fact]
	public void TextBoxAndFrameArePlacedAtTheReferencePoint()
	{
		tagPOINT* reference = New(new tagPOINT { x = 300, y = 600 });
		XDocument document = Write(h => {
			fixed (char* before = "before", box = "box", frame = "frame") {
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, before, null, null, null, null, null, 0.0, 0.0, 0.0, 100, 102, 0));
				// Mode 1 draws a text box at the reference point, (300,600) px = 72pt, 144pt. Mode
				// 2 writes a frame at 1440 and 2880 twips.
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, box, reference, null, null, null, null, 0.0, 0.0, 0.0, 0, 0, 1));
				Assert.Equal(1, Module1.DocXInteropWriterText((void*)h, frame, reference, null, null, null, null, 0.0, 0.0, 0.0, 0, 0, 2));
			}
		});

		XElement shape = document.Descendants(V + "shape").Single();
		Assert.StartsWith("position:absolute;margin-left:72pt;margin-top:144pt;", (string)shape.Attribute("style"));
		Assert.Equal("box", shape.Descendants(W + "txbxContent").Elements(W + "p").Single().Value);
		XElement framePr = document.Descendants(W + "framePr").Single();
		Assert.Equal("1440", (string)framePr.Attribute(W + "x"));
		Assert.Equal("2880", (string)framePr.Attribute(W + "y"));
		Assert.Equal("frame", framePr.Parent.Parent.Element(W + "r").Value);
		// The frame's paragraph holds exactly one pPr, the one carrying framePr.
		Assert.Single(framePr.Parent.Parent.Elements(W + "pPr"));
		// The text box goes into the paragraph that already holds "before", so that paragraph
		// reads "beforebox".
		Assert.Equal("beforebox", shape.Ancestors(W + "p").Single().Value);
	}

	[Fact]
	public void ImageIsAJpegPartUnderTheDrawingsRelationshipId()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".docx");
		// The bitmap is 4 × 2 pixels at 3 bytes each, 12 bytes a line, and its content is left as
		// AllocHGlobal returned it.
		byte* pixels = (byte*)Marshal.AllocHGlobal(4 * 2 * 3);
		_BITMAPHANDLE* bitmap = New(new _BITMAPHANDLE { Width = 4, Height = 2, BitsPerPixel = 24, BytesPerLine = 12, Data = pixels });
		// right and bottom act as width and height here. 300 px wide is 914400 EMU, and a top of
		// 600 px is 1828800 EMU.
		tagRECT* target = New(new tagRECT { left = 300, top = 600, right = 300, bottom = 150 });
		// Counting dcx*.tmp files before and after writing shows that image writing leaves none
		// behind.
		int tempFiles = Directory.GetFiles(Path.GetTempPath(), "dcx*.tmp").Length;
		XDocument document = Write(h => {
			Assert.Equal(1, Module1.DocXInteropWriterImage((void*)h, bitmap, target, 0));
			Assert.Equal(1, Module1.DocXInteropWriterImage((void*)h, bitmap, target, 1));
		}, path: path);

		Assert.Equal(tempFiles, Directory.GetFiles(Path.GetTempPath(), "dcx*.tmp").Length);
		XNamespace a = "http://schemas.openxmlformats.org/drawingml/2006/main";
		// Image relationship ids follow call order, rId0 then rId1. One call gives an inline
		// drawing, the other an anchored one with positionV.
		Assert.Equal(new[] { "rId0", "rId1" }, document.Descendants(a + "blip").Select(b => (string)b.Attribute(R + "embed")).ToArray());
		XNamespace wp = "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing";
		Assert.Equal("914400", (string)document.Descendants(wp + "inline").Single().Element(wp + "extent").Attribute("cx"));
		Assert.Equal("1828800", (string)document.Descendants(wp + "positionV").Single().Value);
		using (WordprocessingDocument saved = WordprocessingDocument.Open(path, false)) {
			OpenXmlPart image = saved.MainDocumentPart.GetPartById("rId1");
			Assert.Equal("image/jpeg", image.ContentType);
			using (Stream stream = image.GetStream()) {
				// A JPEG stream begins with the bytes FF D8.
				Assert.Equal(0xFF, stream.ReadByte());
				Assert.Equal(0xD8, stream.ReadByte());
			}
		}
	}

	[Fact]
	public void PageBreakEndsTheSectionAndCloseWritesTheLastOne()
	{
		XDocument document = Write(h => {
			// Two more page starts after the first give two section breaks held in paragraphs, and
			// close adds the final sectPr as the body's last child.
			Assert.Equal(1, Module1.DocXInteropStartNewpage((void*)h));
			Assert.Equal(1, Module1.DocXInteropStartNewpage((void*)h));
		}, right: 2540, bottom: 3300);

		XElement body = document.Root.Element(W + "body");
		Assert.Equal(2, body.Elements(W + "p").Count(p => p.Descendants(W + "sectPr").Any()));
		XElement last = body.Elements().Last();
		Assert.Equal(W + "sectPr", last.Name);
		Assert.Equal("12240", (string)last.Element(W + "pgSz").Attribute(W + "w"));
		Assert.Equal("15840", (string)last.Element(W + "pgSz").Attribute(W + "h"));
	}

	[Fact]
	public void PageLongerThan22InchesIsScaledDown()
	{
		// 10000 px at 300 dpi is about 33.3 inches, so the height is held to 22 inches, 22 × 1440
		// = 31680 twips, and the width shrinks with it.
		XElement size = Write(h => { }, right: 6990, bottom: 10000).Descendants(W + "pgSz").Single();

		Assert.Equal("22176", (string)size.Attribute(W + "w"));
		Assert.Equal("31680", (string)size.Attribute(W + "h"));
	}

	[Fact]
	public void EntriesRejectNullHandlesPointsAndDegenerateShapes()
	{
		tagPOINT* point = New(new tagPOINT());
		tagRECT* rect = New(new tagRECT());
		_BITMAPHANDLE* bitmap = New(new _BITMAPHANDLE());
		// Each of these entries answers -13 to a null handle or handle pointer.
		Assert.Equal(-13, Module1.DocXInteropWriterInit(null, null, null));
		Assert.Equal(-13, Module1.DocXInteropSetPageDimensions(null, rect, 300, 300));
		Assert.Equal(-13, Module1.DocXInteropStartNewpage(null));
		Assert.Equal(-13, Module1.DocXInteropWriterClose(null));
		Assert.Equal(-13, Module1.DocXInteropWriterImage(null, bitmap, rect, 0));
		fixed (char* text = "x") {
			Assert.Equal(-13, Module1.DocXInteropWriterText(null, text, null, null, null, null, null, 0, 0, 0, 0, 0, 0));
		}
		Write(h => {
			void* handle = (void*)h;
			// Against a live handle, each of these calls is refused: a one-point polyline, a
			// two-point polygon, null points, a zero radius, a null end or start, null text, an
			// empty text box with no reference point, and an image with a missing or all-zero
			// target.
			Assert.Equal(-13, Module1.DocXInteropWriterPolyline(handle, point, 1, null));
			Assert.Equal(-13, Module1.DocXInteropWriterPolygon(handle, point, 2, null, null));
			Assert.Equal(-13, Module1.DocXInteropWriterPolyline(handle, null, 2, null));
			Assert.Equal(-13, Module1.DocXInteropWriterEllipse(handle, point, 0, 5, null, null));
			Assert.Equal(-13, Module1.DocXInteropWriterArc(handle, point, 0, 0, 90, null));
			Assert.Equal(-13, Module1.DocXInteropWriterLine(handle, point, null, null));
			Assert.Equal(-13, Module1.DocXInteropWriterRectangle(handle, null, point, null, null));
			Assert.Equal(-13, Module1.DocXInteropWriterText(handle, null, null, null, null, null, null, 0, 0, 0, 0, 0, 0));
			Assert.Equal(-13, Module1.DocXInteropWriterText(handle, (char*)point, null, null, null, null, null, 0, 0, 0, 0, 0, 1));
			Assert.Equal(-13, Module1.DocXInteropWriterImage(handle, bitmap, null, 0));
			Assert.Equal(-13, Module1.DocXInteropWriterImage(handle, bitmap, rect, 0));
		});
	}
}
