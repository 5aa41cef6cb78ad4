// Stand-in for LZ4 (lz4net's LZ4Codec): hands on to K4os.Compression.LZ4's self-describing pickle format.
using K4os.Compression.LZ4;

namespace LZ4
{
    public static class LZ4Codec
    {
        public static byte[] Wrap(byte[] inputBuffer) => LZ4Pickler.Pickle(inputBuffer);
        public static byte[] Unwrap(byte[] inputBuffer) => LZ4Pickler.Unpickle(inputBuffer);
    }
}
