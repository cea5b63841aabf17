/*
 * Serializable enum of fourteen tutorial topics, with none as the zero default.
 */
using System;
using UnityEngine;

[Serializable]
public enum tutorial
{
    none,
    weed,
    bioclaw,
    lantern,
    red,
    green,
    bomb,
    blue,
    orange,
    pink,
    fury,
    injection,
    biotics,
    inverto,
    repair
}
