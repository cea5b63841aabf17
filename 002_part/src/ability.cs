/*
 * Serializable enum of six ability options; none is the zero default.
 */
using System;
using UnityEngine;

[Serializable]
public enum ability
{
    none,
    biolaser,
    bio_and_inject,
    all3,
    inject,
    biotics
}
