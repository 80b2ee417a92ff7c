/*
 * Shared enumerations for action modes, per-action step states, equip slots, animation types,
 * camera modes, talking and emotion states; some carry explicit integer values and a trailing
 * Count.
 */
using UnityEngine;
using System;

public enum TrampolineStep
{
    None,
    Run,
    Release,
}

public enum ActionType
{
	Normal		= 0,
	Carrot		= 1,
	Trampoline	= 2,
	Jumprope	= 3,
	Dance		= 4,
	Random		= 5,
	EarHold		= 6,

	Shop		= 7,
	PaidShop	= 8,
	Moregames	= 9,
	
	Help		= 10,
	
	Hungry		= 11,
	Dance_Game	= 12,
	Dance_Zombie	= 13,
	Skate		= 14,
	
	/// <summary>
	/// Count is 15, one past the highest action value (Skate = 14), so it can bound loops or size
	/// per-action arrays.
	/// </summary>
	Count		= 15,
}

public enum DanceStep
{
	None,
	Dance,
}

public enum JumpropeStep
{
	None,
	Loop,
}

public enum OccupySlotType
{
	Hat,
	Glasses,
	Nose,
	LeftHand,
	RightHand,
    BodySkin,
}

public enum MainAniType
{
	Normal = 0,
	Rub = 1,

	EarHold				= 2,
	EarHoldIdle			= 3,
	EarLiftIdle			= 4,
	EarHoldRelease		= 5,

	EarHear				= 6,

	Trampoline			= 7,
	Jumprope			= 8,
	Dance				= 9,
	
	/// <summary>
	/// Count is 10, one past Dance = 9.
	/// </summary>
	Count				= 10,
}

public enum ThrowDir
{
	Left,
	Right,
}

public enum EarHoldStep
{
	None,
	GrabStart,
	Hold,
	Release,
	
	ReleaseThrow,
	ReleaseCrash,
	ThrowDrop,
	Apear,
}

public enum CameraMode
{
	None,
	ZoomIn,
	ZoomOut,
	ZoomOut2,
}

public enum TalkingAniType
{
	None,
	Small,
	Big,
}

public enum EmotionType
{
	Normal,
	Happy,
	Angry,
}
