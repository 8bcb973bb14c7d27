using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CityTests
{
	readonly ITestOutputHelper o;
	public CityTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		Play.Load("testlevel");
		Play.Wait(3f);
		GameObject p = Play.Find("Local_Player");
		o.WriteLine("player " + p.transform.position + " HP " + UI_element.HP_player);
		foreach (string l in Play.Log) o.WriteLine(l);
	}
}
