/*
 * Checks Module1's unit conversions and angle normalisers against worked values at 300 dpi,
 * calling the pointer-taking angle helpers on locals in place.
 */
using Xunit;

/// <summary>
/// The unit and angle rules the DOCX writer rests on, with the values its comments give.
/// </summary>
public unsafe class ConversionTests
{
	[Fact]
	public void PixelConversionsAtThreeHundredDpi()
	{
		// 300 px at 300 dpi is one inch, which is 1440 twips. 150 px is half an inch, or 36
		// points. One inch is 914400 EMU, so one pixel is 914400 / 300 = 3048. A scale of 0.5
		// halves 1440 to 720.
		Assert.Equal(1440f, Module1.PixelsToTwips(300f, 1.0, 300));
		Assert.Equal(300f, Module1.TwipsToPixels(1440f, 1.0, 300));
		Assert.Equal(36f, Module1.PixelsToPoints(150f, 1.0, 300));
		Assert.Equal(3048, Module1.PixelToEMU(1f, 1.0, 300));
		Assert.Equal(914400, Module1.PixelToEMU(300f, 1.0, 300));
		Assert.Equal(720f, Module1.PixelsToTwips(300f, 0.5, 300));
	}

	[Theory]
	[InlineData(255, "0000ff")]
	[InlineData(0xABCDEF, "abcdef")]
	[InlineData(0, "000000")]
	[InlineData(-5, "000000")]
	[InlineData(0x1000000, "1000000")]
	public void ToHexStringIsLowercasePaddedToSixDigits(int value, string expected)
	{
		// Negative input gives six zeros, and a value wider than six digits is not cut.
		Assert.Equal(expected, Module1.ToHexString(value));
	}

	[Theory]
	[InlineData(30.0, -90.0, 300.0, 90.0)]
	[InlineData(400.0, -20.0, 20.0, 20.0)]
	[InlineData(-30.0, 10.0, 330.0, 10.0)]
	public void FixStartAndSweepAnglesTurnsANegativeSweepAround(double start, double sweep, double fixedStart, double fixedSweep)
	{
		// Start 30 with sweep -90 becomes start -60, brought into one turn as 300, with sweep 90.
		Module1.FixStartAndSweepAngles(&start, &sweep);
		Assert.Equal(fixedStart, start);
		Assert.Equal(fixedSweep, sweep);
	}

	[Theory]
	[InlineData(-30.0, 0.0, 330.0, 360.0)]
	[InlineData(360.0, 400.0, 0.0, 40.0)]
	public void FixStartAndEndAnglesKeepsBothInOneTurn(double start, double end, double fixedStart, double fixedEnd)
	{
		Module1.FixStartAndEndAngles(&start, &end);
		Assert.Equal(fixedStart, start);
		Assert.Equal(fixedEnd, end);
	}

	[Theory]
	[InlineData(450.5, 90.0)]
	[InlineData(-360.0, -360.0)]
	[InlineData(200.0, 200.0)]
	public void ConvertAngleTruncatesAnglesAboveOneTurn(double angle, double expected)
	{
		// 450.5 loses one turn and its fraction to give 90.
		Module1.ConvertAngle(&angle);
		Assert.Equal(expected, angle);
	}
}
