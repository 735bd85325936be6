using System;

namespace RensaTor.Common.Base
{
    /// <summary>
    /// Linear congruential generator with 32 bits of state. The same seed always gives the same
    /// sequence.
    /// </summary>
    [CySerializable(Version = 1)]
    public class CyRandom
    {
        public const int DEFAULT_SEED = 114161200;
        private uint m_state;

        /// <summary>
        /// Initialize a new random generator with DEFAULT_SEED as the initial value.
        /// </summary>
        public CyRandom()
            :this(DEFAULT_SEED)
        {
        }

        /// <summary>
        /// Initialize a new random generator with a specific signed integer seed.
        /// </summary>
        /// <param name="seed">The initial seed as an int.</param>
        public CyRandom(int seed)
            :this((uint)seed)
        {
        }

        /// <summary>
        /// Initialize a new random generator with a specific unsigned integer seed.
        /// </summary>
        /// <param name="seed">The initial seed as an uint.</param>
        public CyRandom(uint seed)
        {
            this.m_state = seed;
        }

        /// <summary>
        /// Created a new CyRandom object initialized with a seed based off the
        /// current system time.
        /// </summary>
        /// <returns>A new CyRandom object, initialized with a time-based seed.</returns>
        public static CyRandom CreateRandomWithTimeSeed()
        {
            uint ignored;
            return CreateRandomWithTimeSeed(out ignored);
        }

        /// <summary>
        /// Created a new CyRandom object initialized with a seed based off the
        /// current system time.
        /// </summary>
        /// <param name="seed">The seed being used, available so that the state
        /// can be replicated if necessary.</param>
        /// <returns>A new CyRandom object, initiallized with a time-based seed.</returns>
        public static CyRandom CreateRandomWithTimeSeed(out uint seed)
        {
            DateTime now = DateTime.Now;
            // ToBinary gives 64 bits; the cast to uint keeps only the low 32 bits.
            seed = (uint)now.ToBinary();
            return new CyRandom(seed);
        }

        /// <summary>
        /// Resets the random generator and starts it up based off the provided seed.
        /// Future number generations will be deterministic, with regard to the
        /// initial seed value.
        /// </summary>
        /// <param name="seed">The seed for the state.</param>
        public void ResetSeed(uint seed)
        {
            m_state = seed;
        }

        /// <summary>
        /// Resets the random generator to DEFAULT_SEED such that future number
        /// generations will be fully deterministic.
        /// </summary>
        public void Reset()
        {
            ResetSeed(DEFAULT_SEED);
        }

        /// <summary>
        /// Generate the next random integer, from 0 to int.MaxValue.
        /// </summary>
        /// <returns>The next random number in the sequence.</returns>
        public int Next()
        {
            this.UpdateState();
            // Shifting right by one clears the top bit, so the result fits in 0..int.MaxValue and
            // is never negative.
            return (int)(this.m_state >> 1);
        }

        /// <summary>
        /// Generates the next random integer, from 0 to the specified maximum.
        /// </summary>
        /// <param name="max">The largest integer returnable, exclusive.</param>
        /// <returns>The pseudo-random integer, from 0 to max-1 inclusive.</returns>
        public int Next(int max)
        {
            this.UpdateState();
            uint reversed = m_state;
            // In this kind of generator the low bits repeat over short periods. Reversing the byte
            // order moves the more varied high bytes into the low positions before the modulo, so
            // 0x12345678 becomes 0x78563412.
            reversed = CyBasic.ReverseBytes(reversed);
            return (int)(reversed >> 1) % max;
        }

        /// <summary>
        /// Generates the next random integer, in the specified range.
        /// </summary>
        /// <param name="min">The smallest integer returnable, inclusive.</param>
        /// <param name="max">The largest integer returnable, exclusive.</param>
        /// <returns>The pseudo-random integer from min to max-1 inclusive.</returns>
        public int Next(int min, int max)
        {
            this.UpdateState();
            uint reversed = this.m_state;
            // For example, min 5 and max 10 give range 5, so the results fall in 5..9.
            int range = max - min;
            reversed = CyBasic.ReverseBytes(reversed);
            return ((int)(reversed >> 1) % range) + min;
        }

        /// <summary>
        /// Generates the next random unsigned integer, from 0 to uint.MAXIMUM.
        /// </summary>
        /// <returns>The next random number in the sequence.</returns>
        public uint NextUnsigned()
        {
            this.UpdateState();
            return this.m_state;
        }

        /// <summary>
        /// Generates the next random unsigned integer, from 0 to the specified maximum.
        /// </summary>
        /// <param name="max">The maximum number to generate, exclusive.</param>
        /// <returns>The pseudo-random long from 0 to max-1 inclusive.</returns>
        public uint NextUnsigned(uint max)
        {
            this.UpdateState();
            uint reversed = this.m_state;
            reversed = CyBasic.ReverseBytes(reversed);
            reversed %= max;
            return reversed;
        }

        /// <summary>
        /// Generates the next pseudo-random double from 0 to 1.
        /// </summary>
        /// <returns>The next pseudo-random double, from 0 inclusive to 1 exclusive.</returns>
        public double NextDouble()
        {
            // Dividing by 2^32 keeps the result below 1. The largest state, 4294967295, gives
            // 4294967295/4294967296.
            return this.NextUnsigned() / ((double)uint.MaxValue + 1);
        }

        /// <summary>
        /// Updates the state of the random number generator.
        /// </summary>
        private void UpdateState()
        {
            // Arithmetic on uint wraps, so this is computed modulo 2^32. For example, state 0
            // becomes 1013904223.
            this.m_state = this.m_state * 1664525 + 1013904223;
        }
    }
}
