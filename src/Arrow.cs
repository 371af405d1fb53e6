/*
 * Plain holder pairing a sprite object with its target object.
 */
using UnityEngine;

public class Arrow{
	public GameObject sprite;
	public GameObject tar;

	public Arrow(GameObject sprite, GameObject tar){
		this.sprite = sprite;
		this.tar = tar;
	}

}
