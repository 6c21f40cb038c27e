using System;
using UnityEngine;


// ===============================================
// ECharacterState.cs
// Represents the collection of states a character can be in.  
// ===============================================



[Flags]
public enum ECharacterState : uint
{
	/// <summary>
	/// Flags, so states combine, e.g. Moving | Jumping is 10, and Default, like None, means no state.
	/// Default and Moving name the same bits as None and Walking.
	/// </summary>
	Default = 0,
	None      = 0,
	Idle      = 1 << 0,
	Walking   = 1 << 1,
    Moving = 1 << 1,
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

public static class ECharacterStateHelpers 
{
	public static void AddState(ref this ECharacterState StatesBase, ECharacterState StateToAdd) 
	{
		StatesBase |= StateToAdd;
	}
	public static void RemoveState(ref this ECharacterState StatesBase, ECharacterState StateToRemove)
	{
		StatesBase &= ~StateToRemove;
	}
}
