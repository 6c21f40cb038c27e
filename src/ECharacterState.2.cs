using UnityEngine;
using System;

[Flags]
public enum ECharacterState : uint
{
	None      = 0,
	Idle      = 1 << 0,
	Walking   = 1 << 1,
	Running   = 1 << 2,
	Flying    = 1 << 3,
	/// <summary>
	/// Jumping has the same value as Flying, so the two flags cannot be told apart and ToString may
	/// show either name.
	/// </summary>
	Jumping   = 1 << 3,
	Crouching = 1 << 5,
	Climbing  = 1 << 6,
	Falling   = 1 << 7,
	/// <summary>
	/// Bits 4, 8 and 9 are unused.
	/// </summary>
	OnGround  = 1 << 10
}
