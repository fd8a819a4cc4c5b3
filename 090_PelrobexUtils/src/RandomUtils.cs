using System;
using System.Text;

namespace Pelrobex.Utils
{
	public class RandomUtils
	{
		/// <summary>
		/// One shared instance avoids identically seeded sequences from separate instances created
		/// close together; Random is not thread safe, so concurrent callers share that risk.
		/// </summary>
		static readonly Random random = new Random();

		public static Random Random
		{
			get
			{
				return random;
			}
		}

		#region Strings

		/// <summary>
		/// Generates a random string with the given length
		/// </summary>
		/// <param name="size">Size of the string</param>
		/// <param name="lowerCase">If true, generate lowercase string</param>
		/// <returns>Random string</returns>
		public static string RandomString(int size, bool lowerCase)
		{
			StringBuilder builder = new StringBuilder();
			char ch;

			for (int i = 0; i < size; i++)
			{
				// Next(1, 26) yields 1 to 25, so letters run from 'B' to 'Z' and 'A' never
				// appears.
				ch = Convert.ToChar(random.Next(1, 26) + 65);
				builder.Append(ch);
			}

			if (lowerCase)
				return builder.ToString().ToLower();

			return builder.ToString();
		}

		#endregion

		#region Values

		/// <summary>
		/// Generates a radom integer number
		/// </summary>
		/// <param name="minValue">Minimum value to generate</param>
		/// <param name="maxValue">Maximum value to generate</param>
		/// <returns>Integer number value</returns>
		public static int RandomInteger(int minValue, int maxValue)
		{
			// maxValue is exclusive, as in Random.Next, and maxValue must not be below minValue.
			return random.Next(minValue, maxValue);
		}

		/// <summary>
		/// Generates a radom double number
		/// </summary>
		/// <param name="minValue">Minimum value to generate</param>
		/// <param name="maxValue">Maximum value to generate</param>
		/// <param name="decimals">Number of decimals</param>
		/// <returns>Double number value</returns>
		public static double RandomDouble(double minValue, double maxValue, int decimals)
		{
            // The unrounded result lies in [minValue, maxValue); rounding can reach maxValue, e.g.
            // 9.996 with 2 decimals gives 10.00.
            return Math.Round(random.NextDouble() * (maxValue - minValue) + minValue, decimals);
		}

		/// <summary>
		/// Generates a random boolean value
		/// </summary>
		/// <returns>boolean value</returns>
		public static bool RandomBoolean()
		{
			// Values 513 to 1023 give true, so true comes up 511 times in 1024, slightly under
			// half.
			return RandomInteger(0, 1024) > 512;
		}

		#endregion

		#region Date and Time

		/// <summary>
		/// Generates a random date
		/// </summary>
		/// <returns>Date value</returns>
		public static DateTime RandomDate()
		{
			return RandomDate(DateTime.Now);
		}

		/// <summary>
		/// Generates a random date
		/// </summary>
		/// <param name="startDate">Date range start</param>
		/// <returns>Date value</returns>
		public static DateTime RandomDate(DateTime startDate)
		{
			// A start date later than now gives a negative day count, and Next then throws
			// ArgumentOutOfRangeException.
			TimeSpan timeSpan = DateTime.Now.Subtract(startDate);

			// The upper bound is exclusive, so today itself is never returned; a start within the
			// last day always returns the start date.
			return startDate.AddDays(RandomInteger(0, timeSpan.Days));
		}

		public static DateTime RandomTime()
		{
			return RandomTime(DateTime.Now.TimeOfDay);
		}

		public static DateTime RandomTime(TimeSpan startTime)
		{
			TimeSpan endTime = DateTime.Now.TimeOfDay.Subtract(startTime);

			// The whole gap in seconds is used, so the offset spans the range up to now; a
			// negative gap makes Next throw.
			return new DateTime(1, 1, 1).Add(startTime.Add(new TimeSpan(0, 0, RandomInteger(0, (int)endTime.TotalSeconds))));
		}

		#endregion
	}
}
