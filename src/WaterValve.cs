/*
 * Turns touches on a valve handle into changes to shared rows of indicator lights, and plays a
 * scripted scene once the lights reach one target pattern. Update raycasts each new touch. If the
 * touch lands on this valve, it plays the handle's sound and animation, then moves one light up or
 * down in this valve's row and in one or two coupled rows. After every accepted touch, CheckForWin
 * runs as a coroutine. On the target pattern, it sets static flags that make every instance ignore
 * further touches, then drives other scene objects through a timed sequence.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// One instance per valve handle. The indicator flags are static, so all instances share the same
/// sixteen flags and the win, and each instance's Start clears every one of them.
/// </summary>
[System.Serializable]
public class WaterValve : MonoBehaviour
{
	/// <summary>
	/// The handle object: its name picks the switch case in Update, and it must carry an
	/// AudioSource and an Animation with both turn clips.
	/// </summary>
	public GameObject valve;
	/// <summary>
	/// True makes every touch on this instance add lights; false makes every touch remove them.
	/// </summary>
	public bool turnRight = true;
	/// <summary>
	/// Off is set on lights being cleared; green marks the first three lights of a row and red the
	/// fourth.
	/// </summary>
	public Material waterMatOff;
	public Material waterMatGreen;
	public Material waterMatRed;

    /// <summary>
    /// Light objects for row 1, lit from L1 upward; rows 2 to 4 below follow the same layout.
    /// </summary>
    public GameObject v1L1, v1L2, v1L3, v1L4;
	[System.NonSerialized]
	public static bool v1L1On,v1L2On,v1L3On,v1L4On;

    public GameObject v2L1, v2L2, v2L3, v2L4;
	[System.NonSerialized]
	public static bool v2L1On,v2L2On,v2L3On,v2L4On;
	
    public GameObject v3L1, v3L2, v3L3, v3L4;
	[System.NonSerialized]
	public static bool v3L1On,v3L2On,v3L3On,v3L4On;
	
    public GameObject v4L1, v4L2, v4L3, v4L4;
	[System.NonSerialized]
	public static bool v4L1On,v4L2On,v4L3On,v4L4On;

	/// <summary>
	/// Cached copy of valve.name, compared against the four handle names; any other name still
	/// plays sound and animation but changes no light.
	/// </summary>
	private string valveGO;
	
	/// <summary>
	/// Static, so a win found by any valve stops all instances from handling touches.
	/// </summary>
	private static bool youWin;
	private RaycastHit hit;
	/// <summary>
	/// Object whose ParticleEmitter is switched on during the win sequence and off again at its
	/// end.
	/// </summary>
	public GameObject wf;
	public GameObject status;
	/// <summary>
	/// Object moved into place when the win happens while Profile.kAlive is false.
	/// </summary>
	public GameObject deadKay;
	
	/// <summary>
	/// Public static flag raised on a win; Start does not reset it.
	/// </summary>
	[System.NonSerialized]
	public static bool waterDrained;
		
	/// <summary>
	/// Runs once per instance. Light materials are not touched here, so the lights' starting look
	/// comes from the scene and should match the cleared flags.
	/// </summary>
	void Start()
	{
		valveGO = valve.name;
		youWin = false;
		
		v1L1On = false;
		v1L2On = false;
		v1L3On = false;
		v1L4On = false;
	
		v2L1On = false;
		v2L2On = false;
		v2L3On = false;
		v2L4On = false;
		
		v3L1On = false;
		v3L2On = false;
		v3L3On = false;
		v3L4On = false;

		v4L1On = false;
		v4L2On = false;
		v4L3On = false;
		v4L4On = false;
    }

	void Update()
	{
		// After a win, or while the inventory is open, touches are not handled at all.
		if (youWin) 
			return;
		if (Inventory.inventoryToggled)
			return;
		
		// Only touches in their Began phase count, so a held finger turns the valve once; several
		// new touches in one frame are each handled.
		foreach (Touch t in Input.touches)
		if (t.phase == TouchPhase.Began)
		{
			var ray = Camera.main.ScreenPointToRay (t.position);
			// Rays reach at most 5 units. Unity's Vector3 equality is approximate, so the hit
			// counts whenever the struck object sits at this valve's position, not only when it is
			// this object.
			if (Physics.Raycast (ray, out hit, 5) && hit.transform.position == transform.position)
			{
				valve.GetComponent<AudioSource>().Play();
				// The direction is fixed per instance by turnRight, not by the touch.
				if (turnRight)
				{
					valve.GetComponent<Animation>().Play("ValveHandleTurnRight");
							
						switch (valveGO)
						{
							case "ValveHandle1":
								// Each ladder lights the lowest unlit light of a row: L1 to L3
								// turn green, L4 turns red, and a row with L4 on is left as is.
								// Because lights only fill and empty in order, a row's state is a
								// count from 0 to 4.
								if (v1L4On)
								{} else if (v1L3On) {
								v1L4.GetComponent<Renderer>().material = waterMatRed; v1L4On = true;
								} else if (v1L2On) {
								v1L3.GetComponent<Renderer>().material = waterMatGreen; v1L3On = true;
								} else if (v1L1On) {
								v1L2.GetComponent<Renderer>().material = waterMatGreen; v1L2On = true;
								} else {
								v1L1.GetComponent<Renderer>().material = waterMatGreen; v1L1On = true;
								}
								
								// Handle 1 also adds one light to row 3, by the same rule.
								if (v3L4On)
								{} else if (v3L3On) {
								v3L4.GetComponent<Renderer>().material = waterMatRed; v3L4On = true;
								} else if (v3L2On) {
								v3L3.GetComponent<Renderer>().material = waterMatGreen; v3L3On = true;
								} else if (v3L1On) {
								v3L2.GetComponent<Renderer>().material = waterMatGreen; v3L2On = true;
								} else {
								v3L1.GetComponent<Renderer>().material = waterMatGreen; v3L1On = true;
								}	
								break;
						
							case "ValveHandle2":
								if (v2L4On)
								{} else if (v2L3On) {
								v2L4.GetComponent<Renderer>().material = waterMatRed; v2L4On = true;
								} else if (v2L2On) {
								v2L3.GetComponent<Renderer>().material = waterMatGreen; v2L3On = true;
								} else if (v2L1On) {
								v2L2.GetComponent<Renderer>().material = waterMatGreen; v2L2On = true;
								} else {
								v2L1.GetComponent<Renderer>().material = waterMatGreen; v2L1On = true;
								}
								
								// Handle 2 adds to its own row and to row 1.
								if (v1L4On)
								{} else if (v1L3On) {
								v1L4.GetComponent<Renderer>().material = waterMatRed; v1L4On = true;
								} else if (v1L2On) {
								v1L3.GetComponent<Renderer>().material = waterMatGreen; v1L3On = true;
								} else if (v1L1On) {
								v1L2.GetComponent<Renderer>().material = waterMatGreen; v1L2On = true;
								} else {
								v1L1.GetComponent<Renderer>().material = waterMatGreen; v1L1On = true;
								}
								break;
							
							case "ValveHandle3":
								// Handle 3 adds only to row 3.
								if (v3L4On)
								{} else if (v3L3On) {
								v3L4.GetComponent<Renderer>().material = waterMatRed; v3L4On = true;
								} else if (v3L2On) {
								v3L3.GetComponent<Renderer>().material = waterMatGreen; v3L3On = true;
								} else if (v3L1On) {
								v3L2.GetComponent<Renderer>().material = waterMatGreen; v3L2On = true;
								} else {
								v3L1.GetComponent<Renderer>().material = waterMatGreen; v3L1On = true;
								}	
								break;
						
							case "ValveHandle4":
								if (v4L4On)
								{} else if (v4L3On) {
								v4L4.GetComponent<Renderer>().material = waterMatRed; v4L4On = true;
								} else if (v4L2On) {
								v4L3.GetComponent<Renderer>().material = waterMatGreen; v4L3On = true;
								} else if (v4L1On) {
								v4L2.GetComponent<Renderer>().material = waterMatGreen; v4L2On = true;
								} else {
								v4L1.GetComponent<Renderer>().material = waterMatGreen; v4L1On = true;
								}
								
								// Handle 4 adds to its own row and to row 2. E.g. from all rows
								// empty, four right turns on handle 4 fill both row 4 and row 2 up
								// to the red light.
								if (v2L4On)
								{} else if (v2L3On) {
								v2L4.GetComponent<Renderer>().material = waterMatRed; v2L4On = true;
								} else if (v2L2On) {
								v2L3.GetComponent<Renderer>().material = waterMatGreen; v2L3On = true;
								} else if (v2L1On) {
								v2L2.GetComponent<Renderer>().material = waterMatGreen; v2L2On = true;
								} else {
								v2L1.GetComponent<Renderer>().material = waterMatGreen; v2L1On = true;
								}
								break;
						}
				}
           
				else
				{
						// Left turns use a different coupling from right turns, so the rows a
						// handle drains need not be the rows it fills.
						valve.GetComponent<Animation>().Play("ValveHandleTurnLeft");
							
						switch (valveGO)
						{
							case "ValveHandle1":
								// Each ladder clears the highest lit light of a row back to the
								// off material; an empty row stays empty. E.g. with row 1 at count
								// 2, one left turn leaves L1 lit and L2 off.
								if (v1L4On) 
								{v1L4.GetComponent<Renderer>().material = waterMatOff; v1L4On = false;} else if (v1L3On) {
								v1L3.GetComponent<Renderer>().material = waterMatOff; v1L3On = false;} else if (v1L2On) {
								v1L2.GetComponent<Renderer>().material = waterMatOff; v1L2On = false;} else if (v1L1On) {
								v1L1.GetComponent<Renderer>().material = waterMatOff; v1L1On = false;
								}
								
								// Handle 1 also drains one light from row 4.
								if (v4L4On)
								{v4L4.GetComponent<Renderer>().material = waterMatOff; v4L4On = false;} else if (v4L3On) {
								v4L3.GetComponent<Renderer>().material = waterMatOff; v4L3On = false;} else if (v4L2On) {
								v4L2.GetComponent<Renderer>().material = waterMatOff; v4L2On = false;} else if (v4L1On) {
								v4L1.GetComponent<Renderer>().material = waterMatOff; v4L1On = false;
								}
								break;
						
							case "ValveHandle2":
								// Handle 2 drains one light each from rows 2, 1 and 3.
								if (v2L4On)
								{v2L4.GetComponent<Renderer>().material = waterMatOff; v2L4On = false;} else if (v2L3On) {
								v2L3.GetComponent<Renderer>().material = waterMatOff; v2L3On = false;} else if (v2L2On) {
								v2L2.GetComponent<Renderer>().material = waterMatOff; v2L2On = false;} else if (v2L1On) {
								v2L1.GetComponent<Renderer>().material = waterMatOff; v2L1On = false;}
								
								if (v1L4On)
								{v1L4.GetComponent<Renderer>().material = waterMatOff; v1L4On = false;} else if (v1L3On) {
								v1L3.GetComponent<Renderer>().material = waterMatOff; v1L3On = false;} else if (v1L2On) {
								v1L2.GetComponent<Renderer>().material = waterMatOff; v1L2On = false;} else if (v1L1On) {
								v1L1.GetComponent<Renderer>().material = waterMatOff; v1L1On = false;
								}
								
								if (v3L4On)
								{v3L4.GetComponent<Renderer>().material = waterMatOff; v3L4On = false;} else if (v3L3On) {
								v3L3.GetComponent<Renderer>().material = waterMatOff; v3L3On = false;} else if (v3L2On) {
								v3L2.GetComponent<Renderer>().material = waterMatOff; v3L2On = false;} else if (v3L1On) {
								v3L1.GetComponent<Renderer>().material = waterMatOff; v3L1On = false;}
								break;
							
							case "ValveHandle3":
								if (v3L4On)
								{v3L4.GetComponent<Renderer>().material = waterMatOff; v3L4On = false;} else if (v3L3On) {
								v3L3.GetComponent<Renderer>().material = waterMatOff; v3L3On = false;} else if (v3L2On) {
								v3L2.GetComponent<Renderer>().material = waterMatOff; v3L2On = false;} else if (v3L1On) {
								v3L1.GetComponent<Renderer>().material = waterMatOff; v3L1On = false;
								}
								
								// Handle 3 also drains one light from row 4.
								if (v4L4On)
								{v4L4.GetComponent<Renderer>().material = waterMatOff; v4L4On = false;} else if (v4L3On) {
								v4L3.GetComponent<Renderer>().material = waterMatOff; v4L3On = false;} else if (v4L2On) {
								v4L2.GetComponent<Renderer>().material = waterMatOff; v4L2On = false;} else if (v4L1On) {
								v4L1.GetComponent<Renderer>().material = waterMatOff; v4L1On = false;}
								break;
						
							case "ValveHandle4":
								// Handle 4 drains only its own row.
								if (v4L4On)
								{v4L4.GetComponent<Renderer>().material = waterMatOff; v4L4On = false;} else if (v4L3On) {
								v4L3.GetComponent<Renderer>().material = waterMatOff; v4L3On = false;} else if (v4L2On) {
								v4L2.GetComponent<Renderer>().material = waterMatOff; v4L2On = false;} else if (v4L1On) {
								v4L1.GetComponent<Renderer>().material = waterMatOff; v4L1On = false;
							}
								break;
						}
				}		
				// Started after every accepted touch, even one that changed no light. youWin is
				// set before the coroutine's first yield, so once the target is met, later touches
				// return early in Update.
				StartCoroutine(CheckForWin());
             }

		}
    }
    
    /// <summary>
    /// Tests for the target pattern, counts 3, 3, 0 and 4 for rows 1 to 4. If it holds, it plays
    /// the win sequence over about 3 seconds; otherwise it ends at once without yielding.
    /// </summary>
    public IEnumerator CheckForWin()
    {
    	if (v1L1On)
    	{ if (v1L2On && v1L3On && !v1L4On && v2L1On && v2L2On && v2L3On && !v2L4On && !v3L1On && !v3L2On && !v3L3On && !v3L4On && v4L1On && v4L2On && v4L3On && v4L4On)
		{	
			// WinStop is only sent when an object with that name is found.
			if (GameObject.Find("iWatch")) GameObject.Find("iWatch").SendMessage("WinStop");

			// Both flags are set before the first wait, so touches during the sequence are already
			// ignored.
			waterDrained = true;
			youWin = true;
			
			// GameObject.Find only returns active objects, so each name used in this sequence must
			// belong to an active object when it is looked up.
			GameObject KayGameObject = GameObject.Find("Kayleigh");
			((V_PositionCycler)KayGameObject.GetComponent(typeof(V_PositionCycler))).upRange = 0;
			((V_PositionCycler)KayGameObject.GetComponent(typeof(V_PositionCycler))).downRange = 0;
			
			((CameraMatchData)GameObject.Find("Cutscene").GetComponent(typeof(CameraMatchData))).focusCamera = true;
			GameObject.Find("WaterBoxDecoration").GetComponent<Collider>().enabled = true;
			
			GameObject.Find("WaterBoxPuzzle").GetComponent<AudioSource>().Play();
			
			// Waits 1.5 s before the glass, water and emitter changes.
			yield return new WaitForSeconds(1.5f);
			
			GameObject.Find("Glass").GetComponent<Animation>().Play("GlassSlidingDown");
			GameObject.Find("Daylight Water").SetActive(false);
			
			wf.GetComponent<ParticleEmitter>().emit = true;
			
			GameObject.Find("Nighttime Water").SetActive(false);
			
			GameObject.Find("CountdownIsOnBlocker").GetComponent<Collider>().enabled = false;
			
			// Both branches wait 1.5 s in total, so the emitter below stops 3 s after the win in
			// either case.
			if (Profile.kAlive)
			{
				((Animator)KayGameObject.GetComponent(typeof(Animator))).SetBool("LookingAround", false);
				((Animator)KayGameObject.GetComponent(typeof(Animator))).SetBool("Saved", true);
				
				yield return new WaitForSeconds(1.5f);
				
				((Conversation)KayGameObject.GetComponent(typeof(Conversation))).startConvo = true;
			
			} else {
				
				KayGameObject.SetActive(false);
				// deadKay takes a fixed local position; after the wait, KayGameObject is placed
				// almost there, 0.02 further along z, while it stays inactive.
				deadKay.transform.localPosition = new Vector3(0.316f,-0.151f,0.04999995f);
					
				yield return new WaitForSeconds(1.0f);
				
				KayGameObject.transform.localPosition = new Vector3
				(0.316f
				,-0.151f
				,0.07f);
				
				// localEulerAngles is written after each axis change; the last write holds x
				// 152.2, y −90 and z −95 together.
				Vector3 kayRotation = KayGameObject.transform.localEulerAngles;
				kayRotation.x = 152.2f;
				KayGameObject.transform.localEulerAngles = kayRotation;
				kayRotation.y = -90;
				KayGameObject.transform.localEulerAngles = kayRotation;
				kayRotation.z = -95;
				KayGameObject.transform.localEulerAngles = kayRotation;
				
				yield return new WaitForSeconds(0.5f);
			}
			// Emission stops only once the branch above has finished waiting.
			wf.GetComponent<ParticleEmitter>().emit = false;
			
			// The light object is looked up twice: once to set its material, once to set its
			// FixLight flag.
			GameObject.Find("light_ThisSide").GetComponent<Renderer>().material = waterMatGreen;
			((FixLight)GameObject.Find("light_ThisSide").GetComponent(typeof(FixLight))).sbGreen = true;
		}
	}
	}
}
