using System;
using System.Collections.Generic;

/// <summary>
/// Opens crates. A reward is drawn from the crate's data for the arena: supplies between the
/// arena's minimum and maximum, and a number of cards between its minimum and maximum, of which
/// the rare, epic and legendary minimums are cards of that rarity and the rest common cards. The
/// cards come from those that unlock in that arena or below; a rarity with no such card gives
/// cards of the next more common rarity instead. The reward goes to the default player's cards
/// and supplies, the OpenCrate event is recorded, and the reward (CurrentReward) and the crate it
/// came from (RewardedCrate) are kept for the reveal until the next crate opens.
/// </summary>
public class CrateManager : Singleton<CrateManager>
{
    private static readonly Random _sRandom = new Random();

    private PlayerData _playerData = null;
    private List<CrateReward> _currentReward = null;
    private PendingCrate _rewardedCrate = null;

    /// <summary>
    /// Raised whenever what the crate screens show changes: a crate opened, or other crate data
    /// set. The crate screens sync on it.
    /// </summary>
    public event Action CrateDataChanged;

    /// <summary>
    /// The crates shown and opened: the default player's unless other crate data was set (the
    /// tools set a viewed player's).
    /// </summary>
    public PlayerData PlayerData
    {
        get
        {
            if (null == _playerData)
            {
                Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
                if (null != player)
                {
                    return player.CrateData;
                }
            }
            return _playerData;
        }

        set
        {
            _playerData = value;
            RaiseCrateDataChanged();
        }
    }

    public List<CrateReward> CurrentReward
    {
        get { return _currentReward; }
    }

    public PendingCrate RewardedCrate
    {
        get { return _rewardedCrate; }
    }

    /// <summary>
    /// Takes the crate out of its slot and opens it at the arena it was earned in. A crate that is
    /// in none of the slots (already collected) is not opened again.
    /// </summary>
    public void CollectCrate(PendingCrate crate)
    {
        PlayerData playerData = PlayerData;
        if (null == crate || null == playerData)
        {
            return;
        }

        int slot = Array.IndexOf(playerData.CrateSlots, crate);
        if (slot < 0)
        {
            return;
        }

        playerData.CrateSlots[slot] = null;
        Reward(crate, false);
    }

    /// <summary>
    /// Opens a crate that is not in a slot (bought, or from a timed reward). The player is saved
    /// here unless fromPurchase: a store purchase saves once itself after granting everything.
    /// </summary>
    public void GenerateReward(CrateDefinition crate, int arena, bool fromPurchase)
    {
        if (null == crate)
        {
            return;
        }

        Reward(new PendingCrate(crate, arena), fromPurchase);
    }

    private void Reward(PendingCrate crate, bool fromPurchase)
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        CrateArenaData arenaData = crate.CrateType.GetCrateArenaData(crate.Arena - 1);
        if (null == player || null == arenaData)
        {
            return;
        }

        List<CrateReward> rewards = new List<CrateReward>();

        int supplies = RandomRange(arenaData.SuppliesMin, arenaData.SuppliesMax);
        if (supplies > 0)
        {
            player.Currency.Supplies += supplies;
            rewards.Add(new CrateReward(supplies));
        }

        foreach (Card card in DrawCards(arenaData, crate.Arena))
        {
            player.AddCards(card.Id, card.NumberOfCards);
            rewards.Add(new CrateReward(card));
        }

        _currentReward = rewards;
        _rewardedCrate = crate;

        DeltaDNASystem.OpenCrateEvent.Send(crate.CrateType.Id, rewards);

        if (!fromPurchase)
        {
            player.RequestSave();
        }

        RaiseCrateDataChanged();
    }

    /// <summary>
    /// The cards of a reward, one Card per card drawn with its number of copies, from the most
    /// common rarity to the rarest.
    /// </summary>
    private static List<Card> DrawCards(CrateArenaData arenaData, int arena)
    {
        // The collectable cards of this arena and below, by rarity.
        Array rarities = Enum.GetValues(typeof(RarityDefinition.RarityType));
        List<EntityDefinition>[] pools = new List<EntityDefinition>[rarities.Length];
        for (int i = 0; i < pools.Length; i++)
        {
            pools[i] = new List<EntityDefinition>();
        }

        GameData_Cards cards = GameData<GameData_Cards>.Instance;
        for (int i = 0; i < cards.NumCards; i++)
        {
            EntityDefinition card = cards.GetCard(i);
            if (null != card.RarityDefinition &&
                null != card.ArenaUnlockDefinition &&
                card.ArenaUnlockDefinition.Arena != ArenaType.Undefined &&
                card.ArenaUnlockDefinition.Arena <= arena)
            {
                pools[(int)card.RarityDefinition.Rarity].Add(card);
            }
        }

        int total = RandomRange(arenaData.TotalMinCards, arenaData.TotalMaxCards);
        int legendary = Math.Max(0, arenaData.DisplayLegendaryMin);
        int epic = Math.Max(0, arenaData.DisplayEpicMin);
        int rare = Math.Max(0, arenaData.DisplayRareMin);
        int common = Math.Max(0, total - legendary - epic - rare);

        List<string> order = new List<string>();
        Dictionary<string, int> copies = new Dictionary<string, int>();
        Draw(pools, (int)RarityDefinition.RarityType.Common, common, order, copies);
        Draw(pools, (int)RarityDefinition.RarityType.Rare, rare, order, copies);
        Draw(pools, (int)RarityDefinition.RarityType.Epic, epic, order, copies);
        Draw(pools, (int)RarityDefinition.RarityType.Legendary, legendary, order, copies);

        List<Card> drawn = new List<Card>();
        foreach (string id in order)
        {
            drawn.Add(new Card(id, copies[id]));
        }
        return drawn;
    }

    /// <summary>
    /// Draws count copies, each a random card of the rarity (or of the next more common rarity
    /// that has cards); nothing when no rarity at or below it has cards.
    /// </summary>
    private static void Draw(List<EntityDefinition>[] pools, int rarity, int count, List<string> order, Dictionary<string, int> copies)
    {
        while (rarity > 0 && pools[rarity].Count == 0)
        {
            rarity--;
        }

        List<EntityDefinition> pool = pools[rarity];
        if (pool.Count == 0)
        {
            return;
        }

        for (int i = 0; i < count; i++)
        {
            string id = pool[_sRandom.Next(pool.Count)].Id;
            int held;
            if (copies.TryGetValue(id, out held))
            {
                copies[id] = held + 1;
            }
            else
            {
                copies[id] = 1;
                order.Add(id);
            }
        }
    }

    /// <summary>
    /// A random whole number from min to max, both included; min when max is not above it.
    /// </summary>
    private static int RandomRange(int min, int max)
    {
        return (max > min) ? _sRandom.Next(min, max + 1) : min;
    }

    private void RaiseCrateDataChanged()
    {
        Action handler = CrateDataChanged;
        if (null != handler)
        {
            handler();
        }
    }
}
