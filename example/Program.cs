/*
 * Runs the genetic optimization on the eight-task house network, given each task's normal length,
 * shortest length and unit cost. It then prints the iteration count and the cheapest plan's cost,
 * lengths, critical path and per-task shortening.
 */
using System;
using OptimizingProjectLength_Library;

// Finds the cheapest way to shorten the eight tasks of the house network.
int[] normalLength = { 10, 12, 8, 9, 7, 6, 11, 9 };
int[] shortestLength = { 7, 9, 6, 7, 5, 5, 8, 7 };
float[] unitCosts = { 40, 30, 20, 25, 50, 35, 15, 45 };

Population population = new Population(40, 0.5, 0.01, 100, 4, normalLength, shortestLength, unitCosts, 30, OptimizationType.HouseBuilding);
population.CalculatePunishment();
int iterations = 0;
population.Optimize(ref iterations);

Individual best = population[population.BestIndividualIndex];
Console.WriteLine("Iterations: " + iterations);
// BestIndividual holds the lowest punishment as a float. The plan itself is read through
// BestIndividualIndex.
Console.WriteLine("Best cost: " + population.BestIndividual);
Console.WriteLine("Sum of normal task lengths: " + best.NormalLenght + ", shortened project length: " + best.ShortenLenght);
Console.WriteLine("Critical path: " + best.CriticalPath);
Console.WriteLine("Shortening per task: " + string.Join(",", best.JobsLength));
