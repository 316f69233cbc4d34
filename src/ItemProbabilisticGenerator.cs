/*
 * Picks one of the added items at random, weighted by the number given with each. addAtom appends
 * a weight and item, and generate draws a number below the weight total and binary-searches the
 * running sums.
 */
using System;
using System.Collections.Generic;

public class ItemProbabilisticGenerator<K>
{
    private List<double> probabilities;
    private List<K> atoms;
    private double[] probabilitiesArray;

    /// <summary>
    /// Running sums of the weights, built on first use and rebuilt after any addAtom, for example
    /// weights 1, 3, 2 give [1, 4, 6].
    /// </summary>
    private double[] getProbabilitiesArray()
    {
        if (probabilitiesArray == null)
        {
            probabilitiesArray = new double[probabilities.Count];
            double arraySum = 0;
            for (int i = 0; i < probabilities.Count; i++)
            {
                arraySum += probabilities[i];
                probabilitiesArray[i] = arraySum;
            }
        }
        return probabilitiesArray;
    }

    /// <summary>
    /// Array.BinarySearch returns the bitwise complement of the next larger element's index when
    /// the value is absent, and -index - 1 turns it back into that index.
    /// </summary>
    private int processInex(int index)
    {
        if (index < 0)
        {
            return -index - 1;
        }
        return index;
    }

    protected System.Random _randomSeed;

    public ItemProbabilisticGenerator(Random randomSeed)
    {
        _randomSeed = randomSeed;
    }

    public K generate()
    {
        double randomSpace = 0;
        if (probabilities != null && probabilities.Count > 0)
        {
            double[] probabilityArray = getProbabilitiesArray();
            int length = probabilities.Count;
            double maximum = probabilityArray[length - 1];
            // Example with sums [1, 4, 6]: a draw of 0.5 gives 3, BinarySearch returns -3, and
            // index 2 (which does not exist) is turned into... see next line for the clamp; a draw
            // of 0.4 gives 2.4, BinarySearch returns -2, so index 1, the second item.
            randomSpace = getRandom() * maximum;
            int atomIndex = processInex(Array.BinarySearch(probabilityArray, randomSpace));
            // An index past the end is clamped to the last item.
            if (atomIndex >= length)
            {
                return atoms[length - 1];
            }
            else
            {
                return atoms[atomIndex];
            }
        }
        // With no items added, the result is the default of K.
        return default(K);
    }


    public void addAtom(double probability, K atom)
    {
        if (probabilities == null)
        {
            probabilities = new List<double>();
            atoms = new List<K>();
        }
        probabilitiesArray = null;
        probabilities.Add(probability);
        atoms.Add(atom);
    }

    protected double getRandom()
    {
        return _randomSeed.NextDouble();
    }

    public int getProbabilitiesCount()
    {
        if (probabilities == null)
        {
            return 0;
        }
        return probabilities.Count;
    }

}
