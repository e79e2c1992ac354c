/*
 * Serializable container of settings and per-slot state; the constructor gives each of its five
 * per-slot arrays a fixed length of 16.
 */
using System;

namespace MelneNia
{
	[Serializable]
	public class ManglerData
	{
		public bool[] Leds;

		public int[] Sequence;

		/// <summary>
		/// Not used to size the arrays, which stay at 16 entries whatever this holds.
		/// </summary>
		public int NumberOfSlots;

		public int MaxLoopsDipped;

		public bool[] dipped;

		public string[] loops;

		public int[] LoopDip;

		public string DefaultDipFolder;

		public string DefaultTemplateFolder;

		public int SlotCrossFade;

		public int RandomReversalPercentage;

		public int RandomLoopdipPercentage;

		public ManglerData()
		{
			this.Leds = new bool[16];
			this.Sequence = new int[16];
			this.dipped = new bool[16];
			this.loops = new string[16];
			this.LoopDip = new int[16];
		}
	}
}
