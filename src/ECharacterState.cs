using System;
using UnityEngine;


// ===============================================
// ECharacterState.cs
// Represents the collection of states a character can be in.  
// ===============================================



[Flags]
public enum ECharacterState 
{
	/// <summary>
	/// Single bits, so states combine, e.g. Moving | Jumping is 6, and Default means no state.
	/// </summary>
	Default = 0,
	Idle = 1 << 0,
    Moving = 1 << 1,
	Jumping = 1 << 2,
	Falling = 1 << 3
}

public static class ECharacterStateHelpers 
{
	public static void AddState(this ECharacterState StatesBase, ECharacterState StateToAdd) 
	{
		StatesBase |= StateToAdd;
	}
	public static void RemoveState(this ECharacterState StatesBase, ECharacterState StateToRemove)
	{
		StatesBase &= ~StateToRemove;
	}
}
