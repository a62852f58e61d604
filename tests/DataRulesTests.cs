using Welririx.Core;
using Welririx.Core.Browser;
using Xunit;

namespace Welririx.Browser.Tests
{
  /// <summary>The data rules the child applets rest on, through the applets in-process.</summary>
  public class DataRulesTests
  {
    private static int Count(BrowserChildAppletBase applet, string key)
    {
      int[] count = new int[1];
      Result result = applet.GetDataCount(key, count);
      Assert.True(result.IsSuccess, result.ToString());
      return count[0];
    }

    [Fact]
    public void AChildAppletCountsTheRecordsOfItsKey()
    {
      Assert.Equal(2, Count(new AddressAccountApplet(), "2"));
      Assert.Equal(0, Count(new AddressAccountApplet(), "8"));
    }

    [Fact]
    public void ConditionsThroughOneToManyRelationHoldForTheSameRelatedRecord()
    {
      // Request 104 has identity 2 as a caller and a primary caller, but not the same one.
      Assert.Equal(2, Count(new ContactServiceRequestApplet(), "2"));
    }

    [Fact]
    public void ANestJoinsItsOperativesWithItsFirstConcatinator()
    {
      // Relationships of identity 2 or of its duplicate 3.
      Assert.Equal(2, Count(new ContactRelationshipApplet(), "2"));
    }
  }
}
