/*
 * Structural.Equal compares records member by member and arrays element by element, including
 * nested ones.
 */
namespace FenteLix.Tests;

public class StructuralTests
{
    record Leaf(string Name, int[] Values);
    record Tree(Leaf[] Leaves, Leaf? Top);

    [Fact]
    public void RecordsAndArraysCompareByValue()
    {
        // Each call builds new arrays, so default record equality would compare them by reference.
        Tree Make(int v) => new([new("a", [1, v])], new("t", []));
        Assert.True(Structural.Equal(Make(2), Make(2)));
        Assert.False(Structural.Equal(Make(2), Make(3)));
        Assert.False(Structural.Equal(Make(2), null));
        Assert.False(Structural.Equal(new Leaf("a", []), new Tree([], null)));
    }
}
