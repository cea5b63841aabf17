/*
 * Serializable enum of menu, campaign, arcade and settings; menu is the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum cam
{
    menu,
    campaign,
    arcade,
    settings
}
