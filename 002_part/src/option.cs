/*
 * Serializable enum for starting a new game or continuing one.
 */
using System;
using UnityEngine;

[Serializable]
public enum option
{
    newGame,
    continueGame
}
