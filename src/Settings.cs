using UnityEngine;
//Класс кнопок управления
[System.Serializable]
public class CustomInput
{
	public KeyCode KEY_TOGGLE_RUN_WALK; //возможная кнопка для переключения ходьбы и бега
	public KeyCode KEY_RELOAD; //кнопка перезаряда
	public KeyCode KEY_TRY_ATTACK; //кнопка нанесения урона ( в сетевой игре 1)
	public KeyCode KEY_TOGGLE_VIEW; //кнопка переключения между видами (не исп.)
	public KeyCode KEY_TOGGLE_CROUCH; //кнопка переключения режима присяда
	public KeyCode KEY_JUMP; //кнопка прыжка
}
//скрипт настроек
//Класс неактивен, используется как основа для быстрой смены кнопок управления
public class Settings : MonoBehaviour
{
	public CustomInput customInput;
}
