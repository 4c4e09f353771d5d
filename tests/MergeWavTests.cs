using System.IO;
using Xunit;
namespace CyMergeWav
{
    public class MergeWavTests
    {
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
