// Unity layer numbers (GameObject.layer, 1 << layer masks): UI is Unity's built-in layer 5.
public enum LayerType
{
    UI = 5,
    Popup = 8
}
