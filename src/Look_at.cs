using UnityEngine;

//стрелка-указатель над целью миссии
public class Look_at : MonoBehaviour
{
	public GameObject Pos_target; //над чем висим
	public GameObject Look_Target; //куда смотрим (если задано)
	public float Height_offset;

	void LateUpdate()
	{
		if (Pos_target)
			transform.position = Pos_target.transform.position + Vector3.up * Height_offset;
		if (Look_Target)
		{
			// поворот только вокруг вертикали, стрелка не наклоняется
			Vector3 p = Look_Target.transform.position;
			transform.LookAt(new Vector3(p.x, transform.position.y, p.z));
		}
	}
}
