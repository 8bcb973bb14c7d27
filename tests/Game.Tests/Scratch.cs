using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class Scratch
{
	readonly ITestOutputHelper o;
	public Scratch(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		PlayerPrefs.DeleteAll();
		UI_element.status_player = false;
		Play.Load("testlevel", true);
		Play.Wait(1.5f);
		GameObject p = Play.Find("Local_Player");
		GameObject car = Play.Find("Car_police");
		CarControl cc = car.GetComponent<CarControl>();
		foreach (int[] gv in new[] { new[] { 0, 40 }, new[] { 0, 60 }, new[] { 2, 15 }, new[] { 2, 10 }, new[] { 0, 20 } })
		{
			GameObject t = Play.Find("Car_taxi");
			CarControl tc = t.GetComponent<CarControl>();
			tc.CurrentGear = gv[0];
			t.GetComponent<Rigidbody>().velocity = t.transform.forward * gv[1];
			Play.Frames(2);
			o.WriteLine("gear " + gv[0] + " v " + gv[1] + " -> " + tc.CurrentGear + " rpm " + tc.Wheel_coll[0].rpm);
			t.GetComponent<Rigidbody>().velocity = Vector3.zero;
		}
		UI_element.cop_level = 2.5f;
		for (int i = 0; i < 30; i++) { Play.Wait(0.5f); o.WriteLine(i + " pos " + car.transform.position + " d " + Vector3.Distance(car.transform.position, p.transform.position) + " speed " + cc.Speed + " search " + cc.search_target + " crit " + cc.crit_dist + " human " + cc.Police_Human_Pref.gameObject.activeSelf + " siren " + car.GetComponent<AudioSource>().isPlaying + " HP " + UI_element.HP_player + " cop " + UI_element.cop_level); }
		AICharacterControl cop = Play.Get<AICharacterControl>("Cop");
		o.WriteLine("cop " + cop.MoveState + " " + cop.curWeapon + " " + cop.advanceShootSettings.weapons[0].activeSelf + " " + cop.target);
		foreach (string l in Play.Log) o.WriteLine(l);
	}
}
