using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Xps.Packaging;
using System.Xml;

/// <summary>
/// The XPS drawing writer behind the XpsInteropWriter entry points. WPF's XPS objects belong to
/// the thread that made them, so one STA thread of this writer runs every action: CallAction
/// hands the action over through ThreadEvent and waits on MainEvent for its result. Coordinates
/// are page units (1/96 inch).
/// </summary>
internal class XPSVariables {
	internal enum MyAction {
		DoInitAction,
		DoStartNewpageAction,
		DoLineAction,
		DoRectangleAction,
		DoCloseAction
	}

	const string XpsNamespace = "http://schemas.microsoft.com/xps/2005/06";

	/// <summary>
	/// The action's arguments, by position: init takes the sbyte* path, a new page its tagRECT*,
	/// a line its two tagPOINT* and the tagLOGPEN*, a rectangle also the tagLOGBRUSH*.
	/// </summary>
	internal List<IntPtr> Parameters = new List<IntPtr>();
	internal AutoResetEvent MainEvent = new AutoResetEvent(false);
	internal AutoResetEvent ThreadEvent = new AutoResetEvent(false);

	MyAction action;
	int result;
	XpsDocument xpsDocument;
	IXpsFixedDocumentSequenceWriter sequenceWriter;
	IXpsFixedDocumentWriter documentWriter;
	IXpsFixedPageWriter pageWriter;

	internal XPSVariables() {
		Thread thread = new Thread(Run);
		thread.SetApartmentState(ApartmentState.STA);
		thread.IsBackground = true;
		thread.Start();
	}

	internal int CallAction(MyAction myAction) {
		action = myAction;
		ThreadEvent.Set();
		MainEvent.WaitOne();
		return result;
	}

	/// <summary>
	/// Runs each action handed over until the close action. A failure gives the code that the
	/// entry point itself returns on an exception.
	/// </summary>
	void Run() {
		MyAction done;
		do {
			ThreadEvent.WaitOne();
			done = action;
			try {
				result = DoAction(done);
			}
			catch (Exception) {
				result = done == MyAction.DoInitAction ? -30 : done == MyAction.DoStartNewpageAction ? -310 : 0;
			}
			MainEvent.Set();
		} while (done != MyAction.DoCloseAction);
	}

	unsafe int DoAction(MyAction myAction) {
		switch (myAction) {
			case MyAction.DoInitAction:
				string path = new string((sbyte*)Parameters[0]);
				if (File.Exists(path)) {
					File.Delete(path);
				}
				xpsDocument = new XpsDocument(path, FileAccess.ReadWrite);
				sequenceWriter = xpsDocument.AddFixedDocumentSequence();
				documentWriter = sequenceWriter.AddFixedDocument();
				return 1;
			case MyAction.DoStartNewpageAction:
				tagRECT* rect = (tagRECT*)Parameters[0];
				EndPage();
				pageWriter = documentWriter.AddFixedPage();
				pageWriter.XmlWriter.WriteStartElement("FixedPage", XpsNamespace);
				pageWriter.XmlWriter.WriteAttributeString("Width", Number(rect->right - rect->left));
				pageWriter.XmlWriter.WriteAttributeString("Height", Number(rect->bottom - rect->top));
				pageWriter.XmlWriter.WriteAttributeString("xml", "lang", null, "und");
				return 1;
			case MyAction.DoLineAction:
				tagPOINT* from = (tagPOINT*)Parameters[0];
				tagPOINT* to = (tagPOINT*)Parameters[1];
				return WritePath("M " + Point(from->x, from->y) + " L " + Point(to->x, to->y), (tagLOGPEN*)Parameters[2], null);
			case MyAction.DoRectangleAction:
				tagPOINT* p1 = (tagPOINT*)Parameters[0];
				tagPOINT* p2 = (tagPOINT*)Parameters[1];
				return WritePath("M " + Point(p1->x, p1->y) + " L " + Point(p2->x, p1->y) + " " + Point(p2->x, p2->y) + " " + Point(p1->x, p2->y) + " Z", (tagLOGPEN*)Parameters[2], (tagLOGBRUSH*)Parameters[3]);
			default:
				EndPage();
				documentWriter.Commit();
				sequenceWriter.Commit();
				xpsDocument.Close();
				return 1;
		}
	}

	/// <summary>
	/// A Path on the open page: stroked with the pen (black, one unit wide, when there is none;
	/// not at all for PS_NULL) and filled with the brush's colour unless it is hollow.
	/// </summary>
	unsafe int WritePath(string data, tagLOGPEN* pPen, tagLOGBRUSH* pBrush) {
		if (pageWriter == null) {
			return 0;
		}
		XmlWriter writer = pageWriter.XmlWriter;
		writer.WriteStartElement("Path");
		writer.WriteAttributeString("Data", data);
		if (pBrush != null && pBrush->lbStyle != 1) {
			writer.WriteAttributeString("Fill", Color(pBrush->lbColor));
		}
		if (pPen == null || pPen->lopnStyle != 5) {
			writer.WriteAttributeString("Stroke", Color(pPen == null ? 0 : pPen->lopnColor));
			writer.WriteAttributeString("StrokeThickness", Number(pPen == null ? 1 : Math.Max(1, Math.Max(pPen->lopnWidth.x, pPen->lopnWidth.y))));
			string[] dashes = { null, "3 1", "1 1", "3 1 1 1", "3 1 1 1 1 1" };
			if (pPen != null && pPen->lopnStyle < 5 && dashes[pPen->lopnStyle] != null) {
				writer.WriteAttributeString("StrokeDashArray", dashes[pPen->lopnStyle]);
			}
		}
		writer.WriteEndElement();
		return 1;
	}

	void EndPage() {
		if (pageWriter != null) {
			pageWriter.XmlWriter.WriteEndElement();
			pageWriter.Commit();
			pageWriter = null;
		}
	}

	/// <summary>
	/// A COLORREF (red in the low byte) as XPS's #AARRGGBB.
	/// </summary>
	static string Color(uint colorref) {
		return string.Format("#FF{0:X2}{1:X2}{2:X2}", colorref & 255, colorref >> 8 & 255, colorref >> 16 & 255);
	}

	static string Number(double value) {
		return value.ToString(CultureInfo.InvariantCulture);
	}

	static string Point(int x, int y) {
		return Number(x) + "," + Number(y);
	}
}
