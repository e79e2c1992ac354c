/*
 * Builds and parses 56-byte PCM WAV headers and writes the current loop of the owning FRM_MelneNia
 * form to a .wav file in the chosen save folder. SaveLoop drives the flow: it builds the header
 * from the form's loop and tempo state, picks a file name, asks before overwriting, then writes
 * the header followed by the reference loop processor's output data. ReadHeader scans an existing
 * stream for the fmt, fact and data chunks and fills a headerInfo. That includes a beat count read
 * from a fact chunk laid out the way the instance WriteHeader writes it. saveCounter is shared by
 * the naming methods and advances after each completed save.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Media;

namespace MelneNia
{
    public class LoopSaver
    {
        /// <summary>
        /// Owning form that supplies the loop lengths, processors, save folder and output file name
        /// used by the instance methods.
        /// </summary>
        public FRM_MelneNia that;
        /// <summary>
        /// Numbering suffix for generated names; it increases by one after each completed SaveLoop
        /// and returns to 0 through ResetSaveCounter.
        /// </summary>
        public int saveCounter = 0;
        /// <summary>
        /// Size of the header that WriteHeader builds and SaveLoop writes: a 12-byte RIFF header, a
        /// 24-byte fmt chunk, a 12-byte fact chunk and an 8-byte data chunk header, 56 in total.
        /// WriteHeader's fixed offsets run to 55, so a smaller value makes it throw
        /// IndexOutOfRangeException.
        /// </summary>
        public int HEADER_SAVE_SIZE = 56;

        public LoopSaver(FRM_MelneNia _melneNia)
        {
            that = _melneNia;
        }
        public void ResetSaveCounter()
        {
            saveCounter = 0;
        }

        /// <summary>
        /// Encodes a chunk tag as ASCII, one byte per character; the instance method below does the
        /// same for the non-static WriteHeader. Characters outside ASCII become '?'.
        /// </summary>
        public static byte[] toByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }
        public byte[] stringToByteArray(string str)
        {
            System.Text.ASCIIEncoding encoding = new System.Text.ASCIIEncoding();
            return encoding.GetBytes(str);
        }
        /// <summary>
        /// Scans from the start of the stream byte by byte, reacting to the letters that begin
        /// "data", "fact" and "fmt ", and returns once the data chunk's size has been read.
        /// headerLength counts consumed bytes, so the returned value is the offset of the first
        /// sample byte. If the data tag is not found within about 1000 bytes, a message box is
        /// shown and the partly filled headerInfo is returned. A stream that ends first makes
        /// ReadByte throw EndOfStreamException.
        /// </summary>
        public static headerInfo ReadHeader(BinaryReader r)
        {
            r.BaseStream.Seek(0x00, SeekOrigin.Begin);
            int headerLength = 0;
            headerInfo h = new headerInfo();
            while (true)
            {
                if (headerLength > 1000)
                {
                    MessageBox.Show("Invalid wave file!");
                    return h;
                }
                byte myByte = r.ReadByte();
                headerLength++;
                if (myByte == 'd')
                {
                    myByte = r.ReadByte();
                    headerLength++;
                    if (myByte != 'a')
                        continue;
                    myByte = r.ReadByte();
                    headerLength++;
                    if (myByte != 't')
                        continue;
                    myByte = r.ReadByte();
                    headerLength++;
                    if (myByte != 'a')
                        continue;
                    // The + 4 counts the size field read next. Example: a tag at offset 48, as
                    // WriteHeader places it, leaves headerLength at 52 after the last 'a', which
                    // gives 56, equal to HEADER_SAVE_SIZE; a plain 44-byte header with the tag at
                    // 36 gives 44.
                    h.headerLength = headerLength + 4;
                    h.dataLength = r.ReadUInt32();
                    return h;
                }
                if (myByte == 'f')
                {
                    myByte = r.ReadByte();
                    headerLength++;
                    if (myByte == 'a')
                    {
                        myByte = r.ReadByte();
                        headerLength++;
                        if (myByte == 'c')
                        {
                            myByte = r.ReadByte();
                            headerLength++;
                            if (myByte == 't')
                            {
                                // Skips the fact chunk's size field, then takes the next byte,
                                // which is file offset 44 in WriteHeader's layout and holds the
                                // low byte of LoopLength there.
                                r.ReadUInt32();
                                headerLength += 4;
                                byte tempBPM;
                                tempBPM = r.ReadByte();
                                headerLength++;
                                myByte = r.ReadByte(); headerLength++;
                                myByte = r.ReadByte(); headerLength++;
                                // The beat count is accepted only when the two bytes after the
                                // discarded one equal 63 and 222, the values WriteHeader stores at
                                // offsets 46 and 47. The static WriteHeader writes zeros there, so
                                // its files leave numberOfBeats unchanged.
                                if (myByte == 63)
                                {
                                    myByte = r.ReadByte(); headerLength++;
                                    if (myByte == 222)
                                    {
                                        h.numberOfBeats = tempBPM;
                                    }
                                }
                            }
                        }
                    }
                    else if (myByte == 'm')
                    {
                        myByte = r.ReadByte();
                        headerLength++;
                        if (myByte == 't')
                        {
                            // Skips the space of "fmt " and the four-byte chunk size; the first
                            // ReadUInt16 is the format tag, which is overwritten by the channel
                            // count read next.
                            myByte = r.ReadByte(); headerLength++;
                            myByte = r.ReadByte(); headerLength++;
                            myByte = r.ReadByte(); headerLength++;
                            myByte = r.ReadByte(); headerLength++;
                            myByte = r.ReadByte(); headerLength++;
                            UInt16 channels = r.ReadUInt16();
                            headerLength += 2;
                            channels = r.ReadUInt16();
                            headerLength += 2;
                            if (channels == 2)
                            {
                                h.stereo = true;
                            }
                            else
                            {
                                h.stereo = false;
                            }
                            UInt32 sampleRate = r.ReadUInt32();
                            headerLength += 4;
                            // Only exactly 44100 Hz counts as compatible, the rate both
                            // WriteHeader overloads write; the scan then continues after these
                            // fields.
                            if (sampleRate == 44100)
                            {
                                h.compatibleSampleRate = true;
                            }
                            else
                            {
                                h.compatibleSampleRate = false;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the header for the current loop: 16-bit stereo PCM at 44100 Hz, a fact chunk
        /// holding LoopLength and two marker bytes, and data and RIFF sizes taken from
        /// tempoProcessor.outputLength, counted as four-byte frames.
        /// </summary>
        public byte[] WriteHeader()
        {
            byte[] returned = new byte[HEADER_SAVE_SIZE];
            stringToByteArray("RIFF").CopyTo(returned, 0);
            stringToByteArray("WAVEfmt ").CopyTo(returned, 8);
            /* compression code = 01 00 */
            returned[16] = 0x10;
            // Little-endian fields: bytes 16–19 give an fmt size of 16, 22–23 two channels, 24–27
            // 44100 (0xAC44), 28–31 a byte rate of 176400, 32–33 a block align of 4 and 34–35 16
            // bits per sample.
            returned[17] = 0x00;
            returned[18] = 0x00;
            returned[19] = 0x00;
            returned[20] = 0x01;
            returned[21] = 0x00;
            returned[22] = 0x02;
            returned[23] = 0x00;
            returned[24] = 0x44;
            returned[25] = 0xAC;
            returned[26] = 0x00;
            returned[27] = 0x00;
            returned[28] = 0x10;
            returned[29] = 0xB1;
            returned[30] = 0x02;
            returned[31] = 0x00;
            returned[32] = 0x04;
            returned[33] = 0x00;
            returned[34] = 0x10;
            returned[35] = 0x00;
            stringToByteArray("fact").CopyTo(returned, 36);
            returned[40] = 0x04;
            returned[41] = 0x00;
            returned[42] = 0x00;
            returned[43] = 0x00;
            // Stores LoopLength as two little-endian bytes; ReadHeader keeps only the low one as
            // numberOfBeats.
            returned[44] = (byte)(that.LoopLength % 256);
            returned[45] = (byte)(that.LoopLength / 256);
            returned[46] = 0x3F;
            returned[47] = 0xDE;
            stringToByteArray("data").CopyTo(returned, 48);

            Byte byte1;
            Byte byte2;
            Byte byte3;
            Byte byte4;

            // Splits full * 4 into four little-endian bytes by repeated division. Example: full =
            // 1000 gives 4000 bytes, split as 160, 15, 0, 0 (0x0FA0). Convert.ToByte throws
            // OverflowException for any part outside 0–255, as with a negative product.
            int full = this.that.tempoProcessor.outputLength;
            byte4 = Convert.ToByte((int)(full * 4 / (16777216))); //3
            byte3 = Convert.ToByte((int)((full * 4 - (byte4 * 16777216)) / (65536))); //2
            byte2 = Convert.ToByte((int)((full * 4 - (byte4 * 16777216) - (byte3 * 65536)) / (256))); //1
            byte1 = Convert.ToByte((int)(full * 4 - (byte4 * 16777216) - (byte3 * 65536) - (byte2 * 256))); //0
            returned[52] = byte1;
            returned[53] = byte2;
            returned[54] = byte3;
            returned[55] = byte4;


            // The RIFF size counts everything after its own 8-byte prefix: 56 - 8 = 48 header
            // bytes plus the data, for example 4048 when full = 1000.
            int uLen = (int)(full * 4 + 48);

            Byte byte11;
            Byte byte12;
            Byte byte13;
            Byte byte14;
            byte14 = Convert.ToByte((int)(uLen / (16777216))); //3
            byte13 = Convert.ToByte((int)((uLen - byte14 * 16777216) / (65536))); //2
            byte12 = Convert.ToByte((int)((uLen - (byte14 * 16777216) - (byte13 * 65536)) / 256)); //1
            byte11 = Convert.ToByte((int)(uLen - (byte14 * 16777216) - (byte13 * 65536) - byte12 * 256)); //0
            returned[4] = byte11;
            returned[5] = byte12;
            returned[6] = byte13;
            returned[7] = byte14;
            return returned;
        }
        /// <summary>
        /// Same layout, but length is already a byte count and is used without multiplying. The
        /// fact payload is all zeros, so ReadHeader finds no markers and sets no beat count.
        /// Example: length 4000 gives a data size of 4000 and a RIFF size of 4048.
        /// </summary>
        public static byte[] WriteHeader(int length)
        {
            byte[] returned = new byte[56];
            toByteArray("RIFF").CopyTo(returned, 0);
            toByteArray("WAVEfmt ").CopyTo(returned, 8);
            /* compression code = 01 00 */
            returned[16] = 0x10;
            returned[17] = 0x00;
            returned[18] = 0x00;
            returned[19] = 0x00;
            returned[20] = 0x01;
            returned[21] = 0x00;
            returned[22] = 0x02;
            returned[23] = 0x00;
            returned[24] = 0x44;
            returned[25] = 0xAC;
            returned[26] = 0x00;
            returned[27] = 0x00;
            returned[28] = 0x10;
            returned[29] = 0xB1;
            returned[30] = 0x02;
            returned[31] = 0x00;
            returned[32] = 0x04;
            returned[33] = 0x00;
            returned[34] = 0x10;
            returned[35] = 0x00;
            toByteArray("fact").CopyTo(returned, 36);
            returned[40] = 0x04;
            returned[41] = 0x00;
            returned[42] = 0x00;
            returned[43] = 0x00;
            returned[44] = 0x00;
            returned[45] = 0x00;
            returned[46] = 0x00;
            returned[47] = 0x00;
            toByteArray("data").CopyTo(returned, 48);

            Byte byte1;
            Byte byte2;
            Byte byte3;
            Byte byte4;

            int full = length;
            byte4 = Convert.ToByte((int)(full / (16777216))); //3
            byte3 = Convert.ToByte((int)((full - (byte4 * 16777216)) / (65536))); //2
            byte2 = Convert.ToByte((int)((full - (byte4 * 16777216) - (byte3 * 65536)) / (256))); //1
            byte1 = Convert.ToByte((int)(full - (byte4 * 16777216) - (byte3 * 65536) - (byte2 * 256))); //0
            returned[52] = byte1;
            returned[53] = byte2;
            returned[54] = byte3;
            returned[55] = byte4;


            int uLen = (int)(full + 48);

            Byte byte11;
            Byte byte12;
            Byte byte13;
            Byte byte14;
            byte14 = Convert.ToByte((int)(uLen / (16777216))); //3
            byte13 = Convert.ToByte((int)((uLen - byte14 * 16777216) / (65536))); //2
            byte12 = Convert.ToByte((int)((uLen - (byte14 * 16777216) - (byte13 * 65536)) / 256)); //1
            byte11 = Convert.ToByte((int)(uLen - (byte14 * 16777216) - (byte13 * 65536) - byte12 * 256)); //0
            returned[4] = byte11;
            returned[5] = byte12;
            returned[6] = byte13;
            returned[7] = byte14;
            return returned;
        }

        /// <summary>
        /// Builds the header before the name is chosen and asks before replacing an existing file;
        /// a No answer returns without writing or counting. The header's sizes come from
        /// tempoProcessor, while the written samples come from referenceLoopProcessor.
        /// </summary>
        public void SaveLoop()
        {
            _ = new short[that.convertBufferSize / 2 + that.LoopSampleLength * 2];
            byte[] header = WriteHeader();
            string fn = getSaveName();
            FileInfo f = new FileInfo(fn);
            DialogResult dr;

            if (f.Exists)
            {
                dr = MessageBox.Show("There is already a file named " + fn + ".  Overwrite?", "Overwrite file?", MessageBoxButtons.YesNo);
                if (dr == DialogResult.No)
                    return;
            }
            // LoopSampleLength stays doubled only while the file is written; if writing throws,
            // the halving below is skipped and the value stays doubled.
            that.LoopSampleLength *= 2;
            // FileMode.Create truncates an existing file, which the prompt above has already
            // allowed.
            FileStream fileCreator = new FileStream(fn, FileMode.Create);
            BinaryWriter w = new BinaryWriter(fileCreator);
            for (int q = 0; q < HEADER_SAVE_SIZE; q++)
            {
                w.Write(header[q]);
            }
            // Copies oData elements from index 28 up to, but not including, (outputLength + 22) *
            // 2. For outputLength 1000 that is indices 28 to 2043, 2016 elements, each written
            // with the BinaryWriter overload for its element type.
            for (int i = 28; i < (that.referenceLoopProcessor.outputLength + 22) * 2; i++)
            {
                w.Write(that.referenceLoopProcessor.oData[i]);
            }
            w.Close();
            that.LoopSampleLength /= 2;
            MessageBox.Show(fn + " Saved!");
            // Incremented only after a completed write, so the next generated name gets the next
            // number.
            saveCounter++;
        }

        /// <summary>
        /// Joins the save folder with the output file's name or, when BaseFileName is non-empty,
        /// the text from the form's getSaveName, with its last four characters dropped. Example: an
        /// outputFile ending in song.wav, an empty BaseFileName and saveCounter 2 give
        /// song_cut_loop_2.wav in that folder.
        /// </summary>
        public string getSaveName()
        {
            string returned = that.FBD_SaveFolder.SelectedPath + "\\";
            // LastIndexOf returns -1 when there is no separator, so position becomes 0 and the
            // whole string is used.
            int position = that.outputFile.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            string namePart = that.outputFile.Substring(position, that.outputFile.Length - position);
            if (that.BaseFileName!="")
            {
                namePart = that.getSaveName().Text;
            }
            // Expects a four-character extension; a name shorter than four characters makes
            // Substring throw ArgumentOutOfRangeException.
            returned += namePart.Substring(0, namePart.Length - 4);
            if (that.BaseFileName!="")
            {
                returned += ".wav";
            }
            else
            {
                returned += "_cut_loop_" + saveCounter.ToString() + ".wav";
            }
            return returned;
        }
        /// <summary>
        /// Returns the output file's name without its last four characters, followed by
        /// "_cut_loop_", for example song_cut_loop_ for song.wav.
        /// </summary>
        public string getBaseName()
        {
            int position = that.outputFile.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            string namePart = that.outputFile.Substring(position);
            string newNamePart = namePart.Substring(0, namePart.Length - 4);
            newNamePart = newNamePart + "_cut_loop_";
            return newNamePart;
        }
        /// <summary>
        /// Returns the output file's stem followed by baseName; when Append is set, saveCounter and
        /// ".wav" are added too. Example: song plus _cut_loop_ plus 3 gives song_cut_loop_3.wav;
        /// otherwise no extension is added.
        /// </summary>
        public string getSaveNameNoPath(string baseName)
        {
            int position = that.outputFile.LastIndexOf(Path.DirectorySeparatorChar) + 1;

            string namePart = that.outputFile.Substring(position);
            string newNamePart = namePart.Substring(0, namePart.Length - 4);
            if (that.Append)
            {
                newNamePart = newNamePart + baseName + saveCounter.ToString() + ".wav";
            }
            else
            {
                newNamePart = newNamePart + baseName;
            }
            return newNamePart;
        }
    }
}
