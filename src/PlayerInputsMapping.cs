using UnityEngine.InputSystem;

// ===============================================
// PlayerInputsMapping.cs
// The player's input actions. Unity generates this class from the project's input-actions asset;
// here it is written by hand.
// ===============================================
public class PlayerInputsMapping
{
    public InputActionAsset asset { get; } = new InputActionAsset();
    public PlayerActions Player { get; }

    public PlayerInputsMapping()
    {
        Player = new PlayerActions(asset.AddActionMap("Player"));
    }

    public void Enable() { asset.Enable(); }
    public void Disable() { asset.Disable(); }

    public class PlayerActions
    {
        // Move and Look carry Vector2 values; the others are buttons.
        public readonly InputAction Move, Look, Jump, Sprint, Attack, ChangeFilter;

        public PlayerActions(InputActionMap Map)
        {
            Move = Map.AddAction("Move");
            Look = Map.AddAction("Look");
            Jump = Map.AddAction("Jump");
            Sprint = Map.AddAction("Sprint");
            Attack = Map.AddAction("Attack");
            ChangeFilter = Map.AddAction("ChangeFilter");
        }
    }
}
