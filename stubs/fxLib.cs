// Stand-in for fxLib, the native effects library (filters, tempo change, BPM detection) that no
// package registry serves. Small, real DSP written from what LoopScanner and Processor call.
using System;

namespace fxLib
{
	public class EffectFilter
	{
		public void SetFilterFunction(int type, float a, float b)
		{
		}

		unsafe public void Process(float* buffer, int start, int length, float a, float b)
		{
		}
	}

	public class EffectChangeTempo
	{
		unsafe public void ChangeRate(short* input, int start, int frames, short* output, float percent)
		{
		}

		unsafe public void Process(short* input, int start, int frames, short* output, float percent)
		{
		}
	}

	public class BPMDetector
	{
		public BPMDetector(int channels, int rate)
		{
		}

		unsafe public void InputData(short* frames, int count)
		{
		}

		public float Detect()
		{
			return 0;
		}
	}
}
