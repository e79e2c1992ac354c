using System;
using System.IO;

/// <summary>
/// Songs the tests scan: 16-bit WAV with a 44-byte header and a loud click on every beat.
/// </summary>
public static class Songs
{
	public static string Folder
	{
		get { return Directory.CreateDirectory(Path.Combine(MainWindow.InstallPath, "TestSongs")).FullName; }
	}

	/// <summary>
	/// A click every beat, silent between; no clicks from quietFrom to quietTo seconds; a steady
	/// sine of toneHz under it when toneHz is above 0.
	/// </summary>
	public static string Clicks(string name, double seconds, double bpm, int channels = 2, int rate = 44100, double quietFrom = -1, double quietTo = -1, double toneHz = 0)
	{
		string path = Path.Combine(Folder, name);
		if (File.Exists(path))
			return path;
		int frames = (int)(seconds * rate);
		short[] data = new short[frames * channels];
		double beat = 60.0 / bpm * rate;
		for (int b = 0; b * beat < frames; b++)
		{
			int start = (int)Math.Round(b * beat);
			double t = start / (double)rate;
			if (t >= quietFrom && t < quietTo)
				continue;
			for (int i = 0; i < 400 && start + i < frames; i++)
			{
				short v = (short)(30000 * Math.Exp(-i / 80.0) * (i % 2 == 0 ? 1 : -1));
				for (int c = 0; c < channels; c++)
					data[(start + i) * channels + c] = v;
			}
		}
		if (toneHz > 0)
			for (int f = 0; f < frames; f++)
				for (int c = 0; c < channels; c++)
					data[f * channels + c] += (short)(3000 * Math.Sin(2 * Math.PI * toneHz * f / rate));
		return Write(path, data, channels, rate);
	}

	/// <summary>
	/// Writes a WAV file. With listBytes above 0, a LIST chunk that long goes before the data
	/// and an empty JUNK chunk after it: the layout of the hidden tools' files, whose data
	/// length is at bytes 108 to 111 when listBytes is 60, and which read from byte 114 on.
	/// </summary>
	public static string Write(string path, short[] data, int channels, int rate, int listBytes = 0)
	{
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write("RIFF".ToCharArray());
			w.Write(36 + (listBytes > 0 ? 16 + listBytes : 0) + data.Length * 2);
			w.Write("WAVEfmt ".ToCharArray());
			w.Write(16);
			w.Write((short)1);
			w.Write((short)channels);
			w.Write(rate);
			w.Write(rate * channels * 2);
			w.Write((short)(channels * 2));
			w.Write((short)16);
			if (listBytes > 0)
			{
				w.Write("LIST".ToCharArray());
				w.Write(listBytes);
				w.Write(new byte[listBytes]);
			}
			w.Write("data".ToCharArray());
			w.Write(data.Length * 2);
			foreach (short s in data)
				w.Write(s);
			if (listBytes > 0)
			{
				w.Write("JUNK".ToCharArray());
				w.Write(0);
			}
		}
		return path;
	}

	/// <summary>The samples of a WAV file's data chunk, and its channel count.</summary>
	public static short[] Read(string path, out int channels)
	{
		using (BinaryReader r = new BinaryReader(File.OpenRead(path)))
		{
			r.BaseStream.Seek(22, SeekOrigin.Begin);
			channels = r.ReadInt16();
			r.BaseStream.Seek(12, SeekOrigin.Begin);
			while (new string(r.ReadChars(4)) != "data")
				r.BaseStream.Seek(r.ReadInt32(), SeekOrigin.Current);
			int size = r.ReadInt32();
			short[] data = new short[size / 2];
			for (int i = 0; i < data.Length; i++)
				data[i] = r.ReadInt16();
			return data;
		}
	}

	/// <summary>Frames where a click starts in the left channel: loud after a quiet stretch.</summary>
	public static int[] Clicks(short[] data, int channels)
	{
		System.Collections.Generic.List<int> found = new System.Collections.Generic.List<int>();
		int quiet = 2001;
		for (int f = 0; f < data.Length / channels; f++)
		{
			if (Math.Abs((int)data[f * channels]) > 15000)
			{
				if (quiet > 2000)
					found.Add(f);
				quiet = 0;
			}
			else
				quiet++;
		}
		return found.ToArray();
	}
}
