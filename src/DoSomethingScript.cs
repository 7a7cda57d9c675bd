/*
 * Runs a one-off scene interaction, choosing what to do by comparing the GameObject's name (cached
 * in Start) against a long chain of string cases inside the single coroutine DoSomething. The
 * three inspector slots setActiveRec, setActiveRecToo and setActiveRecThree mean something
 * different in each case: an object to reveal, a camera, a puzzle host or a conversation holder.
 * Static fields carry the animal-button sequence between separate button objects, and other
 * classes' statics (WaterValve, QuickTimeCountDown, CollectableCoins, CameraMatchData) gate or
 * record progress. Start must run before DoSomething, or the name is null and no case matches.
 * Many cases chain timed steps with WaitForSeconds, so the listed delays add up into a timeline.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DoSomethingScript : MonoBehaviour {
	/// <summary>
	/// Name captured once in Start; renaming the object afterwards does not change which case
	/// DoSomething runs.
	/// </summary>
	private string thisGO;
	
	/// <summary>
	/// Multipurpose target whose role depends on the case: for example the CirclePuzzle host for
	/// Button1-4, the LightPuzzle host for the arrow buttons and the DoorPuzzle holder for DoorL
	/// and DoorR.
	/// </summary>
	public GameObject setActiveRec;
	public GameObject setActiveRecToo;
	public GameObject setActiveRecThree;
	/// <summary>
	/// Clip played with PlayOneShot, so it overlaps rather than replaces whatever the AudioSource
	/// is already playing.
	/// </summary>
	public AudioClip fxSound;
	[System.NonSerialized]
	public static string puzzleZoom = "";
	[System.NonSerialized]
	public static int animalHead = 0;
	[System.NonSerialized]
	public static bool animalPuzzleUnlocked = false;
	/// <summary>
	/// Assigned to the light_ThisSide renderer in the ValveHandle2 case.
	/// </summary>
	public Material mat;
	
	public void Start () {
		thisGO = this.gameObject.name;
	}
	
	/// <summary>
	/// Because this returns IEnumerator, its body only runs when driven as a coroutine (for example
	/// via StartCoroutine); a plain call just builds the iterator. Cases that deactivate this
	/// GameObject do so as their last step, since deactivation stops coroutines running on its
	/// components.
	/// </summary>
	public IEnumerator DoSomething () {
		if (thisGO == "HoleTexture"){
			setActiveRec.SetActive (true);
			this.gameObject.SetActive (false);
			
		}
		
		else if(thisGO == "CampFireNoLogs"){
			// Moves setActiveRec to its parent's origin before this object hides itself.
			setActiveRec.transform.localPosition = new Vector3(0,0,0);
			this.gameObject.SetActive (false);
		}
		
		else if(thisGO == "CampFireLogs"){
			setActiveRec.transform.localPosition = new Vector3(0.08f,0.08f,0);
			// Collider is disabled before the one-second wait so a second click during the delay
			// cannot start the fade and level load twice.
			this.gameObject.GetComponent<Collider>().enabled = false;
			yield return new WaitForSeconds(1.0f);
			Camera.main.SendMessage ("fadeOut");
			// GameObject.Find only returns active objects; if no active "LoadLevel" exists this
			// throws before the level is requested.
			GameObject.Find("LoadLevel").SendMessage ("LoadLevelA", "BonfireCutscene");
		}
		
		else if(thisGO == "CameraTalkToLarry"){
			// Here setActiveRecToo holds the CameraMatchData and setActiveRec the Conversation;
			// the StartCutscene case uses the two slots the other way round. The 2.1-second wait
			// lets the camera focus before the conversation starts.
			this.GetComponent<Collider>().enabled = false;
			setActiveRecToo.GetComponent<CameraMatchData>().focusCamera = true;
			yield return new WaitForSeconds(2.1f);
			setActiveRec.GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "StartCutscene"){
			gameObject.GetComponent<Collider>().enabled = false;
			setActiveRec.GetComponent<CameraMatchData>().focusCamera = true;
			yield return new WaitForSeconds(2.1f);
			setActiveRecToo.GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "Driftlog"){
			// setActiveRecToo is placed and animated first, and setActiveRec is moved only after
			// its 2-second animation window.
			setActiveRecToo.transform.localPosition = new Vector3(180.32f,120.3f,160.59f);
			setActiveRecToo.GetComponent<Animation>().Play();
			yield return new WaitForSeconds(2.0f);
			setActiveRec.transform.localPosition = new Vector3(181.04f,120.4f,161.59f);
			gameObject.SetActive (false);
		}
		
		else if(thisGO == "BoardedUp"){
			// Sets the static cutscene flag at once; the DoorPounding conversation follows 7
			// seconds later.
			CameraMatchData.cutScene = true;
			yield return new WaitForSeconds(7.0f);
			GameObject.Find("DoorPounding").GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "Deer_Skull"){
			GetComponent<Animation>().Play();
			GetComponent<Collider>().enabled = false;
		}
		
		else if(thisGO == "JewelBox"){
			// Timeline: collider off at 0 s, chest Animator opens at 0.75 s, then at 3.25 s
			// setActiveRec animates, becomes clickable and the animal puzzle unlocks.
			gameObject.GetComponent<Collider>().enabled = false;
			yield return new WaitForSeconds(0.75f);
			GetComponent<Animator>().SetBool ("OpenChest", true);
			yield return new WaitForSeconds(2.5f);
			setActiveRec.GetComponent<Animation>().Play();
			setActiveRec.GetComponent<Collider>().enabled = true;
			animalPuzzleUnlocked = true;
		}
		
		else if(thisGO == "Button_Bear"){
			// FindChild("Button") requires a direct child named Button, otherwise this throws
			// before the sound and counter update.
			transform.FindChild("Button").GetComponent<Animation>().Play();
			gameObject.GetComponent<AudioSource>().PlayOneShot(fxSound);
			if(animalHead == 1) animalHead++; else animalHead = 0;
			
		}
		
		else if(thisGO == "Button_Boar"){
			transform.FindChild("Button").GetComponent<Animation>().Play();
			gameObject.GetComponent<AudioSource>().PlayOneShot(fxSound);
			if(animalHead == 2) animalHead++; else animalHead = 0;
		}
		
		else if(thisGO == "Button_Deer"){
			transform.FindChild("Button").GetComponent<Animation>().Play();
			gameObject.GetComponent<AudioSource>().PlayOneShot(fxSound);
			if(animalPuzzleUnlocked == true){
				// When locked, the coroutine ends here and animalHead keeps its previous value.
				animalHead = 1;}else{yield break;
			}
			
		}
		
		else if(thisGO == "Button_Wolf"){
			transform.FindChild("Button").GetComponent<Animation>().Play();
			gameObject.GetComponent<AudioSource>().PlayOneShot(fxSound);
			// Win path: all four animal buttons are found by name and disabled; Find skips
			// inactive objects, so they must all be active at this point.
			if(animalHead == 3){
				gameObject.GetComponent<Collider>().enabled = false;
				GameObject.Find("Button_Bear").GetComponent<Collider>().enabled = false;
				GameObject.Find("Button_Deer").GetComponent<Collider>().enabled = false;
				GameObject.Find("Button_Boar").GetComponent<Collider>().enabled = false;
				
				// Transform.position returns a copy of the Vector3 struct, so the edited copy has
				// to be assigned back.
				Vector3 lampPos = setActiveRec.transform.position;
				lampPos.x = 187.81f;
				lampPos.y = 121.7f;
				lampPos.z = 157.21f;
				setActiveRec.transform.position = lampPos;
				//send message to conversation to start convo
				GameObject.Find("Convo_AnimalWin").GetComponent<Conversation>().startConvo = true;
				
				setActiveRecToo.SetActive (false);
				setActiveRecThree.SetActive (true);
				setActiveRecThree.GetComponent<AudioSource>().Play();
				// These cameras are looked up by name while still active; after this they can no
				// longer be found with GameObject.Find.
				GameObject.Find("CameraEntrance").SetActive (false);
				GameObject.Find("CameraShelf").SetActive (false);
			}else animalHead = 0;
			
			
		}
		//=============circle puzzle 1,2 and 3=================
		else if(thisGO == "Button1"){
			GetComponent<Animation>().Play();
			setActiveRec.GetComponent<AudioSource>().Play();
			CirclePuzzle circle = setActiveRec.GetComponent<CirclePuzzle>();
			circle.p1Rot++;
			if(circle.p1Rot==5) circle.p1Rot=0;
			Vector3 angles1 = circle.piece1.transform.eulerAngles;
			angles1.z=72*circle.p1Rot;
			circle.piece1.transform.eulerAngles = angles1;
			// The win check runs only after the rotation is written, so it sees the new state.
			setActiveRec.SendMessage("CheckForWin");
		}
		
		else if(thisGO == "Button2"){
			GetComponent<Animation>().Play();
			setActiveRec.GetComponent<AudioSource>().Play();
			CirclePuzzle circle = setActiveRec.GetComponent<CirclePuzzle>();
			circle.p2Rot++;
			if(circle.p2Rot==5) circle.p2Rot=0;
			Vector3 angles2 = circle.piece2.transform.eulerAngles;
			angles2.z=72*circle.p2Rot;
			circle.piece2.transform.eulerAngles = angles2;
			setActiveRec.SendMessage("CheckForWin");
		}
		
		else if(thisGO == "Button3"){
			GetComponent<Animation>().Play();
			setActiveRec.GetComponent<AudioSource>().Play();
			CirclePuzzle circle = setActiveRec.GetComponent<CirclePuzzle>();
			// Button3 turns piece1 and piece3 together, and Button4 turns piece4 and piece3, so
			// these moves are coupled and cannot be undone independently.
			circle.p1Rot++;
			if(circle.p1Rot==5) circle.p1Rot=0;
			Vector3 angles1 = circle.piece1.transform.eulerAngles;
			angles1.z=72*circle.p1Rot;
			circle.piece1.transform.eulerAngles = angles1;
			
			circle.p3Rot++;
			if(circle.p3Rot==5) circle.p3Rot=0;
			Vector3 angles3 = circle.piece3.transform.eulerAngles;
			angles3.z=72*circle.p3Rot;
			circle.piece3.transform.eulerAngles = angles3;
			
			
			setActiveRec.SendMessage("CheckForWin");
		}
		
		else if(thisGO == "Button4"){
			GetComponent<Animation>().Play();
			setActiveRec.GetComponent<AudioSource>().Play();
			CirclePuzzle circle = setActiveRec.GetComponent<CirclePuzzle>();
			circle.p4Rot++;
			if(circle.p4Rot==5) circle.p4Rot=0;
			Vector3 angles4 = circle.piece4.transform.eulerAngles;
			angles4.z=72*circle.p4Rot;
			circle.piece4.transform.eulerAngles = angles4;
			
			circle.p3Rot++;
			if(circle.p3Rot==5) circle.p3Rot=0;
			Vector3 angles3 = circle.piece3.transform.eulerAngles;
			angles3.z=72*circle.p3Rot;
			circle.piece3.transform.eulerAngles = angles3;
			
			
			setActiveRec.SendMessage("CheckForWin");
		}
		
		else if(thisGO == "ButtonRight"){
			// Moves the selected circuit 1.5 local units toward -x, capped per circuit at 9, 10, 9
			// and 8 steps. At the cap nothing moves and AddToLitArray is not sent; a
			// buttonSelected outside 1-4 does nothing.
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
			LightPuzzle lights = setActiveRec.GetComponent<LightPuzzle>();
			int selected = lights.buttonSelected;
			if (selected == 1) {
				if(lights.circuit1Pos < 9) {
					lights.circuit1Pos++;
					Vector3 pos = lights.circuit1.transform.localPosition;
					pos.x = pos.x -1.5f;
					lights.circuit1.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
			else if (selected == 2) {
				if(lights.circuit2Pos < 10) {
					lights.circuit2Pos++;
					Vector3 pos = lights.circuit2.transform.localPosition;
					pos.x = pos.x -1.5f;
					lights.circuit2.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
			else if (selected == 3) {
				if(lights.circuit3Pos < 9) {
					lights.circuit3Pos++;
					Vector3 pos = lights.circuit3.transform.localPosition;
					pos.x = pos.x -1.5f;
					lights.circuit3.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
			else if (selected == 4) {
				if(lights.circuit4Pos < 8) {
					lights.circuit4Pos++;
					Vector3 pos = lights.circuit4.transform.localPosition;
					pos.x = pos.x -1.5f;
					lights.circuit4.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
		}
		
		else if(thisGO == "ButtonLeft"){
			// Mirror of ButtonRight: moves 1.5 units toward +x down to position 0, with the same
			// skip at the bound.
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
			LightPuzzle lights = setActiveRec.GetComponent<LightPuzzle>();
			int selected = lights.buttonSelected;
			if (selected == 1) {
				if(lights.circuit1Pos > 0) {
					lights.circuit1Pos--;
					Vector3 pos = lights.circuit1.transform.localPosition;
					pos.x = pos.x +1.5f;
					lights.circuit1.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
			else if (selected == 2) {
				if(lights.circuit2Pos > 0) {
					lights.circuit2Pos--;
					Vector3 pos = lights.circuit2.transform.localPosition;
					pos.x = pos.x +1.5f;
					lights.circuit2.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
			else if (selected == 3) {
				if(lights.circuit3Pos > 0) {
					lights.circuit3Pos--;
					Vector3 pos = lights.circuit3.transform.localPosition;
					pos.x = pos.x +1.5f;
					lights.circuit3.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
			else if (selected == 4) {
				if(lights.circuit4Pos > 0) {
					lights.circuit4Pos--;
					Vector3 pos = lights.circuit4.transform.localPosition;
					pos.x = pos.x +1.5f;
					lights.circuit4.transform.localPosition = pos;
					setActiveRec.SendMessage("AddToLitArray");
				}
			}
		}
		else if(thisGO == "ButtonDown"){
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
			// Selection cycles 1→2→3→4→1; for example, at 4 the increment gives 5, which wraps to
			// 1 before ChangeSelectedCircuit is sent.
			setActiveRec.GetComponent<LightPuzzle>().buttonSelected +=1;
			if(setActiveRec.GetComponent<LightPuzzle>().buttonSelected == 5) setActiveRec.GetComponent<LightPuzzle>().buttonSelected =1;
			setActiveRec.SendMessage("ChangeSelectedCircuit");
		}
		else if(thisGO == "ButtonUp"){
			
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
			// Reverse cycle 4→3→2→1→4: 1 minus 1 gives 0, which wraps to 4.
			setActiveRec.GetComponent<LightPuzzle>().buttonSelected -=1;
			if(setActiveRec.GetComponent<LightPuzzle>().buttonSelected == 0) setActiveRec.GetComponent<LightPuzzle>().buttonSelected =4;
			setActiveRec.SendMessage("ChangeSelectedCircuit");
		}
		else if(thisGO == "DoorToTreasureRoom"){
			// The door opens only when the three LightPuzzle components on the three slots all
			// report solved == 1; otherwise the refusal conversation plays and the collider stays
			// enabled for another try.
			if(setActiveRec.GetComponent<LightPuzzle>().solved == 1 && setActiveRecToo.GetComponent<LightPuzzle>().solved == 1 && setActiveRecThree.GetComponent<LightPuzzle>().solved == 1)
			{
				GetComponent<Collider>().enabled = false;
				Camera.main.SendMessage ("fadeOut");
				GameObject.Find("LoadLevel").SendMessage ("LoadLevelA", "SurvivalIsland_UndergroundTreasureRoomCalvavex");
			}else
			GameObject.Find("Convo_DoorNotOpen").GetComponent<Conversation>().startConvo = true;
		}
		else if(thisGO == "PaperInstructions")
		{
			GameObject.Find("Convo_PaperInstructions").GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "Rug_Moveable")
		{
			GetComponent<AudioSource>().PlayOneShot(fxSound);
			// The object that setActiveRec points to becomes clickable only 0.5 seconds after the
			// rug starts animating.
			gameObject.GetComponent<Collider>().enabled = false;
			GetComponent<Animation>().Play();
			yield return new WaitForSeconds(0.5f);
			setActiveRec.GetComponent<Collider>().enabled = true;
		}
		
		else if(thisGO == "HatchDiir"){
			Camera.main.SendMessage ("fadeOut");
			GameObject.Find("LoadLevel").SendMessage ("LoadLevelA", "JasonAttackedCutscene");
		}
		
		else if (thisGO == "BucketOnShelf"){
			GetComponent<Animation>().Play();
			GetComponent<Collider>().enabled = false;
		}
		else if(thisGO == "Door_Flood"){
			// Gated on WaterValve's static flag: while false, the door only plays its own
			// conversation and stays clickable.
			if (WaterValve.waterDrained == false)
				gameObject.GetComponent<Conversation>().startConvo = true;
			else {	
				gameObject.GetComponent<Collider>().enabled = false;
				Camera.main.SendMessage ("fadeOut");
				GameObject.Find("LoadLevel").SendMessage ("LoadLevelA", "SurvivalIsland_UndergroundBunkerCalvavex2");
			}
		}
		
		else if(thisGO == "ValveHandle2")
		{
			gameObject.GetComponent<Collider>().enabled = false;
			gameObject.GetComponent<Animation>().Play();
			
			// FloodedWaterfall is found before being deactivated; a second lookup by name would
			// fail once it is inactive.
			GameObject.Find("FloodedWaterfall").SetActive (false);
			GameObject.Find("FloodedWater").GetComponent<Animation>().Play();
			GameObject.Find("GrateWithKeycard").GetComponent<Collider>().enabled =false;
			
			
			// Stops the V_PositionCycler on all three slots, freezing those objects where they
			// are.
			setActiveRec.GetComponent<V_PositionCycler>().enabled =false;
			setActiveRecToo.GetComponent<V_PositionCycler>().enabled =false;
			setActiveRecThree.GetComponent<V_PositionCycler>().enabled =false;
			GameObject.Find("light_ThisSide").GetComponent<Renderer>().material =mat;
		}
		
		else if(thisGO == "MagneticLock")
		{
			gameObject.GetComponent<Collider>().enabled = false;
			setActiveRec.GetComponent<Conversation>().startConvo = true;
			
		}
		
		else if(thisGO == "CameraGeorgeAttack"){
			// Cumulative timeline: focus at 0 s; at 2.1 s camera rotation stops, Turn is set and
			// setActiveRecToo's sound plays; at 3.6 s its animation and Run; at 4.6 s Dive; at 5.6
			// s setActiveRec's sound and the ConvoGeorge conversation.
			gameObject.GetComponent<Collider>().enabled = false;
			setActiveRecThree.GetComponent<CameraMatchData>().focusCamera = true;
			yield return new WaitForSeconds(2.1f);
			setActiveRecThree.GetComponent<CameraMatchData>().doRotation = false;
			setActiveRec.GetComponent<Animator>().SetBool("Turn", true);
			setActiveRecToo.GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(1.5f);
			setActiveRecToo.GetComponent<Animation>().Play();
			setActiveRec.GetComponent<Animator>().SetBool("Run", true);
			yield return new WaitForSeconds(1.0f);
			setActiveRec.GetComponent<Animator>().SetBool("Dive", true);
			yield return new WaitForSeconds(1.0f);
			setActiveRec.GetComponent<AudioSource>().Play();
			GameObject.Find("ConvoGeorge").GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "CameraGeorgeAttack2"){
			gameObject.GetComponent<Collider>().enabled = false;
			setActiveRecThree.GetComponent<CameraMatchData>().focusCamera = true;
			yield return new WaitForSeconds(2.1f);
			setActiveRecThree.GetComponent<CameraMatchData>().doRotation = false;
			gameObject.GetComponent<AudioSource>().Play();
			GameObject.Find("ConvoCornerGeorge").GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "Mushrooms"){
			gameObject.GetComponent<Collider>().enabled = false;
		}
		
		else if (thisGO == "MushroomsWithGasCan"){//aka gas can
			// Swaps setActiveRec in for setActiveRecToo immediately, and this object disappears
			// 2.5 seconds later.
			setActiveRec.SetActive (true);
			setActiveRecToo.SetActive (false);
			yield return new WaitForSeconds(2.5f);
			gameObject.SetActive (false);
		}
		
		else if(thisGO == "MissingWheel"){
			gameObject.GetComponent<Collider>().enabled = false;
			setActiveRec.SetActive (true);
		}
		
		else if(thisGO == "Wheel1"){
			GetComponent<Animation>().Play();
			setActiveRec.SendMessage("RotateKnights");
		}
		
		else if(thisGO == "Wheel2"){
			GetComponent<Animation>().Play();
			setActiveRec.SendMessage("RotateHighlight");
		}
		
		else if(thisGO == "Treasure"){
			setActiveRec.GetComponent<Conversation>().startConvo = true;
		}
		
		else if(thisGO == "CrateChain"){
			gameObject.GetComponent<Collider>().enabled = false;
			yield return new WaitForSeconds(2.0f);
			// After 2 seconds CrateTip is retagged; assigning a tag that is not defined in the
			// project's tag list throws.
			GameObject.Find("CrateTip").tag = "NoMsgDoSomething";
		}
		
		else if(thisGO == "CrateTip"){
			// Without QuickTimeCountDown.inPosition the tip only plays its conversation. Otherwise
			// the timeline runs: crate falls at 0 s, handle sound at 3 s, the view switches to
			// setActiveRecThree's camera at 5.25 s, the conversation starts and the sound stops at
			// 6.75 s, and LarryMover is hidden at 7.25 s.
			if(QuickTimeCountDown.inPosition == false){
				gameObject.GetComponent<Conversation>().startConvo = true;
			}else{
				GetComponent<Collider>().enabled = false;
				setActiveRecToo.SendMessage("WinStop");
				GameObject.Find("Chain1").SetActive (false);
				GameObject.Find("Chain2").SetActive (false);
				setActiveRec.GetComponent<Camera>().enabled = true;
				GetComponent<Animation>().Play("CrateFall");
				yield return new WaitForSeconds(3.0f);
				
				GameObject.Find("Handle").GetComponent<AudioSource>().Play();
				yield return new WaitForSeconds(2.25f);
				// The new camera is enabled before the old one is disabled, so both are never off
				// at once.
				setActiveRecThree.GetComponent<Camera>().enabled = true;
				setActiveRecThree.GetComponent<Animation>().Play();
				setActiveRec.GetComponent<Camera>().enabled = false;
				GameObject.Find("LarryMover").GetComponent<Animation>().Play("LarryMover3");
				GameObject.Find("Larry").GetComponent<Animator>().SetBool ("Fall", true);
				
				yield return new WaitForSeconds(1.5f);
				GameObject.Find("LarryDeath").GetComponent<Conversation>().startConvo = true;
				GameObject.Find("Handle").GetComponent<AudioSource>().Stop();
				yield return new WaitForSeconds(0.5f);
				GameObject.Find("LarryMover").SetActive (false);
			}
		}
		
		else if(thisGO == "Pillow")
		{
			GetComponent<Animation>().Play();
			GetComponent<Collider>().enabled = false;
		}
		
		else if(thisGO == "DoorMat")
		{
			GetComponent<Animation>().Play();
			GetComponent<Collider>().enabled = false;
			
		}
		
		else if(thisGO == "Curtain")
		{
			GetComponent<Animation>().Play();
			
			GetComponent<Collider>().enabled = false;
			GetComponent<AudioSource>().Play();
			setActiveRecToo.SetActive (false);
			
			yield return new WaitForSeconds(1);
			setActiveRec.GetComponent<Conversation>().startConvo = true;
			
			
		}
		
		else if(thisGO == "DoorL")
		{
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
			// num counts correct door presses: DoorL advances from 1, 2, 4 or 5, DoorR from 3 or
			// 6, and any other press resets to 1. From 1, the presses L, L, R, L, L, R reach 7;
			// pressing L at 3 drops back to 1.
			if(setActiveRec.GetComponent<DoorPuzzle>().num == 1 ||setActiveRec.GetComponent<DoorPuzzle>().num == 2 ||setActiveRec.GetComponent<DoorPuzzle>().num == 4 ||setActiveRec.GetComponent<DoorPuzzle>().num ==5)
				setActiveRec.GetComponent<DoorPuzzle>().num = setActiveRec.GetComponent<DoorPuzzle>().num + 1;
			else setActiveRec.GetComponent<DoorPuzzle>().num = 1;
		}
		
		else if(thisGO == "DoorR")
		{
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
			if(setActiveRec.GetComponent<DoorPuzzle>().num == 3 ||setActiveRec.GetComponent<DoorPuzzle>().num == 6)
			{
				setActiveRec.GetComponent<DoorPuzzle>().num = setActiveRec.GetComponent<DoorPuzzle>().num + 1;
				// Reaching 7 disables the two door colliders and plays the Open animation, so no
				// further presses change num.
				if(setActiveRec.GetComponent<DoorPuzzle>().num == 7){
					setActiveRecToo.GetComponent<Collider>().enabled =false;
					setActiveRecThree.GetComponent<Collider>().enabled =false;
					setActiveRec.GetComponent<AudioSource>().PlayOneShot(fxSound);
					setActiveRecThree.GetComponent<Animation>().Play("Open");}
			}
			else setActiveRec.GetComponent<DoorPuzzle>().num = 1;
		}
		
		
		else if(thisGO == "ButtonToUnlockBathroom")
		{
			// setActiveRec is moved far off to (-300, -300, -300) rather than deactivated, while
			// setActiveRecToo is placed at a fixed local position.
			setActiveRec.transform.position = new Vector3(-300, -300, -300);
			setActiveRecToo.transform.localPosition = new Vector3(-1.75f, 3.953917f, 0.18f);
			GetComponent<Conversation>().startConvo = true;
			GetComponent<Collider>().enabled = false;
			GetComponent<Animation>().Play();
			GetComponent<AudioSource>().Play();
		}
		
		else if (thisGO == "FireBlock"){
			setActiveRec.SetActive (true);
			setActiveRecToo.SetActive (false);
			yield return new WaitForSeconds(0.5f);
			setActiveRecThree.GetComponent<Animation>().Play("LeaveBoat");
			yield return new WaitForSeconds(1.5f);
			// The fade message goes to setActiveRecThree here, not to Camera.main as in the other
			// level-loading cases.
			setActiveRecThree.SendMessage("fadeOut");
			GameObject.Find("LoadLevel").SendMessage ("LoadLevelA", "SurvivalIsland_IslandMorningFinal2");
		}
		
		else if (thisGO == "CollectableCoin"){
			GetComponent<Conversation>().startConvo = true;
			gameObject.GetComponent<AudioSource>().PlayOneShot(fxSound);
			// Increments the shared coin total before asking the icon to refresh, so the update
			// reads the new count; the coin is then moved to (-300, -300, -300) instead of being
			// deactivated.
			CollectableCoins.coinTotal ++;
			GameObject.Find("CollectableCoinIcon").SendMessage ("UpdateCoinCount");
			gameObject.transform.position  = new Vector3(-300, -300, -300);
		}
	}
}
