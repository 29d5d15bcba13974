using UnityEngine;

public static class RandomPlus
{
    // Draws an index with the chance of its weight among all the weights: {450, 350, 200} gives 0 45% of the time.
    public static int RandomCountIndex(int[] counts)
    {
        int total = 0;
        for (int i = 0; i < counts.Length; ++i)
            total += counts[i];

        int pick = Random.Range(0, total);
        for (int i = 0; i < counts.Length; ++i)
        {
            if (pick < counts[i])
                return i;
            pick -= counts[i];
        }
        return counts.Length - 1;
    }
}
