using UnityEngine;

//скрипт камеры
public class SmartCamera : MonoBehaviour
{
	[Header("Camera Properties")]
	public float DistanceAway; //дистнация отдаления камеры от игрока
	public float DistanceUp; //высота камеры над персонажем	
	[Header("Player to follow")]
	public Transform target; //персонаж
	[Header("Layer(s) to include")]
	public LayerMask CamOcclusion; //маска для исключения

	[Header("Map coordinate script")]

	RaycastHit hit; //переменная луча
	
	public float smooth = 4; //коэфицент отставания камеры
		
	public float rotateAround = 70; //Угол поворота (вкруг вертикальной оси 0 y)
	
	float cameraPan; //камера ХЗ
	
	float cameraHeight = 55; //высота камеры сверху

	Vector3 camPosition; //позиция камеры 	
	Vector3 camMask; //позиция и маска камеры

	Vector3 followMask; //позиция следующего кадра
	
	//угол поворота камеры
	void Start () {
		// The camera starts 45 degrees off the target's facing.
		rotateAround = target.eulerAngles.y - 45;
	}
	
	void Update () {
	}
	//скрипт камеры, отличается от скрипта обновления тем, что весь его код
	//выполняется в самом конце кадра, как бы на стадии обработки выходных данных
	//плавное движение, с обновлением положения после рассчёта позиции игрока
	void LateUpdate(){
		//goup position
		Vector3 goUpTarget = new Vector3 (target.position.x, target.position.y + 2, target.position.z);


		Quaternion rotation = Quaternion.Euler (cameraHeight, rotateAround, cameraPan);
		// Vector3.one has length about 1.73, so the real offset is about 1.73 × DistanceAway. For
		// example, DistanceAway 5 puts the camera about 8.7 units back.
		Vector3 rotatePosition = rotation * Vector3.one;
		//follow the player position + camera height - * camera distance
		camPosition = goUpTarget + Vector3.up * DistanceUp - rotatePosition * DistanceAway;
		// camMask keeps the unblocked spot as the linecast end, while camPosition may be replaced
		// by occludeRay.
		camMask = goUpTarget + Vector3.up * DistanceUp - rotatePosition * DistanceAway;
		//camera "wall" hit detection
		occludeRay (ref goUpTarget);
		//smoothing camera
		smoothCamMethod ();
		transform.LookAt (target);
		//фикс бага поворота на 360 градусов
		
		if (rotateAround > 360) {
			rotateAround = 0;
		} else if(rotateAround < 0) {
			rotateAround += 360;	
		}
	}
	//плавная камера
	void smoothCamMethod(){
		// With a factor of deltaTime × 4 at 60 fps, the camera covers about 6.7% of the remaining
		// gap each frame; occludeRay raises it to 10 for the frame a wall is in the way.
		transform.position = Vector3.Lerp (transform.position, camPosition, Time.deltaTime * smooth);
		smooth = 4;
	}
	//проверка столкновения камеры со стенами, при обнаружении фиксируется выталкивание камеры
	void occludeRay(ref Vector3 targetFollow){
		RaycastHit Wall_detect;
		Wall_detect = new RaycastHit();
		//установка камеры перед игроком, если есть объекты перед ним - камера уставнавливается раньше
		//и приближается к игроку, объекты для проверки вносяться в маску
		if (Physics.Linecast (targetFollow, camMask, out Wall_detect, CamOcclusion)) {
			smooth = 10;
			// Pulls the camera half a unit off the wall along its horizontal normal and keeps the
			// planned height.
			camPosition = new Vector3 (Wall_detect.point.x+Wall_detect.normal.x*0.5f, camPosition.y, Wall_detect.point.z+Wall_detect.normal.z*0.5f);
		}
	}
}
