using UnityEngine;

public class CharacterStateWrapper
{
	//Resources
	private ECharacterState MyCharacterStates;

	/* ----- Check ----- */
	/// <summary>
	/// Check if the current flag has anything (any) in common with given FlagsMask.
	/// </summary>
	/// <param name="FlagsMask"></param>
	/// <returns>true if anything match</returns>
	public bool HasAnyState(ECharacterState FlagsMask) { return (MyCharacterStates & FlagsMask) != 0; }

	/// <summary>
	/// Return if current flag has nothing in common with given FlagsMask.
	/// </summary>
	/// <param name="FlagsMask"></param>
	/// <returns>true if nothing match</returns>
	public bool NotHasAnyState(ECharacterState FlagsMask) { return !HasAnyState(FlagsMask); }

	/// <summary>
	/// Check if the current flag has everything (all) in common with the given FlagsMask.
	/// </summary>
	/// <param name="FlagsMask"></param>
	/// <returns>true if everything match</returns>
	public bool HasAllState(ECharacterState FlagsMask) { return (MyCharacterStates & FlagsMask) == FlagsMask; }


	/* ----- Manipulate ----- */
	/// <summary>
	/// Add character state.
	/// </summary>
	/// <param name="FlagsMask"></param>
	public void AddState(ECharacterState FlagsMask) { MyCharacterStates |= FlagsMask; }

	/// <summary>
	/// Remove character state.
	/// </summary>
	/// <param name="FlagsMask"></param>
	public void RemoveState(ECharacterState FlagsMask) { MyCharacterStates &= ~FlagsMask; }

	/// <summary>
	/// Directly set character state.
	/// </summary>
	/// <param name="State"></param>
	public void SetState(ECharacterState State) { MyCharacterStates = State; }

	/// <summary>
	/// Reverse all states based on the specified flags.
	/// </summary>
	/// <param name="FlagsMask"></param>
	public void ReverseState(ECharacterState FlagsMask) { MyCharacterStates ^= FlagsMask; }

	/* ----- Useful and Logger ----- */
	public ECharacterState GetAllStates() { return MyCharacterStates; }

	public void ShowStates()
	{
		Debug.Log("<color=#604ea2>Current Character state:</color> <color=#6859a1>" + MyCharacterStates.ToString() + "</color>");
	}
}
