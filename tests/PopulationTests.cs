using OptimizingProjectLength_Library;
using Xunit;

namespace OptimizingProjectLength_Library.Tests
{
    public class PopulationTests
    {
        private static readonly int[] HouseNormal = { 10, 12, 8, 9, 7, 6, 11, 9 };
        private static readonly int[] HouseShortest = { 7, 9, 6, 7, 5, 5, 8, 7 };
        private static readonly float[] HouseCosts = { 40, 30, 20, 25, 50, 35, 15, 45 };

        private static Population House(int size, double mutationPercent)
        {
            return new Population(size, 0.5, mutationPercent, 100, 4, HouseNormal, HouseShortest, HouseCosts, 30, OptimizationType.HouseBuilding);
        }

        [Fact]
        public void OptimizeEndsNoWorseThanTheFirstBest()
        {
            Population population = House(40, 0.01);
            population.CalculatePunishment();
            float firstBest = population.BestIndividual;
            int iterations = 0;

            population.Optimize(ref iterations);

            Assert.True(population.BestIndividual <= firstBest);
        }
    }
}
