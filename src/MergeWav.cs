/*
 * Plays a comma-separated list of WAV files from the wav folder under the application base
 * directory as one continuous sound by joining their sample data behind a single rebuilt header.
 * Each existing file is read fully into memory, and its first 46 bytes give the offset of its data
 * size field. Only the first file's header is written, with its RIFF size and data size set to the
 * totals, followed by each file's samples in list order. Playback is synchronous, so the call
 * blocks until the sound ends, and any exception is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Media;
namespace CyMergeWav
{
    public class MergeWav
    {
        public static void Play(string args)
        {
            try
            {
                if (args == null || args.Length == 0)
                {
                    return;
                }
                // Names are not trimmed, so "a.wav, b.wav" looks for " b.wav"; names with no
                // matching file are skipped.
                List<string> names = args.Split(',').ToList();
                var dir = AppDomain.CurrentDomain.BaseDirectory + "wav\\";
                var mStreams = new ObservableCollection<Stream>();
                foreach (var item in names)
                {
                    var fileName = dir + item;
                    if (!File.Exists(fileName))
                    {
                        continue;
                    }
                    mStreams.Add(new MemoryStream(File.ReadAllBytes(fileName)));
                }
                if (!(mStreams.Count > 0)) return;

                var sizePosition = 0;
                var headers = new List<byte[]>();
                var chunkSizes = new List<int>();
                var dataSizes = new List<int>();
                var sizePositions = new List<int>();
                foreach (var mStream in mStreams)
                {
                    mStream.Position = 0;
                    var bytes = new byte[46]; // read first headers
                    mStream.Read(bytes, 0, bytes.Length);
                    // Offset 16 holds the fmt chunk size. The data size field follows 12 RIFF
                    // bytes, 8 fmt id and size bytes, the fmt body and the 4-byte "data" id, so a
                    // 16-byte fmt puts it at 40.
                    var fmtSize = BitConverter.ToInt32(bytes, 16);
                    sizePosition = fmtSize + 20 + 4;
                    sizePositions.Add(sizePosition);
                    headers.Add(bytes);
                    // Each data size; with the first header they make up the joined stream's RIFF size.
                    chunkSizes.Add(BitConverter.ToInt32(bytes, sizePosition));
                    dataSizes.Add(BitConverter.ToInt32(bytes, sizePosition));
                }
                // The RIFF size counts everything after its own field: fmt size plus 20 header
                // bytes, plus all data. For example, with a 16-byte fmt, data chunks of 1000 and
                // 2000 bytes give 36 + 3000 = 3036.
                var sumSize = sizePositions[0] - 4;
                foreach (var item in chunkSizes)
                {
                    sumSize += item;
                }
                var sumSizeArray = BitConverter.GetBytes(sumSize);
                var sumDataSize = 0;
                foreach (var item in dataSizes)
                {
                    sumDataSize += item;
                }
                var sumDataSizeArray = BitConverter.GetBytes(sumDataSize);

                using (Stream stream = new MemoryStream())
                {
                    var bw = new BinaryWriter(stream);
                    for (var i = 0; i < headers.Count; i++)
                    {
                        // Bytes 4 to 7 of every header get the joined RIFF size.
                        for (int offset = 4, j = 0; offset < 8; offset++, j++) headers[i][offset] = sumSizeArray[j];
                        sizePosition = sizePositions[i];
                        for (int offset = sizePosition, j = 0; offset < sizePosition + 4; offset++, j++) headers[i][offset] = sumDataSizeArray[j];
                        // One header only, the first, up to and with its data size field.
                        if (i == 0) bw.Write(headers[i], 0, sizePosition + 4);
                    }
                    var currentChunk = 0;
                    foreach (var mStream in mStreams)
                    {
                        sizePosition = sizePositions[currentChunk];
                        // Samples are taken to start right after the data size field, so the data
                        // chunk must directly follow the fmt chunk.
                        mStream.Position = sizePosition + 4;
                        if (currentChunk < dataSizes.Count)
                        {
                            // Reads the whole data chunk, starting just past the data size field.
                            int dataSize = dataSizes[currentChunk];
                            byte[] data = new byte[dataSize];
                            mStream.Read(data, 0, dataSize);
                            bw.Write(data, 0, dataSize);
                            currentChunk++;
                        }
                    }
                    var player = new SoundPlayer();
                    if (stream != null)
                    {
                        player.Stream = null;
                        player.Stream = stream;
                        // The stream is rewound after writing so that Load reads the joined WAV
                        // from its start.
                        stream.Position = 0;
                        player.Load();
                        player.PlaySync();
                    }
                    // Cleanup runs only after PlaySync has returned.
                    bw.Flush();
                    bw.Close();
                    stream.Flush();
                    stream.Close();
                    player.Dispose();
                    bw.Dispose();
                    stream.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
