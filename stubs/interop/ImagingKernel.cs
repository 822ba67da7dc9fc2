// Stand-in declarations of the imaging kernel's structures that Module1's externs take. Their
// layout is the one the native stand-in (stubs/native/interop_stubs.c) reads, not the kernel's.

/// <summary>
/// A bitmap in memory: top-down rows of BytesPerLine bytes, 24 bits per pixel in blue, green,
/// red order.
/// </summary>
internal unsafe struct _BITMAPHANDLE
{
	internal uint uStructSize;
	internal int Width;
	internal int Height;
	internal int BitsPerPixel;
	internal int BytesPerLine;
	internal byte* Data;
}

/// <summary>
/// Save options; the stand-in kernel reads none of them.
/// </summary>
internal struct _SAVEFILEOPTION
{
	internal uint uStructSize;
}

internal struct _SAVEFILEOPTIONA
{
	internal uint uStructSize;
}
