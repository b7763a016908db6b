using UnityEngine;

/// <summary>
/// The pop-up and explosion prefabs and the sprites of the eight shop themes.
/// </summary>
public class SpriteAsset : ScriptableObject
{
    #region Variables

    public GameObject ExplosionPrefab;
    public GameObject PlusOneSprite;

    public Sprite NeonBorderGreen, NeonBorderYellow, NeonBorderOrange, NeonBorderRed, NeonBorderBlue, NeonBorderCyan, NeonBorderPink, NeonBorderPurple;
    public Sprite PlatformGreen, PlatformYellow, PlatformOrange, PlatformRed, PlatformBlue, PlatformCyan, PlatformPink, PlatformPurple;
    public Sprite TrianglePaddleGreen, TrianglePaddleYellow, TrianglePaddleOrange, TrianglePaddleRed, TrianglePaddleBlue, TrianglePaddleCyan, TrianglePaddlePink, TrianglePaddlePurple;
    public Sprite RingGreen, RingYellow, RingOrange, RingRed, RingBlue, RingCyan, RingPink, RingPurple;

    #endregion Variables
}
