using UnityEngine;

/// <summary>
/// Only the type of NucleusAura's unlock field.
/// </summary>
public class Unlocks : MonoBehaviour
{
}
