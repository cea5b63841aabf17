/*
 * Serializable enum with two shape choices, Cube and Sphere; Cube is the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum Shape
{
    Cube,
    Sphere
}
