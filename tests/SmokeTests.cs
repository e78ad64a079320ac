using NUnit.Framework;

public unsafe class SmokeTests
{
    [Test]
    public void CommandKeysOrderByNumberAfterEqualIdentifiers()
    {
        byte* a = Native.Alloc(24), b = Native.Alloc(24);
        *(int*)(a + 20) = 1;
        *(int*)(b + 20) = 2;
        Assert.IsTrue(Module1.IsCommandKeyLess((MaxCmdKey*)a, (MaxCmdKey*)b));
        Assert.IsFalse(Module1.IsCommandKeyLess((MaxCmdKey*)a, (MaxCmdKey*)a));
    }
}
