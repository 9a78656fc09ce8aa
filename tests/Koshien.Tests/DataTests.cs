using Xunit;

// The game's data classes: Player rows.
[Collection("game")]
public class DataTests
{
	[Fact]
	public void PlayerGetReadsARowOf28ValuesAndRefusesOtherLengths()
	{
		string row = "0101,佐藤 翔太,1,0,1,0,11111,1,1,2,0,1,140,60.5,55,80,0,90,45,50,60,55,40,50,0,1,2,3";
		Player p = Player.Get(row);
		Assert.Equal("佐藤 翔太", p.Name);
		Assert.Equal(140f, p.Speed);
		Assert.Equal(60.5f, p.Control);
		Assert.Equal(90f, p.MaxLife);
		Assert.Equal(3, p.Ability3);
		Assert.Null(Player.Get(row + ",9"));
	}
}
