/*
 * One reel symbol: reward name, its amount, and a weight.
 */
using UnityEngine;

public class SlotDataItem
{
    public string name = "cash";
    public int count = 1;
    public int weight = 1;
}
