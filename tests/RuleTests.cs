[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests {
	[Fact]
	public void SeparatedNumberGroupsThousandsLeftOfTheDecimalPoint () {
		Assert.Equal("1,234,567.5", Coins.ToSeparatedNumber("1234567.5"));
		Assert.Equal("100,000", Coins.ToSeparatedNumber("100000"));
		Assert.Equal("999", Coins.ToSeparatedNumber("999"));
	}
}
