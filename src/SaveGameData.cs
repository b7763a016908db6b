using System;

/// <summary>
/// Serializable so it can be saved as JSON. Coins, shop and fairness carry over from game to game.
/// </summary>
[Serializable]
public class SaveGameData
{
    #region Variables

    public int Score;
    public int Coin;
    public float AlphaModifier;
    public bool VibrateEnabled = true;
    public bool UIRateGameEnabled = true;
    public long UIRateGameNextShowTime;
    public string Version;
    // One entry per shop theme; theme 0 is owned and equipped at first.
    public bool[] OwnShopItemArray = { true, false, false, false, false, false, false, false };
    public int CurrentEquippedShopItem;
    public string werejustgonnashoveeverythinginhere = string.Empty;

    #endregion Variables

    public void NewGameReset ()
    {
        Score = 0;
    }
}
