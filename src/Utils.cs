using UnityEngine;

//разброс выстрелов и дрожание линий
public static class Utils
{
	//случайное число в диапазоне -r..r
	public static float RandomValue(float r)
	{
		return Random.Range(-r, r);
	}

	public static Vector3 RandomVector(float r)
	{
		return new Vector3(RandomValue(r), RandomValue(r), RandomValue(r));
	}
}
