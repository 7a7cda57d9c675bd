/*
 * Hides or relabels a game object according to the alive flags on Profile. Each thisIs flag picks
 * which character's flag matters. SetDeathStatus runs both on Start and after a saved level is
 * deserialized, so restored objects match the saved state.
 */
using UnityEngine;

[System.Serializable]
public class CheckForDeath : MonoBehaviour {

	public bool thisIsK; //kayleigh icon in inventory
	public bool thisIsJ; //jason icon in jason search scene
	public bool thisIsJCorpse; //jason icon in cliffWreckage scene
	public bool thisIsR; //rebecca icon in inventory
	public bool thisIsM; //melody icon in inventory
	public bool thisIsL; //lion icon in inventory
	public bool thisIsCreditsK;
	public bool thisIsCreditsJ;
	public bool thisIsCreditsR;
	
	public void Start(){
		SetDeathStatus();
	}
	
	public void OnDeserialized(){
		SetDeathStatus();
	}
	
	public void SetDeathStatus(){

		if(thisIsK && !Profile.kAlive){
			gameObject.SetActive(false);
		}
		
		if(thisIsJ && !Profile.jAlive){
			gameObject.SetActive(false);
		}
		
		// This is the inverse of the Jason check above: the corpse icon stays only while Jason is
		// dead.
		if(thisIsJCorpse && Profile.jAlive){
			gameObject.SetActive(false);
		}
		
		if(thisIsR && !Profile.rAlive){
			gameObject.SetActive(false);
		}
		
		if(thisIsM && !Profile.mAlive){
			gameObject.SetActive(false);
		}
		
		if(thisIsL && !Profile.lAlive){
			gameObject.SetActive(false);
		}
		
		// Credits lines keep the object active and instead pick one of two fixed texts from the
		// alive flag. This needs a GUIText on the same object.
		if(thisIsCreditsK){
			if(!Profile.kAlive){
				gameObject.GetComponent<GUIText>().text = "You and 63% of others let Kayleigh die.";
			} else {
				gameObject.GetComponent<GUIText>().text = "You and 37% of others saved Kayleigh's life.";
			}
		}
		
		if(thisIsCreditsR){
			if(!Profile.rAlive){
				gameObject.GetComponent<GUIText>().text = "You and 42% of others let Rebecca die.";
			} else {
				gameObject.GetComponent<GUIText>().text = "You and 58% of others saved Rebecca's life.";
			}
		}

		if(thisIsCreditsJ){
			if(!Profile.jAlive){
				gameObject.GetComponent<GUIText>().text = "You and 70% of others let Jason die.";
			} else {
				gameObject.GetComponent<GUIText>().text = "You and 30% of others saved Jason's life.";
			}
		}
		
	}
	
}
