/*
 * Runs a steady-state genetic search over a fixed-size population of Individual objects, all of
 * which read their task data from this object. The constructor fills the population with randomly
 * seeded individuals. Callers then call CalculatePunishment, which scores everyone and records the
 * index of the lowest score, before they call Optimize. Optimize repeats Selection until the best
 * score has not improved for the given number of rounds or reaches 0. Each Selection round picks
 * three distinct individuals and overwrites the worst with a possibly mutated crossover of the
 * other two. Lower punishment is better throughout.
 */
using System;

namespace OptimizingProjectLength_Library
{
    public class Population
    {
        private IndividualCollection _individualCollection = new IndividualCollection();
        private int _populationSize;
        private double _selectionPercent;
        private int _min;
        private int _iterations;
        private double _mutationPercent;
        private System.Random _random;
        private int _precision;
        private GeneticOperators.BinaryChromosome _binaryChromosome;
        private int[] _normalLength;
        private int[] _shortenLength;
        private float[] _costs;
        private float _costPerUnit;
        private OptimizationType _optimizationType;
     
        public Population(int PopulationSize, double SelectionPercent, double MutationPercent, int Iterations, int Precision, int[] NormalJobLength, int[] ShortenJobLength, float[] ShortenJobUnitCost, float CostPerUnit,OptimizationType OptimizationTypeEnum)
        {
            _precision = Precision;
            _optimizationType = OptimizationTypeEnum;
            _normalLength = NormalJobLength;
            _shortenLength = ShortenJobLength;
            _costs = ShortenJobUnitCost;
            _costPerUnit = CostPerUnit;
   
            // Sized for whole chromosomes, Precision × task count characters long, as used in
            // crossover.
            _binaryChromosome = new GeneticOperators.BinaryChromosome(_precision * NormalJobLength.Length, Convert.ToInt32(Math.Pow(2, _precision) - 1), 0);

            _populationSize = PopulationSize;
            _selectionPercent = SelectionPercent;
            // Turns a per-bit rate into the chance that at least one bit of a whole chromosome
            // would flip: 0.01 per bit over 8 tasks × 4 bits gives 1 − 0.99^32 ≈ 0.275. CrossOver
            // uses this chance to flip exactly one bit.
            _mutationPercent = 1 - Math.Pow(1 - MutationPercent, NormalJobLength.Length * Precision);
            // Seed taken from the clock's tick count, reduced to fit an int.
            _random = new System.Random((int)(DateTime.Now.Ticks % int.MaxValue));            
           
            _iterations = Iterations;

            // Each individual's generator is seeded from this one, so the starting chromosomes
            // follow from the population's seed.
            for (int i = 0; i < PopulationSize; i++) _individualCollection.Add(new Individual(this, _random.Next()));
        }

        public int Count { get { return _individualCollection.Count; } }
        /// <summary>
        /// Index of the lowest-punishment individual, valid after CalculatePunishment.
        /// </summary>
        private int Min { get { return _min; } set { _min = value; } }
        public Individual this[int key] { get { return _individualCollection[key]; } set { _individualCollection[key] = value; } }        
        /// <summary>
        /// Returns the best score, not the individual; BestIndividualIndex gives its position.
        /// </summary>
        public float BestIndividual { get { return this[Min].Punishment; } }
        public int BestIndividualIndex { get { return Min; } }
        public int Precision { get { return _precision; } }
        public int[] NormalLenght { get { return _normalLength; } }
        public int[] ShortenLength { get { return _shortenLength; } }
        public float[] Costs { get { return _costs; } }
        public float CostPerUnit { get { return _costPerUnit; } }
        public OptimizationType OptimizationTypeEnum { get { return _optimizationType; } }

        private void RemoveAt(int index)
        {
            _individualCollection.RemoveAt(index);
        }

        public void CalculatePunishment()
        {
            // Starts from index 0; the strict comparison keeps the earliest individual when scores
            // tie.
            _min = 0;
            for (int i = 0; i < this.Count; i++)
            {
                this[i].CalculatePunishment();
                if (this[i].Punishment < this[Min].Punishment) Min = i;
            }
        }


        //select 3 different individuals from the group
        //at random, then replace the weakest one
        //with the crossover of the other two.
        public void Selection()
        {           
            int r1, r2, r3, weakest,parentB,parentA;   
            // Runs SelectionPercent × PopulationSize rounds, rounded up: 0.25 × 10 = 2.5 gives
            // rounds 0, 1 and 2.
            for (int i = 0; i < _selectionPercent * _populationSize; i++)
            {                
                //select randomly 3 individuals
                r1 = _random.Next(this.Count);
                // The retry loops need at least three individuals; with fewer, no distinct third
                // index exists and the loop never ends.
                do
                {
                    r2 = _random.Next(this.Count);
                }
                while (r2 == r1);

                do
                {
                    r3 = _random.Next(this.Count);
                }
                while (r3 == r2 || r3 == r1);

                // Ties for worst go to the earliest pick checked: if r1 and r2 share the highest
                // score, r1 is replaced.
                if (this[r1].Punishment >= this[r2].Punishment && this[r1].Punishment >= this[r3].Punishment)
                {
                    weakest = r1;
                    parentA = r2;
                    parentB = r3;
                }
                else if (this[r2].Punishment >= this[r1].Punishment && this[r2].Punishment >= this[r3].Punishment)
                {
                    weakest = r2;
                    parentA = r1;
                    parentB = r3;
                }
                else
                {
                    weakest = r3;
                    parentA = r1;
                    parentB = r2;
                }


                //replace the weakest one with the crossover
                //of the other two
                CrossOver(weakest, parentA, parentB);
            }
            // Rescores everyone and refreshes Min; during the rounds above, only the replaced
            // children were rescored.
            this.CalculatePunishment();
        }

        //create new individual 
        public void CrossOver(int Child, int ParentA, int ParentB)
        {
            // Children are built from the parents' chromosome strings, so the parents stay
            // unchanged.
            string chormosome = _binaryChromosome.UniformCrossOver(this[ParentA].Chromosome, this[ParentB].Chromosome);            

            //randomly mutate the new individual
            if (_random.NextDouble() < _mutationPercent) chormosome = Mutate(chormosome);
            
            // The child overwrites the weakest at its index, and its constructor decodes the new
            // chromosome.
            this[Child] = new Individual(this, chormosome);
            // Scored right away so later rounds of the same Selection compare it correctly.
            this[Child].CalculatePunishment();
        }

        /// <summary>
        /// Returns a copy with one randomly chosen bit flipped; the input string is left as it was.
        /// </summary>
        public string Mutate(string Chromsome)
        {
            char[] _parentChromosome = new char[Chromsome.Length];

            Chromsome.CopyTo(0, _parentChromosome, 0, Chromsome.Length);
            System.Collections.ArrayList mutatedBit = new System.Collections.ArrayList();
            int MutationCount = 1;
            int x = 0;

            //mutate bit
            for (int count = 0; count < MutationCount; count++)
            {
                do
                {
                    x = _random.Next(Chromsome.Length);
                }
                while (mutatedBit.Contains(x) == true);

                _parentChromosome[x] = MutateBit(_parentChromosome[x]);                
            }

            return new string(_parentChromosome);
        }
        private char MutateBit(char c)
        {
            return (c == '0') ? '1' : '0';
        }

        /// <summary>
        /// Iterations is set to the number of rounds run. An increase in the best score throws, a
        /// decrease resets the stagnation count, and an equal score counts toward the limit held in
        /// _iterations.
        /// </summary>
        public void Optimize(ref int Iterations)
        {
            // Reads the current best score, so CalculatePunishment must already have run;
            // otherwise this is 0 and a scored first round would throw.
            double BestValue=this.BestIndividual;
            int Stagnated = 0;

            Iterations = 0;

            do
            {
                this.OptimizeOne();
         
                if (this.BestIndividual < BestValue)
                {
                    Stagnated = 0;
                    BestValue = this.BestIndividual;
                }               
                else if (this.BestIndividual > BestValue) throw new Exception("this.BestItem>BestValue"); 
                else Stagnated++;
                Iterations++;
            }
            while (Stagnated < _iterations && BestValue>0);
        }

        public void OptimizeOne()
        {
            // One round of the search is one Selection pass.
            this.Selection();
        }       
    }           
}
