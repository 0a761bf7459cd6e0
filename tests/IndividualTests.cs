using System;
using OptimizingProjectLength_Library;
using Xunit;

namespace OptimizingProjectLength_Library.Tests
{
    public class IndividualTests
    {
        // Routes of the sample network at these lengths: 40, 35, 45, 60, 55 and 70 (0-1-2-5-8-11-13).
        private static readonly int[] SampleNormal = { 10, 5, 5, 5, 5, 20, 5, 5, 5, 5, 5, 20, 5, 5 };
        private static readonly int[] SampleShortest = { 10, 5, 5, 5, 5, 10, 5, 5, 5, 5, 5, 20, 5, 5 };
        private static readonly float[] SampleCosts = { 1, 1, 1, 1, 1, 2, 1, 1, 1, 1, 1, 1, 1, 1 };

        public static string Plan(params int[] genes)
        {
            string chromosome = "";
            foreach (int gene in genes) chromosome += Convert.ToString(gene, 2).PadLeft(4, '0');
            return chromosome;
        }

        public static Individual Costed(Population population, string chromosome)
        {
            Individual individual = new Individual(population, chromosome);
            individual.CalculatePunishment();
            return individual;
        }

        [Theory]
        // Nothing shortened: the sixth route, which starts at task 0 like the others, is the longest.
        [InlineData(0, 770f, 70, 6)]
        // Task 5 shortened by 10 at 2 a unit: routes 4 and 6 tie at 60 and the first is reported.
        [InlineData(10, 680f, 60, 4)]
        public void CostsASampleProjectPlan(int task5Shortening, float punishment, int projectLength, int criticalPath)
        {
            Population population = new Population(3, 0.5, 0, 10, 4, SampleNormal, SampleShortest, SampleCosts, 10, OptimizationType.SampleProject);
            Individual individual = Costed(population, Plan(0, 0, 0, 0, 0, task5Shortening, 0, 0, 0, 0, 0, 0, 0, 0));

            Assert.Equal(punishment, individual.Punishment);
            Assert.Equal(projectLength, individual.ShortenLenght);
            Assert.Equal(criticalPath, individual.CriticalPath);
        }

        [Theory]
        // Task 1 by 3 at 30, task 3 by 1 at 25: routes 1 and 3 tie at 40; 115 + 40 * 30 + 40.
        [InlineData(3)]
        // A gene above the allowed shortening of 3 counts as 3.
        [InlineData(15)]
        public void CostsAHouseBuildingPlan(int task1Shortening)
        {
            Individual individual = Costed(PopulationTests.House(3, 0), Plan(0, task1Shortening, 0, 1, 0, 0, 0, 0));

            Assert.Equal(new int[] { 0, 3, 0, 1, 0, 0, 0, 0 }, individual.JobsLength);
            Assert.Equal(1355f, individual.Punishment);
            Assert.Equal(40, individual.ShortenLenght);
            Assert.Equal(1, individual.CriticalPath);
        }
    }
}
