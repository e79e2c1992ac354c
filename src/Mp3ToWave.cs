using System;
using System.IO;

namespace MelneNia
{
	public class Mp3ToWave
	{
		public static void Convert(string[] files)
		{
		}
	}
}
