// Stands in for the Unity engine's input system: the keyboard's Escape key, read from the same key presses.
namespace UnityEngine.InputSystem;

public class Keyboard
{
    public static Keyboard current = new Keyboard();
    public KeyControl escapeKey = new KeyControl { key = KeyCode.Escape };
}

public class KeyControl
{
    internal KeyCode key;
    public bool wasPressedThisFrame => Input.GetKeyDown(key);
}
