/*
 * Rotates this object about its x and z axes by the horizontal input axis, in degrees per frame.
 */
using System;
using UnityEngine;
[Serializable]
public class KeyboardNucleus : MonoBehaviour {
	public KeyboardNucleus() {
	}
	public virtual void Start() {
	}
	public virtual void Update() {
		this.transform.Rotate(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Horizontal"));
	}
	public virtual void Main() {
	}
		
}
