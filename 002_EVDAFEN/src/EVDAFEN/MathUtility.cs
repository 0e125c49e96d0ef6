/*
 * Rounds up to a power of two by smearing the high bit: 5 becomes 4, 7, then 8.
 */
namespace EVDAFEN
{
    public static class MathUtility
    {
        public static int RoundUpToNextPowerOfTwo(int x)
        {
            x--;
            x |= x >> 1;
            x |= x >> 2;
            x |= x >> 4;
            x |= x >> 8;
            x |= x >> 16;
            x++;
            return x;
        }
    }
}
