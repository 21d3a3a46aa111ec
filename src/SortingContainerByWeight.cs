/*
 * Orders containers by weight, highest first, for sorting Container lists.
 */
using System.Collections.Generic;

/// <summary>
/// 按容器的权重从大到小排序
/// </summary>
public class SortingContainerByWeight : IComparer<Container>
{
    public int Compare(Container x, Container y)
    {
        return y.weight.CompareTo(x.weight);
    }
}
