/*
 * Passes the first command-line argument, or null when there is none, to MergeWav.Play.
 */
namespace CyMergeWav
{
    public class Program
    {
        public static void Main(string[] args)
        {
            MergeWav.Play(args.Length > 0 ? args[0] : null);
        }
    }
}
