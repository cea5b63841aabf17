/*
 * Serializable enum of nine virus kinds; yellow is the zero default.
 */
using System;
using UnityEngine;

[Serializable]
public enum virus
{
    yellow,
    red,
    green,
    orange,
    blue,
    pink,
    bomb,
    fury,
    bot
}
