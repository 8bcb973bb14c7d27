/*
 * Draws a minimap with arrow markers. A radar camera either renders into miniMapTexture, which
 * OnGUI draws with an optional rotating skin (Circle), or renders straight into a screen viewport
 * (Rectangle). Each enemy target owns two arrows at the same index of target and borders. The
 * target arrow sits over the object and the border arrow is pinned at radarDistance, and each
 * frame only one of the pair is on the "Radar" layer. The radar object follows mainTarget's
 * position and yaw, and arrow colours come from icons, palettes, the cop flash or
 * ArrowsTransparency.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class Radar : MonoBehaviour{
	//*****************цели радара*****************
	[Header("Цели радара")]
	public GameObject mainTarget;
	/// <summary>
	/// enemyTargets, target and borders are parallel lists: index i in each must belong to the same
	/// target. RadarTarget keeps this by adding to or removing from all three together.
	/// </summary>
	public List<GameObject> enemyTargets;
	public  List<GameObject> target;
	public  List<GameObject> borders;
	/// <summary>
	/// Cops drives the red and blue flash in PoliceFollowing. CopsSearch is set whenever a cop
	/// arrow is drawn while Cops is on, and nothing in this class clears it.
	/// </summary>
	public bool Cops;
	public bool CopsSearch;
	/// <summary>
	/// When set, hides the border arrows of cops and leaves their inner arrows.
	/// </summary>
	public bool PoliceOnRadarDistance;
				
	//*****************оформление стрелок*****************
	[Header("Оформление стрелок")]
	public GameObject arrowPrefab;
	public Material arrowMat;
	/// <summary>
	/// Added to the yaw of every arrow, main arrow included.
	/// </summary>
	public float changeArrowAxis;
	public Color mainArrowColor;
	public bool isRandomColors;
	public Color[] enemyArrowColors;
	[Range(0,1)]
	public float ArrowsTransparency;
	
	//*****************Размеры объектов*****************
	[Header("Размеры объектов радара")]
	public enum RadarType
	{
		Circle,
		Rectangle	
	}
	public RadarType radarType;	
	public RenderTexture miniMapTexture;
	public Texture radarSkin;
	/// <summary>
	/// Turns the Circle skin with mainTarget's yaw.
	/// </summary>
	public bool ratateSkin;
	public Material miniMapMat;
	public float renderSize;
	/// <summary>
	/// World distance from the radar centre beyond which a target is shown by its border arrow.
	/// </summary>
	public float radarDistance;	
	public float arrowsScale;
	[Range(0,100)]
	public float radarBGSize;	

	//*****************внутренние поля-помощники*****************
	private GameObject MainArrow;			
	
	private Transform helpTransform;
	
	//*****************позиция и размер радара*****************
	[Range(0,1)]
	public float posX;
	[Range(0,1)]
	public float posY;
	[Range(0,1)]
	public float radarScale;

	//*****************внутренние поля-помощники*****************
	public bool enable = true;
	private Camera  radarCam;
	private GameObject radarBG; 
	/// <summary>
	/// Screen centre of the skin rectangle, computed once in Initialisation, so later changes to
	/// posX, posY, radarScale or screen size do not move it.
	/// </summary>
	private Vector2 pivot;
	// Awake, so the lists are made before any RadarTarget's Start adds to them.
	void Awake () {
		Initialisation();		
	}

	/// <summary>
	/// Seconds into the current cop flash cycle, reset by PoliceFollowing.
	/// </summary>
	private float temptime;
	void Update () {
		//Определяем вид радара, в зависимости от него выбираем способ генерации вида и настройки положения
		switch (radarType){
		case RadarType.Circle : 		
			if (miniMapTexture) {
				radarCam.targetTexture = miniMapTexture;
			}
			// The full viewport is used because OnGUI draws the image from the texture.
			radarCam.rect = new Rect(0, 0, 1 ,1);
			break;
		case RadarType.Rectangle : 
			radarCam.targetTexture = null;
			// Width is scaled by height/width so the viewport is square in pixels: at 1920x1080
			// with radarScale 0.3 it is 0.16875 wide.
			radarCam.rect = new Rect (posX, posY,  radarScale * (Screen.height)/(Screen.width), radarScale);
			// The clamp keeps the viewport on screen (posX at most 0.83125 and posY at most 0.7 in
			// that example); because rect is already set, it takes effect next frame.
			if (posX > (1 - radarScale * (Screen.height)/(Screen.width))) {
				posX = 1 - radarScale * (Screen.height)/(Screen.width);
			}
			if (posY > (1 - radarScale)) {
				posY = 1 - radarScale;
			}		
			radarBG.transform.localScale = new Vector3 (radarBGSize, radarBGSize, radarBG.transform.localScale.z);			
			break;
		}
		
		radarCam.orthographicSize = renderSize;
		// Once a frame, however many cops flash with it.
		if (Cops) temptime += Time.deltaTime;
		
		//Определяем положение и размер стрелок на радаре исходя из положения и разворота их целей
		for (int i = 0; i < enemyTargets.Count; i++ ){	

			Quaternion rotation;
            // temp starts from the border's current colour, so only its alpha is changed below.
            Color temp = borders[i].GetComponent<SpriteRenderer>().material.color;
            RadarTarget curenemyradar = enemyTargets[i].GetComponent<RadarTarget>();
			// The arrow keeps its target's x and z, but its height comes from its own k arrow (or,
			// without a RadarTarget, its own), so arrows stack at different heights.
			target[i].transform.position = new Vector3(enemyTargets[i].transform.position.x, (curenemyradar ? curenemyradar.k : target[i]).transform.position.y , enemyTargets[i].transform.position.z);
			// With a RadarTarget and a mainTarget, non-cop arrows take mainTarget's yaw and so
			// match the main arrow. Cops and objects without a RadarTarget show their own heading.
			if (curenemyradar && mainTarget)
			{
				if (curenemyradar.Cops)
				{
					rotation = Quaternion.Euler(90,enemyTargets[i].transform.eulerAngles.y + changeArrowAxis,0);	
				}
				else
				{ 
					rotation = Quaternion.Euler(90,mainTarget.transform.eulerAngles.y + changeArrowAxis,0);
				}
			}
			else
				rotation = Quaternion.Euler(90,enemyTargets[i].transform.eulerAngles.y + changeArrowAxis,0);
			target[i].transform.rotation = rotation;
			target[i].transform.localScale = new Vector3(arrowsScale, arrowsScale, arrowsScale);
			borders[i].transform.rotation = rotation;
			borders[i].transform.localScale = new Vector3(arrowsScale, arrowsScale, arrowsScale);
			// Without a RadarTarget the arrows keep the colours createEnemieArows gave them.
			if (!curenemyradar) continue;
			// A disabled RadarTarget component hides both of its arrows by zero alpha; they are
			// still moved and layered.
			if (curenemyradar.enabled)
			{
				if (curenemyradar.Cops)
				{
					PoliceFollowing(target[i], borders[i]);
				}
				// Cop, main and mission targets keep their own alpha here.
				if (!curenemyradar.Cops && !curenemyradar.MainTarget && !curenemyradar.Mission)
				{
					temp.a = ArrowsTransparency;
                    borders[i].GetComponent<SpriteRenderer>().material.color = temp;
                    target[i].GetComponent<SpriteRenderer>().material.color = temp;
				}
			}
			else
			{
				temp.a = 0.0f;
                borders[i].GetComponent<SpriteRenderer>().material.color = temp;
                target[i].GetComponent<SpriteRenderer>().material.color = temp;
			}
			
			
		}

		if (mainTarget) {
			// The main arrow is held at height 1 under mainTarget.
			MainArrow.transform.position = new Vector3 (mainTarget.transform.position.x,1, mainTarget.transform.position.z); 
			MainArrow.transform.rotation = Quaternion.Euler(90,mainTarget.transform.eulerAngles.y + changeArrowAxis,0);
			MainArrow.transform.localScale = new Vector3(arrowsScale, arrowsScale, arrowsScale);

			// Only x, z and yaw follow mainTarget; the radar keeps its own height.
			this.transform.position = new Vector3 (mainTarget.transform.position.x, transform.position.y, mainTarget.transform.position.z);	
			this.transform.rotation = Quaternion.Euler (0, mainTarget.transform.eulerAngles.y, 0);
		}

		
		//Определяем положение стрелок относительно границ радара		
		for (int i = 0; i < target.Count; i++) {			
			// Worked case: with radarDistance 50 and an arrow 80 away, the border arrow goes 50
			// units along helpTransform's forward after LookAt, and the target arrow moves to the
			// "Invisible" layer.
			if (Vector3.Distance (target [i].transform.position, this.transform.position) > radarDistance) {
				helpTransform.LookAt (target [i].transform);
				borders [i].transform.position = this.transform.position + radarDistance * helpTransform.forward;				
				borders [i].layer = LayerMask.NameToLayer ("Radar");
				target [i].layer = LayerMask.NameToLayer ("Invisible");
			}
			else {				
				borders [i].layer = LayerMask.NameToLayer ("Invisible");
				target [i].layer = LayerMask.NameToLayer ("Radar");
			}
		}
	}
		
	void OnGUI(){
		// Drawing only on Repaint skips the layout and input events that OnGUI also receives.
		if (Event.current.type == EventType.Repaint && enable) {
			// The minimap is a square of Screen.height*radarScale pixels placed at the posX and
			// posY fractions of the screen.
			Graphics.DrawTexture (new Rect (Screen.width * posX,Screen.height * posY,Screen.height * radarScale ,Screen.height * radarScale), miniMapTexture,miniMapMat);
			if (radarType == RadarType.Circle) {				
				if (ratateSkin  && mainTarget) {
					// RotateAroundPivot changes GUI.matrix for the rest of this OnGUI call, so
					// only the skin drawn after it turns; 360 - yaw turns the skin against
					// mainTarget's heading.
					GUIUtility.RotateAroundPivot (360 - mainTarget.transform.eulerAngles.y, pivot);
				}
				Graphics.DrawTexture (new Rect (Screen.width * posX - 1,Screen.height * posY - 1,Screen.height * radarScale + 1 ,Screen.height * radarScale + 1), radarSkin);
			}
		}
		// This is the same clamp as in Update, so Circle radars are kept on screen too.
		if (posX > (1 - radarScale * (Screen.height)/(Screen.width))) {
			posX = 1 - radarScale * (Screen.height)/(Screen.width);
		}
		if (posY > (1 - radarScale)) {
			posY = 1 - radarScale;
		}	
	}	
	void Initialisation(){
		// These three scene objects are found by name and must exist when Awake runs.
		helpTransform = GameObject.Find("helpTransform").transform;
		radarCam = GameObject.Find("RadarCamera").GetComponent<Camera>();
		radarBG = GameObject.Find ("radarBG");	
		pivot = new Vector2(Screen.width * posX - 1 + (Screen.height * radarScale + 1) * 0.5f, Screen.height * posY - 1 + (Screen.height * radarScale + 1) * 0.5f);

		createEnemieArows();		
	}

    void PoliceFollowing(GameObject PoliceTarget, GameObject PoliceBorders) {
        // Red is the default, so temptime of exactly 0, 1 or 2 gives red.
        Color currentcolor = Color.red;

		if (Cops) {
			// Worked cycle: red while temptime is between 0 and 1 and blue between 1 and 2; past 2
			// it restarts at 0.01 and that frame shows red.
			if (temptime > 0f  && temptime < 1f)
			{
				currentcolor = Color.red;
			}
			if (temptime > 1f  && temptime  < 2f)
			{
				currentcolor = Color.blue;
			}
			if (temptime > 2f)
			{
				temptime = 0.01f;
			}
			currentcolor.a = 1;
			CopsSearch = true;		

		}
		else if (CopsSearch) {
            currentcolor.a = 1;

		} else if (Cops == false && CopsSearch == false) {
            currentcolor.a = 0;

		}
        PoliceTarget.GetComponent<SpriteRenderer>().material.color = currentcolor;
		// This alpha applies to the border arrow only, because the inner arrow already has its
		// colour.
		if (PoliceOnRadarDistance)
		{
            currentcolor.a = 0;
		} 
        PoliceBorders.GetComponent<SpriteRenderer>().material.color = currentcolor;

	}

	void createEnemieArows(){
        // Fresh lists replace any set in the inspector, so arrows are made here only for the
        // enemyTargets listed in the inspector; later targets get theirs from AddTarget.
        target = new List<GameObject>();
        borders = new List<GameObject>();
		foreach (GameObject e in enemyTargets){
			// The height drops by a whole unit, 1 to 10 below the radar, since the integer
			// Random.Range excludes 0.
			Vector3 spawnPosition = new Vector3(e.transform.position.x, this.transform.position.y + UnityEngine.Random.Range (-10,0) , e.transform.position.x);
			GameObject targetArrow = Instantiate (arrowPrefab,spawnPosition,Quaternion.identity) as GameObject;
			target.Add(targetArrow);
			
			GameObject borderArrow = Instantiate (arrowPrefab,spawnPosition,Quaternion.identity) as GameObject;
			borders.Add(borderArrow);			
		}

		//Применяем к стрелкам необходимые цвета и материал

		for (int i = 0; i < enemyTargets.Count; i++ ){

			target[i].transform.localScale = new Vector3(arrowsScale, arrowsScale, arrowsScale);
			borders[i].transform.localScale = new Vector3(arrowsScale, arrowsScale, arrowsScale);
			// Non-cop RadarTarget objects show their icon; cops and objects without a RadarTarget
			// fall through to the colour branches.
			if ((enemyTargets[i].GetComponent<RadarTarget>()) && enemyTargets[i].GetComponent<RadarTarget>().Cops == false)
			{			
				target[i].GetComponent<SpriteRenderer>().sprite = enemyTargets[i].GetComponent<RadarTarget>().TargetIcon;
				borders[i] .GetComponent<SpriteRenderer>().sprite  = enemyTargets[i].GetComponent<RadarTarget>().TargetIcon;
			}
			else if (isRandomColors)
			{
				// Each of the six palettes fixes two channels and randomises one; because the
				// integer ranges exclude 255, a random channel reaches at most 254/255.
				Color[] tempColor = new Color[ 6 ];
                tempColor[0] = new Color(1, 0, (float)UnityEngine.Random.Range(0, 255) / 255, ArrowsTransparency);
                tempColor[1] = new Color(1, (float)UnityEngine.Random.Range(0, 255) / 255, 0, ArrowsTransparency);
                tempColor[2] = new Color(0, 1, (float)UnityEngine.Random.Range(0, 255) / 255, ArrowsTransparency);
                tempColor[3] = new Color(0, (float)UnityEngine.Random.Range(128, 255) / 255, 1, ArrowsTransparency);
                tempColor[4] = new Color((float)UnityEngine.Random.Range(0, 255) / 255, 1, 0, ArrowsTransparency);
                tempColor[5] = new Color((float)UnityEngine.Random.Range(128, 255) / 255, 0, 1, ArrowsTransparency);
                // The integer overload of Random.Range excludes its upper bound.
                int randomnum = UnityEngine.Random.Range(0, 6);
                target[i].GetComponent<SpriteRenderer>().material.color = tempColor[randomnum];
                borders[i].GetComponent<SpriteRenderer>().material.color = tempColor[randomnum];
			}
			else
			{
				// enemyArrowColors needs at least as many entries as enemyTargets; the alpha is
				// written into the array entry itself.
				enemyArrowColors[i].a = ArrowsTransparency;
                target[i].GetComponent<SpriteRenderer>().material.color = enemyArrowColors[i];
                borders[i].GetComponent<SpriteRenderer>().material.color = enemyArrowColors[i];

			}
			target[i].transform.parent = this.transform;
			borders[i].transform.parent = this.transform;
		}
	}

	public void createMainArrow(){
		// RadarTarget.AddTarget calls this for the main target; Update moves MainArrow only while
		// mainTarget is set.
		MainArrow = Instantiate (arrowPrefab,this.transform.position,Quaternion.identity) as GameObject;		
		MainArrow.transform.localScale = new Vector3(arrowsScale, arrowsScale, arrowsScale);
		MainArrow.layer = LayerMask.NameToLayer ("Radar");
		MainArrow.name = "MainArrow";
        MainArrow.GetComponent<SpriteRenderer>().material = arrowMat;
		mainArrowColor.a = ArrowsTransparency;
        MainArrow.GetComponent<SpriteRenderer>().material.color = mainArrowColor;
		MainArrow.transform.parent = this.transform;
	}	
	
	public void TargetsColor(){
		
	}
}
