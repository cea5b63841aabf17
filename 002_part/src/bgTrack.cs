/*
 * Serializable enum of thirteen tracks: six numbered, three boss and four overture.
 */
using System;
using UnityEngine;

[Serializable]
public enum bgTrack
{
    track1,
    track2,
    track3,
    track4,
    track5,
    track6,
    boss1,
    boss2,
    boss3,
    overture1,
    overture2,
    overture3,
    overture4
}
