/// <summary>
/// Describes a one-time special offer that grants premium currency, supplies and a crate to the
/// default player, with a checksum over the reward fields that can be stored and later rechecked.
/// Purchased applies the rewards only if this Id has not been bought before, then saves.
/// InitialiseCRC should run after the reward fields are set, so that ValidateCRC can detect later
/// changes to them.
/// </summary>
public class SpecialOffersIAP
{
    public string Id;

    public int PremiumAmount;
    public int SuppliesAmount;
    public string RewardedCrate;
    public int RewardedCrateArena;

    public string ReportingId;
    public string StoreIdentifier;

    private int _crc;

    public void Purchased()
    {
        // Repeat calls for an Id already recorded grant nothing and skip the save.
        if ( Singleton<PlayerManager>.Instance.DefaultPlayer.Purchases.HasPurchasedIAP( Id ) == false )
        {
            DeltaDNASystem.TransactionEvent.PurchaseIAP( this );

            Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerStats.PremiumPurchased += PremiumAmount;
            Singleton<PlayerManager>.Instance.DefaultPlayer.Currency.Premium += PremiumAmount;
            Singleton<PlayerManager>.Instance.DefaultPlayer.Currency.Supplies += SuppliesAmount;
            Singleton<PlayerManager>.Instance.DefaultPlayer.Purchases.AddIAPPurchase( Id );

            // Generate given crates
            int arena = RewardedCrateArena;
            // -1 means the crate is generated for the player's current arena rather than a fixed
            // one.
            if ( arena == -1 )
            {
                arena = Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.Arena;
            }
            Singleton<CrateManager>.Instance.GenerateReward( GameData<GameData_Crates>.Instance.GetCrate( RewardedCrate ), arena, true );

            // Saving comes last, so the save includes the currency, the purchase record and the
            // crate.
            Singleton<PlayerManager>.Instance.DefaultPlayer.RequestSave();
        }
    }

    public void InitialiseCRC()
    {
        _crc = CalculateCRC();
    }

    private int CalculateCRC()
    {
        uint newCRC = 0;
        StringUID.InitialiseCRCGeneration( ref newCRC );
        // Only the four reward fields are hashed, so changing Id, ReportingId or StoreIdentifier
        // never affects validation.
        StringUID.CRCGenerationAddInt( PremiumAmount, ref newCRC );
        StringUID.CRCGenerationAddInt( SuppliesAmount, ref newCRC );
        StringUID.CRCGenerationAddString( RewardedCrate, ref newCRC );
        StringUID.CRCGenerationAddInt( RewardedCrateArena, ref newCRC );
        StringUID.FinaliseCRCGeneration( ref newCRC );
        return (int)newCRC;
    }

    public bool ValidateCRC()
    {
        // Returns false if any hashed reward field changed after InitialiseCRC stored _crc.
        return _crc == CalculateCRC();
    }
}
