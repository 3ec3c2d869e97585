// Stand-in for the maker's framework utilities (bririlin.unity.util, bririlin.common.cfg,
// bririlin.unity.surface): only the members the game calls.
using System;

namespace bririlin.unity.util
{
	public static class StringUtil
	{
		public static string[] Split(string text, string separator) { return text.Split(new string[] { separator }, StringSplitOptions.None); }
		/// <summary>Pads with zeros on the left to the given width.</summary>
		public static string FormatString(string text, int width) { return text.PadLeft(width, '0'); }
	}

	public static class BitUtil
	{
		public static int On(int value, int bits) { return value | bits; }
		public static int Off(int value, int bits) { return value & ~bits; }
	}

	public static class Log
	{
		public static void Info(object o) { Console.Error.WriteLine(o); }
	}
}

namespace bririlin.common.cfg
{
	public static class Config
	{
		public static bool PTW = Environment.GetEnvironmentVariable("PTW") == "1";
	}
}

namespace bririlin.unity.surface
{
	public class TouchOption
	{
		public int[] values_;
		public static TouchOption Create(int[] values) { return new TouchOption { values_ = values }; }
	}
}
