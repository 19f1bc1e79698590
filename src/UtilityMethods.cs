using System.Globalization;

public static class UtilityMethods
{
	public static int ToInt (float value)
	{
		return (int)value;
	}

	// Digits in groups of three, as 1,234,567.
	public static string Int2StringSorted (int value)
	{
		return value.ToString ("N0", CultureInfo.InvariantCulture);
	}
}
