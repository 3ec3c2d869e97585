// Stand-in for the maker's Java compatibility layer (java.lang, java.util): only the members the game calls.
using System;
using System.Collections;

namespace java.lang
{
	public class JInteger
	{
		int value_;
		public JInteger(int value) { value_ = value; }
		public int IntValue() { return value_; }
	}

	public static class JSystem
	{
		public static void Arraycopy(Array src, int srcPos, Array dest, int destPos, int length) { Array.Copy(src, srcPos, dest, destPos, length); }
	}

	public static class JString
	{
		public static string ValueOf(int value) { return value.ToString(); }
	}

	public static class JTool
	{
		/// <summary>Makes a jagged array of type T with the given sizes, one per level.</summary>
		public static T MakeArray<T>(int[] dims) { return (T)(object)Make(typeof(T), dims, 0); }

		static Array Make(Type type, int[] dims, int level)
		{
			Array array = Array.CreateInstance(type.GetElementType(), dims[level]);
			if (level + 1 < dims.Length)
				for (int index = 0; index < dims[level]; index++)
					array.SetValue(Make(type.GetElementType(), dims, level + 1), index);
			return array;
		}
	}
}

namespace java.util
{
	public class Vector : ArrayList
	{
		public void AddElement(object o) { Add(o); }
		public object ElementAt(int index) { return this[index]; }
		public int Size() { return Count; }
		public void RemoveElementAt(int index) { RemoveAt(index); }
		public void RemoveAllElements() { Clear(); }
	}
}
