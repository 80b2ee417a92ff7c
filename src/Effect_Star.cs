using System;
using UnityEngine;

/// <summary>
/// The stars over the knocked-down pet's head: shown and hidden the same way as Effect_Crash.
/// </summary>
[Serializable]
public class Effect_Star : Effect_Crash
{
}
