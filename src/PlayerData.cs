using PlayerIOClient;

/// <summary>
/// A player's crates, saved with the player: the NumCrates slots (null for an empty slot), the
/// free and promo crates that come back on a timer, the one-off promo crate and the
/// reinforcements crate earned with stars.
/// </summary>
public class PlayerData
{
    public const int NumCrates = 4;

    private PendingCrate[] _crateSlots = new PendingCrate[NumCrates];
    private TimedCrateReward _freeReward = new TimedCrateReward("Free");
    private TimedCrateReward _promoReward = new TimedCrateReward("Promo");
    private PromoCrateReward _promoCrate = new PromoCrateReward("Promo2");
    private ReinforcementsReward _reinforcementsReward = new ReinforcementsReward("Reinforcements");

    public PlayerData()
    {
    }

    public PendingCrate[] CrateSlots
    {
        get { return _crateSlots; }
    }

    public TimedCrateReward FreeReward
    {
        get { return _freeReward; }
    }

    public TimedCrateReward PromoReward
    {
        get { return _promoReward; }
    }

    public PromoCrateReward PromoCrate
    {
        get { return _promoCrate; }
    }

    public ReinforcementsReward ReinforcementsReward
    {
        get { return _reinforcementsReward; }
    }

    /// <summary>
    /// A slot is saved as "Slot0".."Slot3" only when it holds a crate; a saved crate that the
    /// crates table no longer has loads as an empty slot. A missing part loads as new.
    /// </summary>
    public void Load(DatabaseObject data)
    {
        for (int i = 0; i < NumCrates; i++)
        {
            DatabaseObject slot = data.GetObject("Slot" + i);
            PendingCrate crate = (null != slot) ? new PendingCrate(slot) : null;
            _crateSlots[i] = (null != crate && null != crate.CrateType) ? crate : null;
        }

        _freeReward = new TimedCrateReward("Free");
        _promoReward = new TimedCrateReward("Promo");
        _promoCrate = new PromoCrateReward("Promo2");
        _reinforcementsReward = new ReinforcementsReward("Reinforcements");

        DatabaseObject part = data.GetObject("FreeReward");
        if (null != part)
        {
            _freeReward.Load(part);
        }

        part = data.GetObject("PromoReward");
        if (null != part)
        {
            _promoReward.Load(part);
        }

        part = data.GetObject("PromoCrate");
        if (null != part)
        {
            _promoCrate.Load(part);
        }

        part = data.GetObject("ReinforcementsReward");
        if (null != part)
        {
            _reinforcementsReward.Load(part);
        }
    }

    public void Save(DatabaseObject data)
    {
        for (int i = 0; i < NumCrates; i++)
        {
            data.Remove("Slot" + i);
            if (null != _crateSlots[i])
            {
                DatabaseObject slot = new DatabaseObject();
                _crateSlots[i].Save(slot);
                data.Set("Slot" + i, slot);
            }
        }

        DatabaseObject part = new DatabaseObject();
        _freeReward.Save(part);
        data.Set("FreeReward", part);

        part = new DatabaseObject();
        _promoReward.Save(part);
        data.Set("PromoReward", part);

        part = new DatabaseObject();
        _promoCrate.Save(part);
        data.Set("PromoCrate", part);

        part = new DatabaseObject();
        _reinforcementsReward.Save(part);
        data.Set("ReinforcementsReward", part);
    }
}
