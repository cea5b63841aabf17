/*
 * Serializable enum of eight numbered cutscenes, followed by a credits entry.
 */
using System;
using UnityEngine;

[Serializable]
public enum cutscene
{
    cutscene1,
    cutscene2,
    cutscene3,
    cutscene4,
    cutscene5,
    cutscene6,
    cutscene7,
    cutscene8,
    credits
}
