/*
 * Map cell view contract. The counts are strings, so they are formatted before being set, while
 * the icon codes stay ints.
 */
using UnityEngine;
using IUI2;

namespace IUI2
{
    public interface IUI2_TMMapCellViewData
    {
        string title{get;set;}
        string haveCount{get;set;}
        string spendCount{get;set;}
        int mapIconCode{get;set;}
        int mapPieceIconCode{get;set;}
    }
}
