// Resources folder of a prefab (Util.CreateGameObject).
public enum GamePrefabType
{
    UI,
    Unit,
    Bullet,
    Effect,
    FireballFlash,
    GreenfireFlash,
    RainbowBall,
    ArcaneFlash2,
    CFX3_IceBall_A,
    CFX3_LightBall_A,
    Trail1
}
