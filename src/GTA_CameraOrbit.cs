using UnityEngine;

//камера вокруг игрока или машины (select_control меняет target)
public class GTA_CameraOrbit : MonoBehaviour
{
	public Transform target;
	public int id_car_size; //0 - легковая, 1 - большая (Car_medic, Car_pizza)
	public bool smoothFollow_Vehicle; //за машиной: плавно заходим ей за спину
	public bool canControl = true; //ввод игрока (выключен на паузе)
	public float playerDistance = 3.5f;
	public float playerHeight = 1.7f;
	public float carDistance = 7f;
	public float carHeight = 2.5f;
	public float bigCarDistance = 10f;
	public float bigCarHeight = 3.5f;
	public float orbitSpeed = 120f; //градусов в секунду на единицу оси
	public float followSmooth = 3f;
	public float minPitch = -20f;
	public float maxPitch = 60f;
	float yaw;
	float pitch = 10f;

	void LateUpdate()
	{
		// сначала target - игрок, которого заспавнил StartGame
		if (!target)
		{
			StartGame start = GetComponent<StartGame>();
			if (!start || !start.Player)
				return;
			target = start.Player.transform;
			// Yaw is taken from the target when it is first found, so the camera starts behind it.
			yaw = target.eulerAngles.y;
		}
		if (canControl)
		{
			yaw += Input.GetAxis("Mouse X") * orbitSpeed * Time.deltaTime;
			// Only pitch is clamped. Yaw is left unbounded, because Quaternion.Euler wraps any
			// angle.
			pitch = Mathf.Clamp(pitch - Input.GetAxis("Mouse Y") * orbitSpeed * Time.deltaTime, minPitch, maxPitch);
		}
		float distance = playerDistance;
		float height = playerHeight;
		if (smoothFollow_Vehicle)
		{
			// Following a vehicle pulls yaw toward the car's heading every frame, even while the
			// mouse turns it.
			yaw = Mathf.LerpAngle(yaw, target.eulerAngles.y, followSmooth * Time.deltaTime);
			distance = id_car_size == 1 ? bigCarDistance : carDistance;
			height = id_car_size == 1 ? bigCarHeight : carHeight;
		}
		Vector3 pivot = target.position + Vector3.up * height;
		// With pitch 10 and distance 3.5, the camera sits 3.5 back along the view ray from a pivot
		// set at head height.
		transform.position = pivot - Quaternion.Euler(pitch, yaw, 0f) * Vector3.forward * distance;
		transform.LookAt(pivot);
	}
}
