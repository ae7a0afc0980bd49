/*
 * Orderings for List.Sort: CardCompare ascends by rank and then by suit, while CardCompareA2
 * ascends by getRankA2 alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SouthernPoker;

public class CardCompare : IComparer<Card>
{

    public int Compare(Card pa, Card pb)
    {
        int r1 = pa.getRank();
        int r2 = pb.getRank();

        int ret = r1 - r2;
        if (ret != 0)
        {
            return ret;
        }
        else
        {
            int s1 = pa.getSuit();
            int s2 = pb.getSuit();
            return s1 - s2;
        }
    }
}

public class CardCompareA2 : IComparer<Card>
{

    public int Compare(Card pa, Card pb)
    {
        int r1 = pa.getRankA2();
        int r2 = pb.getRankA2();

        int ret = r1 - r2;
        if (ret != 0)
        {
            return ret;
        }
        else
        {
            // Equal getRankA2 values count as equal, and List.Sort is not stable, so their
            // relative order is not kept.
            return 0;
        }
    }
}
