/*
 * Writes small 16-bit mono PCM WAV files into a wav folder beside the test binaries, calls
 * MergeWav.Play with comma-separated names, and checks the bytes left in played.raw. Deleting
 * played.raw first keeps each check independent of earlier runs.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;
namespace CyMergeWav
{
    public class MergeWavTests
    {
        // An 8000 Hz mono 16-bit PCM file with a 16-byte fmt chunk; returns its samples.
        static byte[] WriteWav(string name, int samples, byte seed)
        {
            // Two bytes per 16-bit sample; different seeds give each file distinct bytes, so a
            // wrong play order fails the comparison.
            var data = Enumerable.Range(0, samples * 2).Select(i => (byte)(i * 7 + seed)).ToArray();
            var dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "wav");
            Directory.CreateDirectory(dir);
            using (var bw = new BinaryWriter(File.Create(Path.Combine(dir, name))))
            {
                // The RIFF size counts 36 header bytes after it plus the data, e.g. 3000 samples
                // give 6000 + 36 = 6036.
                bw.Write("RIFF".ToCharArray()); bw.Write(36 + data.Length); bw.Write("WAVEfmt ".ToCharArray());
                bw.Write(16); bw.Write((short)1); bw.Write((short)1); bw.Write(8000); bw.Write(16000);
                bw.Write((short)2); bw.Write((short)16); bw.Write("data".ToCharArray()); bw.Write(data.Length);
                bw.Write(data);
            }
            return data;
        }

        [Fact]
        public void PlaysTheSamplesOfEachFoundFileInOrder()
        {
            var a = WriteWav("a.wav", 3000, 1);
            var b = WriteWav("b.wav", 2000, 100);
            File.Delete("played.raw");
            // The test expects the missing none.wav to be skipped and the repeated a.wav to play
            // twice.
            MergeWav.Play("a.wav,none.wav,b.wav,a.wav");
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.Equal(a.Concat(b).Concat(a).ToArray(), File.ReadAllBytes("played.raw"));
        }

        [Fact]
        public void NothingToPlayReturnsAndWritesNothing()
        {
            File.Delete("played.raw");
            MergeWav.Play(null);
            MergeWav.Play("");
            MergeWav.Play("none.wav,other.wav");
            Assert.False(File.Exists("played.raw"));
        }
    }
}
