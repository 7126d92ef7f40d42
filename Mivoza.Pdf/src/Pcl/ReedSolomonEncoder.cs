/*
 * Computes Reed–Solomon error-correction symbols over a Galois field given its size and primitive
 * polynomial. Each call builds exp and log tables, multiplies out a generator polynomial with
 * roots at exp[1] through exp[eccCount], and divides the data by it with a shift register; the
 * remainder is the redundancy. The byte and short overloads differ only in how values are stored.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class ReedSolomonEncoder
    {
        protected ReedSolomonEncoder()
        {
        }

        /// <summary>
        /// Multiplies field elements by adding logs modulo fieldSize − 1. With fieldSize 8 and
        /// primitive 11, 3 × 6 gives log 3 = 3 and log 6 = 4, (3 + 4) mod 7 = 0, and exp 0 = 1.
        /// Zero has no log, so it is handled first.
        /// </summary>
        private static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize)
        {
            if (x == 0 || y == 0)
                return 0;

            return expTable[(logTable[x] + logTable[y]) % (fieldSize - 1)];
        }

        public static byte[] ComputeErrorCorrection(byte[] data, int eccCount, int fieldSize, int primitive)
        {
            // Encodes the whole array.
            return ComputeErrorCorrection(data, data.Length, eccCount, fieldSize, primitive);
        }

        public static byte[] ComputeErrorCorrection(byte[] data, int dataLength, int eccCount, int fieldSize, int primitive)
        {
            int i;
            int j;
            int temp;

            //establish Galois field
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];

            // logTable[0] is a placeholder; Multiply never reads it because zero inputs return
            // early.
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            for (i = 1; i < fieldSize; i++)
            {
                // Doubling multiplies by the generator element, and values reaching fieldSize are
                // reduced by XOR with the primitive. With fieldSize 8 and primitive 11 the
                // sequence is 1, 2, 4, 3, 6, 7, 5, 1. The final wrap sets logTable[1] to fieldSize
                // − 1, which the modulo in Multiply treats as 0.
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                    expTable[i] = expTable[i] ^ primitive;

                logTable[expTable[i]] = i;
            }

            //trace out Generator Polynomial
            int[] generator = new int[eccCount + 1];

            // generator[k] is the coefficient of x^k. After the loop below, generator[eccCount] is
            // 1 and generator[0] is the constant term.
            generator[0] = 1;
            for (i = 1; i <= eccCount; i++)
            {
                generator[i] = 0;
            }

            // Multiplies the generator by (x + expTable[i]) for i = 1..eccCount. Coefficients are
            // updated from the top down so each one reads the previous round's lower coefficient.
            for (i = 1; i <= eccCount; i++)
            {
                generator[i] = generator[i - 1];

                for (j = i - 1; j >= 1; j--)
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);

                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            //compute redundancy symbols
            byte[] remainder = new byte[eccCount + 1];

            // Only the first dataLength entries are read, so data may be longer.
            for (i = 0; i < dataLength; i++)
            {
                // The feedback is the leading remainder term combined with the next data symbol.
                // Each step shifts the remainder down one place and adds the feedback times the
                // generator coefficients.
                temp = remainder[0] ^ data[i];

                for (j = 0; j < eccCount; j++)
                    remainder[j] = (byte)(remainder[j + 1] ^ Multiply(temp, generator[eccCount - j - 1],
                        logTable, expTable, fieldSize));
            }

            // The first eccCount entries are the error-correction symbols; remainder[eccCount] is
            // never written and stays 0.
            return remainder;
        }

        /// <summary>
        /// Same algorithm as the byte overload, with short storage so element values above 255 are
        /// kept.
        /// </summary>
        public static short[] ComputeErrorCorrection(short[] data, int dataLength, int eccCount, int fieldSize, int primitive)
        {
            int i;
            int j;
            int temp;

            //establish Galois field
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];

            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;

            for (i = 1; i < fieldSize; i++)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                    expTable[i] = expTable[i] ^ primitive;

                logTable[expTable[i]] = i;
            }

            //trace out Generator Polynomial
            int[] generator = new int[eccCount + 1];

            generator[0] = 1;
            for (i = 1; i <= eccCount; i++)
            {
                generator[i] = 0;
            }

            for (i = 1; i <= eccCount; i++)
            {
                generator[i] = generator[i - 1];

                for (j = i - 1; j >= 1; j--)
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], expTable[i], logTable, expTable, fieldSize);

                generator[0] = Multiply(generator[0], expTable[i], logTable, expTable, fieldSize);
            }

            //compute redundancy symbols
            short[] remainder = new short[eccCount + 1];

            for (i = 0; i < dataLength; i++)
            {
                temp = remainder[0] ^ data[i];

                for (j = 0; j < eccCount; j++)
                    remainder[j] = (short)(remainder[j + 1] ^ Multiply(temp, generator[eccCount - j - 1],
                        logTable, expTable, fieldSize));
            }

            // Also eccCount + 1 long, with a zero last entry.
            return remainder;
        }
    }
}
