// Écrit à la main dans la forme de la classe que l'Input System génère depuis l'asset d'actions PlayerControls.
using UnityEngine.InputSystem;

public class PlayerControls
{
    // Action map "Player"
    private readonly InputAction m_Player_Fire = new InputAction("Fire", binding: "<Keyboard>/space");

    public struct PlayerActions
    {
        private PlayerControls m_Wrapper;
        public PlayerActions(PlayerControls wrapper) { m_Wrapper = wrapper; }
        public InputAction Fire => m_Wrapper.m_Player_Fire;
        public void Enable() { Fire.Enable(); }
        public void Disable() { Fire.Disable(); }
    }

    /// <summary>
    /// Each access wraps the same Fire action.
    /// </summary>
    public PlayerActions Player => new PlayerActions(this);
}
