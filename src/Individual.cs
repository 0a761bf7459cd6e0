/*
 * Represents one candidate schedule as a string of bits, Precision characters per task, whose
 * decoded value is how many units that task is shortened. The constructors build or accept that
 * string and decode it into _jobs. CalculatePunishment then turns the shortened task lengths into
 * a score: it adds the per-task shortening costs and prices the longest of a fixed set of task
 * chains. Mutate flips one bit and rescores. All task data and parameters come from the owning
 * Population, which scores individuals before it compares them, since Punishment stays 0 until
 * then.
 */
using System;

namespace OptimizingProjectLength_Library
{
    public class Individual
    {
        /// <summary>
        /// Gene i is the Precision-character slice starting at i × Precision.
        /// </summary>
        private string _chromosome;
        private float _punishment;
        private GeneticOperators.BinaryChromosome _binaryChromosome;
        private System.Random _random;
        private int[] _jobs;
        /// <summary>
        /// Task lengths after shortening, filled by CalculatePunishment and read only by its path
        /// sums.
        /// </summary>
        private int[] _currentLength;
        /// <summary>
        /// Index, within the path array, of the longest path found by the last CalculatePunishment.
        /// </summary>
        int _maxIndex;
        private Population _parentPopulation;
        private int _normalLenghtTotal = 0;
        /// <summary>
        /// Length of the longest path from the last CalculatePunishment, 0 before it runs.
        /// </summary>
        private int _shortenLegthTotal = 0;

        /// <summary>
        /// The set-up both public constructors share; each then supplies the chromosome.
        /// </summary>
        private Individual(Population ParentPopulation)
        {
            _parentPopulation = ParentPopulation;
            // 2^Precision − 1 is the largest value Precision bits can hold, 15 for Precision 4.
            _binaryChromosome = new GeneticOperators.BinaryChromosome(_parentPopulation.Precision, Convert.ToInt32(Math.Pow(2, _parentPopulation.Precision) - 1), 0);                        
            _currentLength = new int[_parentPopulation.NormalLenght.Length];
            _jobs = new int[_parentPopulation.NormalLenght.Length];
            // Sum of all normal task lengths, computed once here and never changed.
            for (int i = 0; i < _jobs.Length; i++) _normalLenghtTotal += _parentPopulation.NormalLenght[i];
        }

        public Individual(Population ParentPopulation, int Seed) : this(ParentPopulation)
        {
            _random = new System.Random(Seed);

            _chromosome = "";
            for (int i = 0; i < _parentPopulation.NormalLenght.Length; i++)
            {
                // Random.Next(n + 1) yields 0 to n, so each starting gene lies within its allowed
                // shortening: normal 10 and ShortenLength 6 give a value from 0 to 4.
                _chromosome += _binaryChromosome.CreateChromosome(_random.Next(_parentPopulation.NormalLenght[i] - _parentPopulation.ShortenLength[i] + 1));
            }            

            // Only _jobs is filled here; Punishment remains 0 until CalculatePunishment is called.
            this.DecodeChromsome();
        }      

        /// <summary>
        /// A bred individual: the same set-up, but with the given chromosome instead of a random one.
        /// </summary>
        public Individual(Population ParentPopulation, string Chromosome) : this(ParentPopulation)
        {
            _chromosome = Chromosome;
            // Unseeded generator, used by Mutate to pick the bit to flip.
            _random = new System.Random();
            this.DecodeChromsome();
        }

        public int[] JobsLength { get { return _jobs; } }
        public int NormalLenght { get { return _normalLenghtTotal; } }
        public int ShortenLenght { get { return _shortenLegthTotal; } }
        public string Chromosome { get { return _chromosome; } } 
        public float Punishment { get { return _punishment; } }
        /// <summary>
        /// 1-based number of the longest path, so the first path in the list reports 1.
        /// </summary>
        public int CriticalPath { get { return _maxIndex + 1; } }

        private void DecodeChromsome()
        {
            string gene = "";
            for (int i = 0; i < _jobs.Length; i++)
            {
                // With Precision 4, task 2 reads characters 8 to 11; a chromosome shorter than
                // tasks × Precision makes Substring throw.
                gene = _chromosome.Substring(i * _parentPopulation.Precision, _parentPopulation.Precision);
                // A gene above its task's allowed shortening counts as that allowed shortening.
                _jobs[i] = Math.Min(_binaryChromosome.DecodeChromosome(gene), _parentPopulation.NormalLenght[i] - _parentPopulation.ShortenLength[i]);
            }
        }

        public void CalculatePunishment()
        {
            // Decodes again so _jobs reflects the chromosome as it is now, not as it was when
            // built.
            DecodeChromsome();
            // Totals are reset so repeated calls replace earlier results rather than add to them.
            _shortenLegthTotal = 0;            

            _punishment = 0;
            for (int i = 0; i < _jobs.Length; i++)
            {
                // DecodeChromsome limits each gene to the allowed shortening, so this length never
                // falls below ShortenLength.
                _currentLength[i] = _parentPopulation.NormalLenght[i] - _jobs[i];
                // Each unit of shortening costs Costs[i]: shortening a task by 3 at 2.5 per unit
                // adds 7.5.
                _punishment += _jobs[i] * _parentPopulation.Costs[i];               
            }

            //calculate total compromised critical path if any
            _maxIndex = 0;
            int[] _criticalPath;
            // Each path is a chain of tasks whose current lengths are summed; the project's
            // duration is the longest of these chains.
            if (_parentPopulation.OptimizationTypeEnum == OptimizationType.SampleProject)
            {
                // Six chains over task indices 0 to 13, so this type needs at least 14 tasks.
                _criticalPath = new int[6];
                _criticalPath[0] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[4] + _currentLength[7] + _currentLength[9] + _currentLength[12];
                _criticalPath[1] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[3] + _currentLength[9] + _currentLength[12];
                _criticalPath[2] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[3] + _currentLength[6] + _currentLength[8] + _currentLength[10] + _currentLength[13];
                _criticalPath[3] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[3] + _currentLength[6] + _currentLength[8] + _currentLength[11] + _currentLength[13];
                _criticalPath[4] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[5] + _currentLength[8] + _currentLength[10] + _currentLength[13];
                _criticalPath[5] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[5] + _currentLength[8] + _currentLength[11] + _currentLength[13];
                
            }
            else
            {
                // Four chains over task indices 0 to 7, so at least 8 tasks are needed.
                _criticalPath = new int[4];
                _criticalPath[0] = _currentLength[0] + _currentLength[1] + _currentLength[2] + _currentLength[4] + _currentLength[5];
                _criticalPath[1] = _currentLength[0] + _currentLength[6];
                _criticalPath[2] = _currentLength[0] + _currentLength[1] + _currentLength[3] + _currentLength[4] + _currentLength[5];
                _criticalPath[3] = _currentLength[0] + _currentLength[1] + _currentLength[7];
            }

            for (int i = 0; i < _criticalPath.Length; i++)
            {
                // Strict comparison keeps the earliest index on ties: sums [20, 25, 25, 10] give
                // _maxIndex 1.
                if (_criticalPath[i] > _criticalPath[_maxIndex]) _maxIndex = i;
            }

            _shortenLegthTotal = _criticalPath[_maxIndex];         
            // The duration is charged at CostPerUnit and then added once more: shortening costs
            // 7.5, duration 25 and CostPerUnit 4 give 7.5 + 100 + 25 = 132.5.
            _punishment += _criticalPath[_maxIndex] * _parentPopulation.CostPerUnit + _shortenLegthTotal;
        }

        /// <summary>
        /// Flips one randomly chosen bit of this individual's own chromosome and rescores it in
        /// place.
        /// </summary>
        public void Mutate()
        {
            string chormosome = _chromosome;
            char[] _parentChromosome = new char[chormosome.Length];

            chormosome.CopyTo(0, _parentChromosome, 0, chormosome.Length);
            System.Collections.ArrayList mutatedBit = new System.Collections.ArrayList();
            int MutationCount = 1;
            int x = 0;

            //mutate bit at any x position
            for (int count = 0; count < MutationCount; count++)
            {
                do
                {
                    // Any position in the whole string may be picked, so a flip can push a gene
                    // past its task's limit, which decoding then caps.
                    x = _random.Next(chormosome.Length);
                }
                while (mutatedBit.Contains(x) == true);

                _parentChromosome[x] = MutateBit(_parentChromosome[x]);                   
            }

            _chromosome = new string(_parentChromosome);
            this.DecodeChromsome();
            // Rescoring right away keeps Punishment in step with the new chromosome for any later
            // comparison.
            this.CalculatePunishment();
        }

        private char MutateBit(char c)
        {
            // '0' becomes '1'; any other character becomes '0'.
            return (c == '0') ? '1' : '0';
        }        
    }
}
