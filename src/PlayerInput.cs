using System;
using UnityEngine.InputSystem;

/// <summary>
/// 输入: Player (Move on WASD and the arrows, Run on Shift, Hand on J, Foot on K) and UI (Cancel on
/// Escape).
/// </summary>
public class PlayerInput : IDisposable
{
    public PlayerActions Player = new PlayerActions();
    public UIActions UI = new UIActions();
    public class PlayerActions
    {
        public InputAction Move = new InputAction("Move", InputActionType.Value);
        public InputAction Run = new InputAction("Run", InputActionType.Button, "<Keyboard>/shift");
        public InputAction Hand = new InputAction("Hand", InputActionType.Button, "<Keyboard>/j");
        public InputAction Foot = new InputAction("Foot", InputActionType.Button, "<Keyboard>/k");
        public PlayerActions()
        {
            Move.AddCompositeBinding("2DVector").With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s").With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
            Move.AddCompositeBinding("2DVector").With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow").With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");
        }
    }
    public class UIActions
    {
        public InputAction Cancel = new InputAction("Cancel", InputActionType.Button, "<Keyboard>/escape");
    }
    InputAction[] AllActions => new[] { Player.Move, Player.Run, Player.Hand, Player.Foot, UI.Cancel };
    public void Enable()
    {
        foreach (InputAction action in AllActions) action.Enable();
    }
    public void Dispose()
    {
        foreach (InputAction action in AllActions) action.Dispose();
    }
}
