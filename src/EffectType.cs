// Prefab name under Effect/ (EffectManager.CreateEffect).
public enum EffectType
{
    Revive
}
