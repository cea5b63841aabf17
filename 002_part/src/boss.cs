/*
 * Serializable enum of four boss identifiers; boss1 is the zero default.
 */
using System;
using UnityEngine;

[Serializable]
public enum boss
{
    boss1,
    boss2,
    boss3,
    boss4
}
