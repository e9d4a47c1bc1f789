/*
 * Calls the static row helpers directly with no session. A missing or unparsable int or float
 * reads as its type's MaxValue, and a missing string as empty. ClampAngle shifts the angle by at
 * most 360 and then clamps it.
 */
using Xunit;

// The data tables' row rules (CSCommonFunctionScript), which every table parser rests on.
public class TableRowTests
{
	[Fact]
	public void MissingOrUnreadableFieldsReadAsTheirMarkers()
	{
		string[] row = { "400101", "", "x", "1.5" };

		Assert.Equal(400101, CSCommonFunctionScript.GetIntData(row, 0));
		// "x" cannot be parsed and index 9 lies past the row, so both read as int.MaxValue.
		Assert.Equal(int.MaxValue, CSCommonFunctionScript.GetIntData(row, 2));
		Assert.Equal(int.MaxValue, CSCommonFunctionScript.GetIntData(row, 9));
		Assert.Equal(string.Empty, CSCommonFunctionScript.GetStringData(row, 9));
		Assert.Equal(1.5f, CSCommonFunctionScript.GetFloatData(row, 3));
		Assert.Equal(float.MaxValue, CSCommonFunctionScript.GetFloatData(row, 1));
	}

	[Fact]
	public void AngleIsShiftedByOneTurnAtMostThenClamped()
	{
		// -400 + 360 = -40 and 400 - 360 = 40; -800 + 360 = -440 is clamped to -360; 100 is
		// clamped to the given bounds, giving 30.
		Assert.Equal(-40f, CSCommonFunctionScript.ClampAngle(-400f));
		Assert.Equal(40f, CSCommonFunctionScript.ClampAngle(400f));
		Assert.Equal(-360f, CSCommonFunctionScript.ClampAngle(-800f));
		Assert.Equal(30f, CSCommonFunctionScript.ClampAngle(100f, -30f, 30f));
	}
}
