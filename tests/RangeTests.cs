using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>
/// The serialized ranges that spawn counts and timings are drawn from.
/// </summary>
public class RangeTests
{
    [Fact]
    public void IntRangeSortsReversedSettersAndIncludesBothEnds()
    {
        IntRange range = new IntRange(0, 0) { Min = 3, Max = 1 };
        HashSet<int> seen = new HashSet<int>();
        for (int i = 0; i < 300; i++)
        {
            seen.Add(range.RandomValue);
        }
        Assert.Equal(new[] { 1, 2, 3 }, seen.OrderBy(value => value));
    }
}
