namespace MelneNia
{
	/// <summary>
	/// Utility class; FRM_MelneNia holds one but uses none of its members.
	/// </summary>
	public class Util
	{
	}
}
