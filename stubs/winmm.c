/*
 * Stand-in for winmm.dll, the Windows sound device, built as libwinmm.so for LoopPlayer's
 * DllImport("winmm.dll"). PlaySound with SND_MEMORY writes the WAV image it is handed (its
 * header and its data chunk) to the file named by WINMM_PLAYSOUND_FILE (default playsound.wav
 * in the working folder); that file is what is playing. A null sound stops: the file is removed.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define SND_MEMORY 0x0004

static const char *out_name(void)
{
	const char *name = getenv("WINMM_PLAYSOUND_FILE");
	return name && *name ? name : "playsound.wav";
}

static unsigned int le32(const unsigned char *p)
{
	return p[0] | (p[1] << 8) | (p[2] << 16) | ((unsigned int)p[3] << 24);
}

int PlaySound(const void *sound, void *hmod, unsigned int flags)
{
	const unsigned char *wav = sound;
	unsigned int pos = 12;
	FILE *f;

	(void)hmod;
	if (!sound)
	{
		remove(out_name());
		return 1;
	}
	if (!(flags & SND_MEMORY) || memcmp(wav, "RIFF", 4) || memcmp(wav + 8, "WAVE", 4))
		return 0;
	/* Walk the chunks to "data"; the image ends with that chunk. */
	while (pos < 1024 && memcmp(wav + pos, "data", 4))
		pos += 8 + le32(wav + pos + 4);
	if (pos >= 1024)
		return 0;
	f = fopen(out_name(), "wb");
	if (!f)
		return 0;
	fwrite(wav, 1, pos + 8 + le32(wav + pos + 4), f);
	fclose(f);
	return 1;
}
