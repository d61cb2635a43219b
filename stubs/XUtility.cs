// Stand-in for the SGP runtime library (namespace SGP.XUtility): the thread interface handed to
// animation code, the exception that ends an animation thread when its window closes, and
// random numbers.
using System;

namespace SGP.XUtility
{
	public interface IXThread
	{
	}

	public class XThreadAbortException : Exception
	{
		public XThreadAbortException() : base("The animation was ended.")
		{
		}
	}

	public static class XMath
	{
		private static readonly System.Random generator = new System.Random();

		// A whole number n with min <= n < max.
		public static int Random(int min, int max)
		{
			lock (generator)
				return generator.Next(min, max);
		}
	}
}
