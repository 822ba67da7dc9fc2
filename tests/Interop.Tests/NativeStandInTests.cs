/*
 * Calls Module1's wrappers for temp-file creation, file deletion, abs, and raw memory fill and
 * copy, and checks their results against the file system and the bytes written.
 */
using System.IO;
using Xunit;

/// <summary>
/// The utility wrappers, through the native stand-ins they reach under Mono.
/// </summary>
public unsafe class NativeStandInTests
{
	[Fact]
	public void TempFileIsCreatedUniqueAndDeleted()
	{
		// Each buffer holds 260 chars for a returned path.
		char* first = stackalloc char[260];
		char* second = stackalloc char[260];
		char* third = stackalloc char[260];
		fixed (char* folder = Path.GetTempPath(), prefix = "tst") {
			Assert.NotEqual(0u, Module1.GetTempFileName(folder, prefix, 0, first));
			Assert.NotEqual(0u, Module1.GetTempFileName(folder, prefix, 0, second));
			// A nonzero unique value comes back as given.
			Assert.Equal(0x1234u, Module1.GetTempFileName(folder, prefix, 0x1234, third));
		}
		string name = new string(first);
		Assert.StartsWith(Path.Combine(Path.GetTempPath(), "tst"), name);
		Assert.NotEqual(name, new string(second));
		Assert.True(File.Exists(name));

		Assert.Equal(1, Module1.DeleteFile(first));
		Assert.Equal(1, Module1.DeleteFile(second));
		Assert.False(File.Exists(name));
		// Deleting a file that no longer exists returns 0.
		Assert.Equal(0, Module1.DeleteFile(first));
	}

	[Fact]
	public void AbsAndMemoryWrappers()
	{
		Assert.Equal(42, Module1.abs(-42));
		Assert.Equal(7, Module1.abs(7));

		char* text = stackalloc char[2];
		Module1.MemorySet(text, 0x41, 4);
		Assert.Equal("\u4141\u4141", new string(text, 0, 2));
		sbyte* bytes = stackalloc sbyte[4];
		Module1.MemoryCopy(bytes, text, 4);
		Assert.Equal(0x41, bytes[3]);
		tagRGBQUAD source = new tagRGBQUAD { rgbRed = 9 }, target;
		// Four bytes copy the whole RGBQUAD.
		Module1.MemoryCopy(&target, &source, 4);
		Assert.Equal(9, target.rgbRed);
	}
}
