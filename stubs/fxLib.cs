// Stand-in for fxLib, the native effects library (filters, tempo change, BPM detection) that no
// package registry serves. Small, real DSP written from what LoopScanner and Processor call.
//
// EffectFilter: a second-order (biquad, RBJ cookbook) Butterworth filter for mono float samples at
//   44.1 kHz, filtered in place. SetFilterFunction(type, a, b): type 0 = low-pass, 1 = high-pass;
//   a = cutoff in units of 100 Hz (5 -> 500 Hz, 10 -> 1 kHz; -3 dB there, 12 dB per octave
//   beyond); b = Q, 0 meaning Butterworth (0.7071: flat pass band, no resonant peak, so a kick
//   keeps its level in the low band and a click in the high band). Process(buffer, start, length,
//   a, b) filters buffer[start .. start+length); a nonzero a or b there replaces the cutoff or Q
//   for that call (the callers pass 0, 0). The filter state carries over between Process calls
//   and is cleared by SetFilterFunction.
//
// EffectChangeTempo: both methods take interleaved 16-bit stereo, read input frames
//   start .. start+frames-1 only, and write exactly round(frames * 100 / (100 + percent)) frames
//   (percent = 1/factor*100 - 100, so -20 makes the output 1.25 times as long), clamped to the
//   short range. Nothing is written when percent <= -100.
//   ChangeRate resamples by linear interpolation: speed and pitch change together.
//   Process keeps the pitch (WSOLA): Hann-windowed segments of 2048 frames are overlap-added every
//   1024 output frames. Each segment is read near its proportional input position, moved by up
//   to 512 frames to the start whose first half best matches (normalised cross-correlation of
//   the mono mix) the input that would naturally follow the previous segment, so the overlaps
//   join in phase. Inputs under 4096 frames are resampled with ChangeRate instead.
//
// BPMDetector(channels, rate): InputData mixes the fed frames to mono and keeps the energy of
//   every 128-sample hop. Detect() turns that into an onset envelope (the rise of the log level
//   over a 1024-sample triangular window), autocorrelates it, and scores every tempo from 60 to
//   200 BPM in 0.05 BPM steps by the (lightly smoothed) autocorrelation summed at 1 to 4 beat
//   periods. Beats at tempo T repeat at T/2 as well, so a winner whose double scores above 0.84
//   of it is doubled. It returns the tempo in BPM, or 0 for silence or less than 3 seconds fed.
using System;
using System.Collections.Generic;

namespace fxLib
{
	public class EffectFilter
	{
		private const float SampleRate = 44100f;

		private int type;
		private float cutoffScale = 10;
		private float q;
		private double x1, x2, y1, y2;

		public void SetFilterFunction(int type, float a, float b)
		{
			this.type = type;
			this.cutoffScale = a;
			this.q = b;
			this.x1 = this.x2 = this.y1 = this.y2 = 0;
		}

		unsafe public void Process(float* buffer, int start, int length, float a, float b)
		{
			float scale = a != 0 ? a : this.cutoffScale;
			float quality = b != 0 ? b : this.q;
			if (quality <= 0)
				quality = 0.70710678f;
			double cutoff = scale * 100.0;
			if (cutoff < 1)
				cutoff = 1;
			if (cutoff > SampleRate * 0.49)
				cutoff = SampleRate * 0.49;

			double w0 = 2 * Math.PI * cutoff / SampleRate;
			double cosW = Math.Cos(w0);
			double alpha = Math.Sin(w0) / (2 * quality);
			double b0, b1, b2;
			if (this.type == 1)
			{
				b0 = (1 + cosW) / 2;
				b1 = -(1 + cosW);
			}
			else
			{
				b0 = (1 - cosW) / 2;
				b1 = 1 - cosW;
			}
			b2 = b0;
			double a0 = 1 + alpha;
			double a1 = -2 * cosW;
			double a2 = 1 - alpha;
			b0 /= a0; b1 /= a0; b2 /= a0; a1 /= a0; a2 /= a0;

			double px1 = this.x1, px2 = this.x2, py1 = this.y1, py2 = this.y2;
			for (int i = start; i < start + length; i++)
			{
				double x = buffer[i];
				double y = b0 * x + b1 * px1 + b2 * px2 - a1 * py1 - a2 * py2;
				px2 = px1;
				px1 = x;
				py2 = py1;
				py1 = y;
				buffer[i] = (float)y;
			}
			this.x1 = px1;
			this.x2 = px2;
			this.y1 = py1;
			this.y2 = py2;
		}
	}

	public class EffectChangeTempo
	{
		private const int SegmentLength = 2048;
		private const int SeekRange = 512;

		// Output frame count for a tempo change of percent: round(frames * 100 / (100 + percent)).
		private static int OutputFrames(int frames, float percent)
		{
			if (frames <= 0 || !(100.0 + percent > 0))
				return 0;
			double exact = (double)frames * 100.0 / (100.0 + (double)percent);
			if (exact > int.MaxValue / 2)
				return 0;
			return (int)Math.Round(exact);
		}

		private static short ToShort(double v)
		{
			v = Math.Round(v);
			if (v > 32767)
				return 32767;
			if (v < -32768)
				return -32768;
			return (short)v;
		}

		unsafe public void ChangeRate(short* input, int start, int frames, short* output, float percent)
		{
			int outFrames = OutputFrames(frames, percent);
			if (outFrames <= 0)
				return;
			short* src = input + start * 2;
			double step = (double)frames / outFrames;
			for (int i = 0; i < outFrames; i++)
			{
				double pos = i * step;
				int idx = (int)pos;
				if (idx > frames - 1)
					idx = frames - 1;
				int next = idx + 1 < frames ? idx + 1 : idx;
				double frac = pos - idx;
				for (int c = 0; c < 2; c++)
				{
					double v = src[idx * 2 + c] * (1 - frac) + src[next * 2 + c] * frac;
					output[i * 2 + c] = ToShort(v);
				}
			}
		}

		unsafe public void Process(short* input, int start, int frames, short* output, float percent)
		{
			int outFrames = OutputFrames(frames, percent);
			if (outFrames <= 0)
				return;
			if (frames < SegmentLength * 2)
			{
				this.ChangeRate(input, start, frames, output, percent);
				return;
			}
			short* src = input + start * 2;
			int hop = SegmentLength / 2;
			double ratio = (double)frames / outFrames;

			// Periodic Hann window, sampled at half-sample offsets so it is never exactly zero.
			double[] window = new double[SegmentLength];
			for (int j = 0; j < SegmentLength; j++)
				window[j] = 0.5 - 0.5 * Math.Cos(2 * Math.PI * (j + 0.5) / SegmentLength);

			double[] sum = new double[outFrames * 2];
			double[] weight = new double[outFrames];
			int previous = -1;
			for (int s = 0; s < outFrames; s += hop)
			{
				// The segment written at output frame s is read from input frame pos.
				int length = Math.Min(SegmentLength, outFrames - s);
				int limit = frames - length;
				int pos = Math.Min((int)(s * ratio), limit);
				if (previous >= 0)
					pos = this.BestMatch(src, Math.Min(previous + hop, frames - hop), pos, limit, Math.Min(hop, length));
				for (int j = 0; j < length; j++)
				{
					double w = window[j];
					int o = s + j;
					sum[o * 2] += src[(pos + j) * 2] * w;
					sum[o * 2 + 1] += src[(pos + j) * 2 + 1] * w;
					weight[o] += w;
				}
				previous = pos;
			}
			for (int i = 0; i < outFrames; i++)
			{
				output[i * 2] = ToShort(sum[i * 2] / weight[i]);
				output[i * 2 + 1] = ToShort(sum[i * 2 + 1] / weight[i]);
			}
		}

		// Returns the start within SeekRange of nominal (and within 0 .. limit) whose first
		// compare frames best match the input at target, where the previous segment would
		// naturally continue. Searches every 4th start on every 4th frame, then refines around
		// the best of those on every frame.
		unsafe private int BestMatch(short* src, int target, int nominal, int limit, int compare)
		{
			int from = Math.Max(0, nominal - SeekRange);
			int to = Math.Min(limit, nominal + SeekRange);
			if (from >= to)
				return Math.Max(0, Math.Min(nominal, limit));
			int best = from;
			double bestScore = double.MinValue;
			for (int cand = from; cand <= to; cand += 4)
			{
				double score = Similarity(src, target, cand, compare, 4);
				if (score > bestScore)
				{
					bestScore = score;
					best = cand;
				}
			}
			int coarse = best;
			bestScore = double.MinValue;
			for (int cand = Math.Max(from, coarse - 3); cand <= Math.Min(to, coarse + 3); cand++)
			{
				double score = Similarity(src, target, cand, compare, 1);
				if (score > bestScore)
				{
					bestScore = score;
					best = cand;
				}
			}
			return best;
		}

		// Cross-correlation of the mono mix at target and at cand, normalised by the energy at
		// cand, over compare frames taken every stride frames.
		unsafe private static double Similarity(short* src, int target, int cand, int compare, int stride)
		{
			double cross = 0, energy = 1;
			for (int j = 0; j < compare; j += stride)
			{
				double t = src[(target + j) * 2] + src[(target + j) * 2 + 1];
				double c = src[(cand + j) * 2] + src[(cand + j) * 2 + 1];
				cross += t * c;
				energy += c * c;
			}
			return cross / Math.Sqrt(energy);
		}
	}

	public class BPMDetector
	{
		private const int Hop = 128;
		private const int Smooth = 8;
		private const double MinBpm = 60;
		private const double MaxBpm = 200;

		private int channels;
		private int rate;
		private List<float> energies = new List<float>();
		private double hopEnergy;
		private int hopCount;
		private double[] acf;
		private double framesPerSecond;
		private int periods;

		public BPMDetector(int channels, int rate)
		{
			this.channels = channels < 1 ? 1 : channels;
			this.rate = rate;
		}

		unsafe public void InputData(short* frames, int count)
		{
			for (int i = 0; i < count; i++)
			{
				double mono = 0;
				for (int c = 0; c < this.channels; c++)
					mono += frames[i * this.channels + c];
				mono /= this.channels * 32768.0;
				this.hopEnergy += mono * mono;
				this.hopCount++;
				if (this.hopCount == Hop)
				{
					this.energies.Add((float)this.hopEnergy);
					this.hopEnergy = 0;
					this.hopCount = 0;
				}
			}
		}

		public float Detect()
		{
			this.framesPerSecond = (double)this.rate / Hop;
			int n = this.energies.Count - Smooth;
			if (this.rate <= 0 || n < this.framesPerSecond * 3)
				return 0;

			// Onset envelope: rise of the log level, measured over a triangular window of Smooth
			// hops (1024 samples) so that steady tones do not ripple; mean removed.
			double[] onset = new double[n];
			double previous = 0, mean = 0, weights = Smooth * Smooth / 4.0;
			for (int i = 0; i < n; i++)
			{
				double e = 0;
				for (int k = 0; k < Smooth; k++)
					e += this.energies[i + k] * Math.Min(k + 1, Smooth - k);
				double level = Math.Log(1 + 1000 * Math.Sqrt(e / (Hop * weights)));
				onset[i] = i > 0 && level > previous ? level - previous : 0;
				previous = level;
				mean += onset[i];
			}
			mean /= n;
			if (mean <= 0)
				return 0;
			for (int i = 0; i < n; i++)
				onset[i] -= mean;

			// Autocorrelation up to four beats at the slowest tempo.
			int maxLag = (int)(this.framesPerSecond * 60 / MinBpm * 4) + 2;
			if (maxLag > n - 1)
				maxLag = n - 1;
			this.acf = new double[maxLag + 1];
			for (int lag = 1; lag <= maxLag; lag++)
			{
				double r = 0;
				for (int i = 0; i + lag < n; i++)
					r += onset[i] * onset[i + lag];
				this.acf[lag] = r / n;
			}
			// A beat seldom falls on a whole hop, so its peaks are spread over neighbouring lags:
			// a binomial smoothing (1 4 6 4 1) lets the scoring below read them evenly.
			double[] raw = this.acf;
			this.acf = new double[maxLag + 1];
			for (int lag = 1; lag <= maxLag; lag++)
			{
				double sum = 0, weight = 0;
				for (int k = -2; k <= 2; k++)
				{
					if (lag + k < 1 || lag + k > maxLag)
						continue;
					double w = k == 0 ? 6 : (k == 1 || k == -1 ? 4 : 1);
					sum += raw[lag + k] * w;
					weight += w;
				}
				this.acf[lag] = sum / weight;
			}
			// Every tempo is scored on the same number of beat periods: as many (up to 4) as the
			// autocorrelation holds at the slowest tempo.
			this.periods = (int)((maxLag - 1) / (this.framesPerSecond * 60 / MinBpm));
			if (this.periods > 4)
				this.periods = 4;

			double best = 0, bestScore = double.MinValue;
			for (int step = 0; step <= (int)((MaxBpm - MinBpm) * 20); step++)
			{
				double bpm = MinBpm + step * 0.05;
				double score = this.Score(bpm);
				if (score > bestScore)
				{
					bestScore = score;
					best = bpm;
				}
			}
			// Beats at tempo T also repeat at T/2, so a slow winner whose double scores nearly as
			// well is taken to be that double. (Beats at T score only about half at 2T.)
			if (best * 2 <= MaxBpm && this.Score(best * 2) > 0.84 * bestScore)
				best *= 2;
			return (float)Math.Round(best, 2);
		}

		// Autocorrelation summed at 1 .. periods beat periods of the tempo (linearly interpolated).
		private double Score(double bpm)
		{
			double period = this.framesPerSecond * 60 / bpm;
			double score = 0;
			for (int k = 1; k <= this.periods; k++)
			{
				double lag = period * k;
				int l = (int)lag;
				double frac = lag - l;
				score += this.acf[l] * (1 - frac) + this.acf[l + 1] * frac;
			}
			return score;
		}
	}
}
