using System;
using System.Runtime.InteropServices;

/// <summary>
/// The Windows structures that native callers hand in. Module1 reads them through pointers, so
/// the field order and sizes must stay as Windows lays them out.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagRECT {
	public int left;
	public int top;
	public int right;
	public int bottom;
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagPOINT {
	public int x;
	public int y;
}

/// <summary>
/// The width is a POINT at offsets 4 and 8; the colour at offset 12 is a COLORREF, red in the
/// low byte.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagLOGPEN {
	public uint lopnStyle;
	public tagPOINT lopnWidth;
	public uint lopnColor;
}

/// <summary>
/// lbHatch is pointer sized, and sits at offset 8 on 32 and 64 bits alike.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal struct tagLOGBRUSH {
	public uint lbStyle;
	public uint lbColor;
	public UIntPtr lbHatch;
}

[StructLayout(LayoutKind.Sequential)]
internal unsafe struct tagLOGFONTA {
	public int lfHeight;
	public int lfWidth;
	public int lfEscapement;
	public int lfOrientation;
	public int lfWeight;
	public byte lfItalic;
	public byte lfUnderline;
	public byte lfStrikeOut;
	public byte lfCharSet;
	public byte lfOutPrecision;
	public byte lfClipPrecision;
	public byte lfQuality;
	public byte lfPitchAndFamily;
	public fixed sbyte lfFaceName[32];
}

[StructLayout(LayoutKind.Sequential)]
internal struct tagRGBQUAD {
	public byte rgbBlue;
	public byte rgbGreen;
	public byte rgbRed;
	public byte rgbReserved;
}
