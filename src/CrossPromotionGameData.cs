/*
 * Serializable record pairing one sprite with separate Android and iOS link strings.
 */
using System;
using UnityEngine;

[Serializable]
public class CrossPromotionGameData
{
    #region Variables

    public Sprite Sprite;
    public string AndroidURL;
    public string IOSURL;

    #endregion Variables
}
