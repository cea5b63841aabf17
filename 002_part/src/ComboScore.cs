/*
 * Empty component that adds no fields or behaviour beyond MonoBehaviour.
 */
using UnityEngine;

[System.Serializable]
public class ComboScore : MonoBehaviour {

}
