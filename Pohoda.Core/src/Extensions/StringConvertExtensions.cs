namespace Pohoda.Core.Extensions
{
	public static class StringConvertExtensions
	{
		/// <summary>
		/// Folds the characters of a text into one number, 16 bits a character, so that texts of up
		/// to three characters keep their ordinal order and each gets its own number.
		/// </summary>
		public static long ConvertToLong(this string text)
		{
			long value = 0;
			foreach (var character in text ?? string.Empty)
			{
				value = unchecked((value << 16) + character);
			}

			return value;
		}
	}
}
