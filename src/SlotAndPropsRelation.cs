/*
 * Serializable record pairing a slot name with a props name, both set by the constructor.
 */
using System;
using UnityEngine;

[System.Serializable]
public class SlotAndPropsRelation  {
	public string slotName;
	public string propsName;
	public SlotAndPropsRelation(string slotName, string propsName){
		this.slotName=slotName;
		this.propsName=propsName;
	}

}
