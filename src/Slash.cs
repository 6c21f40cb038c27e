using UnityEngine;
using UnityEngine.InputSystem;


// ===============================================
// Slash.cs
// Holds the data of a slash attack: its object and delay.  
// ===============================================
public class Slash
{
    /// <summary>
    /// A plain data class, not a component, so it cannot be added to a GameObject.
    /// </summary>
    public GameObject slashObj;
    public float delay;
}
