/*
 * Tests Population on the house network. House builds populations with the example's arrays, and
 * DifferingBits compares chromosomes position by position. The tests check four things. Random
 * plans must have 32 bits and stay within each task's allowed shortening. Ranking must pick the
 * lowest punishment. Crossover must replace a slot with a costed child made of its parents' bits.
 * Mutation must flip one bit at the configured rate, and one generation or a full run must never
 * raise the best cost.
 */
using System;
using OptimizingProjectLength_Library;
using Xunit;

namespace OptimizingProjectLength_Library.Tests
{
    public class PopulationTests
    {
        private static readonly int[] HouseNormal = { 10, 12, 8, 9, 7, 6, 11, 9 };
        private static readonly int[] HouseShortest = { 7, 9, 6, 7, 5, 5, 8, 7 };
        private static readonly float[] HouseCosts = { 40, 30, 20, 25, 50, 35, 15, 45 };

        /// <summary>
        /// Only size and mutation percent vary; every other argument matches the example program.
        /// </summary>
        public static Population House(int size, double mutationPercent)
        {
            return new Population(size, 0.5, mutationPercent, 100, 4, HouseNormal, HouseShortest, HouseCosts, 30, OptimizationType.HouseBuilding);
        }

        /// <summary>
        /// Counts positions where the strings differ, reading b at each index of a, so b must be at
        /// least as long.
        /// </summary>
        private static int DifferingBits(string a, string b)
        {
            int count = 0;
            for (int i = 0; i < a.Length; i++) if (a[i] != b[i]) count++;
            return count;
        }

        [Fact]
        public void CreatesRandomPlansWithinTheAllowedShortenings()
        {
            Population population = House(40, 0.01);
            int shortened = 0;

            Assert.Equal(40, population.Count);
            for (int i = 0; i < population.Count; i++)
            {
                Assert.Equal(32, population[i].Chromosome.Length);
                for (int task = 0; task < 8; task++)
                {
                    // Each task owns four bits; task 2, for example, is the substring starting at
                    // 8.
                    int gene = Convert.ToInt32(population[i].Chromosome.Substring(task * 4, 4), 2);
                    // A gene may not exceed normal minus shortest length, for example 10 - 7 = 3
                    // for task 0.
                    Assert.InRange(gene, 0, HouseNormal[task] - HouseShortest[task]);
                    Assert.Equal(gene, population[i].JobsLength[task]);
                    shortened += gene;
                }
            }
            // Among 40 random plans, at least one gene is expected to be nonzero.
            Assert.True(shortened > 0);
        }

        [Fact]
        public void RanksThePopulationByLowestCost()
        {
            Population population = House(40, 0.01);
            population.CalculatePunishment();

            float lowest = float.MaxValue;
            for (int i = 0; i < population.Count; i++) lowest = Math.Min(lowest, population[i].Punishment);
            Assert.Equal(lowest, population.BestIndividual);
            // BestIndividualIndex must point at an individual whose punishment equals that
            // minimum.
            Assert.Equal(lowest, population[population.BestIndividualIndex].Punishment);
        }

        [Fact]
        public void BreedsACostedChildFromItsParentsBits()
        {
            Population population = House(3, 0);
            Individual replaced = population[0];

            // Breeds from individuals 1 and 2 into slot 0, so slot 0 must hold a new object
            // afterwards.
            population.CrossOver(0, 1, 2);

            Individual child = population[0];
            Assert.NotSame(replaced, child);
            // A positive punishment shows the child was costed when bred.
            Assert.True(child.Punishment > 0);
            for (int i = 0; i < child.Chromosome.Length; i++)
            {
                Assert.True(child.Chromosome[i] == population[1].Chromosome[i] || child.Chromosome[i] == population[2].Chromosome[i]);
            }
        }

        [Theory]
        [InlineData(0, 0)]
        [InlineData(1, 1)]
        public void MutatesBredChildrenAtTheGivenRate(double mutationPercent, int flippedBits)
        {
            Population population = House(3, mutationPercent);
            for (int i = 0; i < 20; i++)
            {
                // Crossing individual 1 with itself copies it, so any differing bit comes from
                // mutation. Rate 0 must flip none and rate 1 exactly one, repeated 20 times
                // because crossover is random.
                population.CrossOver(0, 1, 1);
                Assert.Equal(flippedBits, DifferingBits(population[1].Chromosome, population[0].Chromosome));
            }
        }

        [Fact]
        public void MutationFlipsExactlyOneBitAndRecosts()
        {
            Population population = House(3, 0);
            Individual individual = population[0];
            string before = individual.Chromosome;

            individual.Mutate();

            Assert.Equal(1, DifferingBits(before, individual.Chromosome));
            // The mutated individual's punishment must match a freshly costed individual with the
            // same chromosome.
            Assert.Equal(IndividualTests.Costed(population, individual.Chromosome).Punishment, individual.Punishment);
            // The string overload returns a copy one bit away from its input.
            Assert.Equal(1, DifferingBits(before, population.Mutate(before)));
        }

        [Fact]
        public void OneGenerationKeepsTheSizeAndNeverRaisesTheBestCost()
        {
            Population population = House(40, 0.01);
            population.CalculatePunishment();
            float firstBest = population.BestIndividual;

            population.OptimizeOne();

            Assert.Equal(40, population.Count);
            // The size stays 40, and the best cost may fall or hold but must not rise.
            Assert.True(population.BestIndividual <= firstBest);
        }

        [Fact]
        public void OptimizeRunsUntilStagnationAndKeepsTheBestPlanFeasible()
        {
            Population population = House(40, 0.01);
            population.CalculatePunishment();
            float firstBest = population.BestIndividual;
            int iterations = 0;

            population.Optimize(ref iterations);

            Individual best = population[population.BestIndividualIndex];
            // The run is expected to last at least 100 iterations, and the best plan must still
            // keep every task within its allowed shortening.
            Assert.True(iterations >= 100);
            Assert.True(population.BestIndividual <= firstBest);
            for (int task = 0; task < 8; task++) Assert.InRange(best.JobsLength[task], 0, HouseNormal[task] - HouseShortest[task]);
        }
    }
}
