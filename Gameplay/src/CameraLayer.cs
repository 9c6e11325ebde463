/// <summary>
/// Layers a camera shot can hide; each value is the layer's index (CameraAnimation clears 1 &lt;&lt; value
/// from the culling mask).
/// </summary>
public enum CameraLayer
{
    Default = 0,
    Ground = 8,
    Player = 9,
    PlayerDodge = 10,
    Enemy = 11,
    Bullet = 12,
    Obstacle = 13,
    Item = 14,
    Build = 15,
}
