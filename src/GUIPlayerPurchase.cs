using System;

/// <summary>
/// Buys something with the default player's in-game currency: supplies and gold (premium). When
/// the player has enough of both, they are spent, the player is saved and onPurchased runs;
/// otherwise nothing is spent, onPurchased does not run and onCancelled (when given) runs instead.
/// </summary>
public static class GUIPlayerPurchase
{
    public static void Purchase(int supplies, int gold, Action onPurchased, Action onCancelled)
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        supplies = Math.Max(0, supplies);
        gold = Math.Max(0, gold);

        if (null == player || player.Currency.Supplies < supplies || player.Currency.Premium < gold)
        {
            if (null != onCancelled)
            {
                onCancelled();
            }
            return;
        }

        player.Currency.Supplies -= supplies;
        player.Currency.Premium -= gold;
        player.RequestSave();

        if (null != onPurchased)
        {
            onPurchased();
        }
    }
}
