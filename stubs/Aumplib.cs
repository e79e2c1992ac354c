// Stand-in for the Aumplib audio conversion library (Arbingersys.Audio.Aumplib), which no
// package registry serves. FRM_MelneNia only declares fields of these types, so only the
// types are here.
namespace Arbingersys.Audio.Aumplib
{
	public class Aumpel
	{
		public enum soundFormat
		{
			WAV,
			MP3
		}
	}
}
