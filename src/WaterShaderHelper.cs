/*
 * Each frame passes lightDir's forward vector to the material's _WorldLightDir, or a fixed
 * direction when none is assigned.
 */
using System;
using UnityEngine;

[Serializable]
public class WaterShaderHelper : MonoBehaviour
{
	public Transform lightDir;
	
	public virtual void  Update (){
		Material material = this.GetComponent<Renderer>().material;
		if(lightDir)
			material.SetVector("_WorldLightDir", lightDir.forward);
		else
			material.SetVector("_WorldLightDir", new Vector3(0.7f, 0.7f, 0.0f) );
	}
}
