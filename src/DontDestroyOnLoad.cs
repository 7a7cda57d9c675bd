/*
 * Keeps the inventory alive across scene loads as comma-separated strings, one slot per profile
 * ("r" and "m"). GetItem calls InvUpdated after each change, which flattens its live list into
 * stringInv and copies that into the current profile's slot. LoadInventory does the reverse: it
 * copies a slot into stringInv, then ParseInventory rebuilds GetItem's list from it. stringInv is
 * the shared working copy, so it must be set before any save or parse.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DontDestroyOnLoad : MonoBehaviour
{
	ArrayList myBackupInventory = new ArrayList();
	GameObject inventoryScript;	
	public string stringInv;
	public string invRebecca;
	public string invMyles;
	private string currentLine;
	private string[] partsArray;
	private int stringLength;
	private int i;
	private string newAdd;
	private string[] savedItems;
	
	public virtual void Start () {    
    	
    	DontDestroyOnLoad(gameObject);
    	// -1 is Unity's never-sleep value, so the screen does not dim during play.
    	Screen.sleepTimeout = -1;
    }
    
    
    
    public virtual void InvUpdated() {
    	
    	inventoryScript = GameObject.Find("InventoryCamera");
    	myBackupInventory = ((GetItem)inventoryScript.GetComponent(typeof(GetItem))).myInventory;
    	
    	SaveInv(myBackupInventory);

		SaveInventory(((Profile)GameObject.Find("iProfile").GetComponent(typeof(Profile))).currentProfile);
	    	
    }
    
    public virtual void SaveInv(ArrayList items) {
    	
    	stringInv = string.Empty;
    	
    	// Each entry ends with a comma, so ["Key","Map"] becomes "Key,Map," and an empty list
    	// gives an empty string.
    	for (i = 0; i < items.Count; i ++) {
    		stringInv += items[i] + ",";
    	}
    }
    
    public virtual IEnumerator ParseInventory() {
    
    	yield return new WaitForSeconds(1);
    
    	inventoryScript = GameObject.Find("InventoryCamera");
    	
    	myBackupInventory.Clear();
    	((GetItem)inventoryScript.GetComponent(typeof(GetItem))).myInventory.Clear();
    	
    	savedItems = stringInv.Split(',');
    	
    	// The trailing comma leaves an empty last piece: "Key,Map," splits into three parts and
    	// only Key and Map are added, while an empty string splits into one empty part and adds
    	// nothing.
    	for (i = 0; i < savedItems.Length - 1; i ++) {
    		
    		((GetItem)inventoryScript.GetComponent(typeof(GetItem))).myInventory.Add(savedItems[i]);
    		
    	}
    }
    
    public virtual void NewGame() {
    	stringInv = string.Empty;
    	invRebecca = "MakeUpKit,";
    	invMyles = string.Empty;
    }
    
    public virtual void LoadInventory(string whosInventoryToLoad) {
	
		if (whosInventoryToLoad == "r") {
    		stringInv = invRebecca;
    	}
    	else if (whosInventoryToLoad == "m") {
    		stringInv = invMyles;
    	}
    	else {
			Debug.Log("ON NO! NO INVENTORY WAS LOADED!");
    	}
    	
    	StartCoroutine(ParseInventory());
    }
    
    public virtual void SaveInventory(string whosInventoryToSave) {
    
    	if (whosInventoryToSave == "r") {
    		invRebecca = stringInv;
    	}
    	else if (whosInventoryToSave == "m") {
    		invMyles = stringInv;
    	}
    	else {
    		Debug.Log("OH NO! NO INVENTORY WAS SAVED!");
    	}
    }
}
