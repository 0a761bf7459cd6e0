using System;

namespace GeneticOperators
{
    /// <summary>
    /// Encodes whole numbers as fixed-length bit strings of '0' and '1', most significant bit
    /// first, and crosses two such strings over bit by bit.
    /// </summary>
    public class BinaryChromosome
    {
        private int _length;
        private int _max;
        private int _min;
        private System.Random _random;

        public BinaryChromosome(int Length, int Max, int Min)
        {
            _length = Length;
            _max = Max;
            _min = Min;
            _random = new System.Random();
        }

        /// <summary>
        /// The value, kept within Min and Max, as exactly Length bits.
        /// </summary>
        public string CreateChromosome(int Value)
        {
            Value = Math.Max(_min, Math.Min(_max, Value));
            return Convert.ToString(Value, 2).PadLeft(_length, '0');
        }

        public int DecodeChromosome(string Chromosome)
        {
            return Convert.ToInt32(Chromosome, 2);
        }

        /// <summary>
        /// A child as long as the parents whose every bit is taken at random from ParentA or
        /// ParentB at the same position.
        /// </summary>
        public string UniformCrossOver(string ParentA, string ParentB)
        {
            char[] _child = new char[ParentA.Length];
            for (int i = 0; i < _child.Length; i++)
            {
                _child[i] = (_random.Next(2) == 0) ? ParentA[i] : ParentB[i];
            }
            return new string(_child);
        }
    }
}
