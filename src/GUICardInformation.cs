/*
 * Builds a tree of display data for one card and answers the UI mapping system's requests for
 * labels, list counts, list entries, a state and a function. BuildCardInformation creates a
 * top-level node, and BuildStatList fills its stat rows. When the card spawns units, BuildStatList
 * also adds child nodes: one for the card itself if it has health, and one for each spawned
 * definition. Children link back through _parent and get no children of their own. The Salient*
 * mappings read from a salient node; it starts as the node itself, moves to the first child once
 * children exist, and is changed by SetInfoAsSalient.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// map part of the current card's info
public class GUICardInformation : UIMappings
{
    #region Private enum definitions
    /// <summary>
    /// Label ids handed to the mapping system; each Salient* entry returns the matching plain label
    /// computed on the salient node instead of on this one.
    /// </summary>
    private enum Labels
    {
        Targets,
        AttackType,
        SalientInfoAttackType,
        Armoured,
        SalientInfoArmoured,
        ArmourPierce,
        SalientInfoArmourPierce,
        Description,
        DisplayLevel,
    }

    /// <summary>
    /// The single state, reported as enabled while this node has child nodes.
    /// </summary>
    private enum States {
        HasChildCardInformation,
    }

    /// <summary>
    /// Used for both the value and the object mappings, so each entry has a count and an entry
    /// callback; Card, SalientCardInfo and SalientCard have no count case and report zero, and
    /// their entry callback ignores the index.
    /// </summary>
    private enum Lists
    {
        Card,
        UnitStat,
        PromoteStat,
        ChildCardInfo,
        ChildCard,
        SalientUnitStats,
        SalientPromoteStats,
        SalientCardInfo,
        SalientCard,
    }

    private enum Function
    {
        /// <summary>
        /// Called on the node that should fill its top-level node's salient slots.
        /// </summary>
        SetInfoAsSalient,
    }
    #endregion

    public const string MappingCategory = "CardInformation";

    /// <summary>
    /// The card this node describes; null until BuildCardInformation sets it.
    /// </summary>
    public GUICard GUICard {
        get { return _card; }
    }


    #region private variables
    private GUICard _card;
    /// <summary>
    /// Rank shown by the DisplayLevel label and the level at which every stat row of this node is
    /// evaluated.
    /// </summary>
    private int _displayLevel;

    /// <summary>
    /// Null for a top-level node; for a child node, the node that built it.
    /// </summary>
    private GUICardInformation _parent;

    /// <summary>
    /// Node whose data the Salient* labels and lists return; the constructor points it at this
    /// node, so it is set from construction onward.
    /// </summary>
    private GUICardInformation _salientInformation;

    /// <summary>
    /// Stat rows in display order; _promoteStats holds references to the subset of these same
    /// GUICardStat objects whose type can take a stat increase.
    /// </summary>
    private List<GUICardStat> _cardStats = new List<GUICardStat>();
    private List<GUICardStat> _promoteStats = new List<GUICardStat>();
    /// <summary>
    /// Child nodes: the card itself first when it has health, then one per spawn definition in
    /// spawner order.
    /// </summary>
    private List<GUICardInformation> _childCardInformation = new List<GUICardInformation>();

    /// <summary>
    /// Localisation ids derived once from fixed keys when the class is first used; all but the last
    /// are GUIString keys, and the last names the card description table.
    /// </summary>
    private static readonly int _sBuildingsId = StringUID.GenerateUID("TargetType_Buildings");
    private static readonly int _sAllId = StringUID.GenerateUID("TargetType_All");
    private static readonly int _sArmouredYes = StringUID.GenerateUID("Armoured_True");
    private static readonly int _sArmouredNo = StringUID.GenerateUID("Armoured_False");
    private static readonly int _sArmouredWhenShielded = StringUID.GenerateUID("Armoured_WhenShielded");
    private static readonly int _sArmourPierceYes = StringUID.GenerateUID("ArmourPierce_True");
    private static readonly int _sArmourPierceNo = StringUID.GenerateUID("ArmourPierce_False");
    private static readonly int _sDamageTypeMelee = StringUID.GenerateUID("DamageType_Melee");
    private static readonly int _sDamageTypeArea = StringUID.GenerateUID("DamageType_Area");
    private static readonly int _sDamageTypeDirect = StringUID.GenerateUID("DamageType_Direct");
    private static readonly int _sDamageTypeProjectile = StringUID.GenerateUID("DamageType_Projectile");
    private static readonly int _sDamageTypeSupport = StringUID.GenerateUID("DamageType_Support");
    private static readonly int _sDamageTypeNone = StringUID.GenerateUID("DamageType_None");
    private static readonly int _sRankFormat = StringUID.GenerateUID("RankFormat");
    private static readonly int _sCardDescriptionsTableId = StringUID.GenerateUID("CardDescriptions");
    #endregion


    #region public interface
    /// <summary>
    /// Registers a throwaway instance under MappingCategory after its constructor has attached the
    /// label, value, object, function and state callbacks.
    /// </summary>
    public static void RegisterUIMappings()
    {
        GUICardInformation cardinfo = new GUICardInformation();
        cardinfo.RegisterMappings(MappingCategory);
        cardinfo = null;
    }
    #endregion


    #region construction
    /// <summary>
    /// Hooks each enum to its callback, then makes the node its own salient node so Salient*
    /// lookups answer before any children exist.
    /// </summary>
    public GUICardInformation(GUICardInformation parent = null)
    {
        _parent = parent;
        AddLabels(typeof(Labels), GetLabel);
        AddValues(typeof(Lists), GetListCount);
        AddObjects(typeof(Lists), GetListEntry);
        AddFunctions(typeof(Function), CallFunction);
        AddStates(typeof(States),GetBooleanStateTable<States>(), GetState);
        _salientInformation = this;
    }
    #endregion


    #region private mapping callbacks
    // String name callback
    private string GetState(int state)
    {
        // The state id is ignored because States has one member; the result is Enabled exactly
        // when child nodes exist, which never happens on a child node since children are not given
        // children.
        string retStr = string.Empty;
        if (_childCardInformation != null && _childCardInformation.Count > 0) {
            retStr = "Enabled";
        }
        else {
            retStr = "Disabled";
        }
        return retStr;
    }



    private string GetLabel(int label)
    {
        string retStr = string.Empty;
        switch((Labels)label) {
            // Without a targeting definition the card counts as targeting all; a preferred target
            // other than All or Buildings leaves the label empty, as does a node with no card.
            case Labels.Targets:
                if (_card != null && _card.Card != null) {
                    if (_card.Card.CardDefinition.TargetingDefinition != null) {
                        switch (_card.Card.CardDefinition.TargetingDefinition.PreferedTarget) {
                            case TargetingDefinition.TargetType.All:
                                retStr = GUIString.GetString(_sAllId);
                                break;
                            case TargetingDefinition.TargetType.Buildings:
                                retStr = GUIString.GetString(_sBuildingsId);
                                break;
                        }
                    }
                    else {
                        retStr = GUIString.GetString(_sAllId);
                    }
                }
                break;

            case Labels.Armoured:
                if (_card != null && _card.Card != null) {
                    // Promoted unit rule, repeated for ArmourPierce and AttackType: a card that
                    // deploys nothing (DeployCount 0) but has a spawner is described by its first
                    // spawn definition.
                    EntityDefinition definition = _card.Card.CardDefinition;
                    // if this is a promoted unit then grab the display data from one of the spawned definitions instead of itself.
                    if (_card.Card.CardDefinition.DeployDefinition != null &&
                        _card.Card.CardDefinition.DeployDefinition.DeployCount == 0 &&
                        _card.Card.CardDefinition.SpawnerDefinition != null) {
                        definition = _card.Card.CardDefinition.SpawnerDefinition.SpawnDefinitions[0];
                    }

                    // Hellchopper hack
                    ArmourDefinition hTrooperShield = null;
                    if (definition.UnitShieldDefinition != null &&
                        definition.UnitShieldDefinition.ShieldDefinition != null && 
                        definition.UnitShieldDefinition.ShieldDefinition.ArmourDefinition != null) {
                            hTrooperShield = definition.UnitShieldDefinition.ShieldDefinition.ArmourDefinition;
                    }

                    // Own armour takes priority: a unit with armour above zero reads as armoured
                    // even when its shield also has armour, and only shield armour alone gives the
                    // when-shielded text.
                    if (definition.ArmourDefinition != null && definition.ArmourDefinition.Armour > FixedFloat.Zero) {
                        retStr = GUIString.GetString(_sArmouredYes);
                    }
                    else if (hTrooperShield != null && hTrooperShield.Armour > FixedFloat.Zero)
                    {
                        retStr = GUIString.GetString(_sArmouredWhenShielded);
                    }
                    else {
                        retStr = GUIString.GetString(_sArmouredNo);
                    }
                }
                break;

            case Labels.SalientInfoArmoured:
                if (_salientInformation != null) {
                    // Resolves Armoured on the salient node, so while a spawned unit is salient
                    // the text describes that unit rather than the top-level card.
                    retStr = _salientInformation.GetLabel((int)Labels.Armoured);
                }
                break;

            case Labels.ArmourPierce:
                // Same code as above but for ArmourPierce
                if (_card != null && _card.Card != null) {
                    EntityDefinition definition = _card.Card.CardDefinition;
                    // if this is a promoted unit then grab the display data from one of the spawned definitions instead of itself.
                    if (_card.Card.CardDefinition.DeployDefinition != null &&
                        _card.Card.CardDefinition.DeployDefinition.DeployCount == 0 &&
                        _card.Card.CardDefinition.SpawnerDefinition != null) {
                        definition = _card.Card.CardDefinition.SpawnerDefinition.SpawnDefinitions[0];
                    }

                    // Pierce is reported only for a damage definition with armour penetration
                    // above zero; a definition with no damage definition reads as no.
                    if (definition.DamageDefinition != null && definition.DamageDefinition.ArmourPenetration > FixedFloat.Zero) {
                        retStr = GUIString.GetString(_sArmourPierceYes);
                    }
                    else {
                        retStr = GUIString.GetString(_sArmourPierceNo);
                    }
                }
                break;

            case Labels.SalientInfoArmourPierce:
                if (_salientInformation != null) {
                    retStr = _salientInformation.GetLabel((int)Labels.ArmourPierce);
                }
                break;

            case Labels.Description:
                if (_card != null && _card.Card != null) {
                    EntityDefinition definition = _card.Card.CardDefinition;
                    if (definition != null) {
                        // The description comes from the CardDescriptions localisation table
                        // rather than through GUIString, keyed by the definition's DescriptionId.
                        LocalisationTable cardDescTable = Singleton<LocalisationManager>.Instance.GetTable(_sCardDescriptionsTableId);

                        retStr = cardDescTable.GetString(definition.DescriptionId);
                    }
                }
                break;

            case Labels.DisplayLevel:
                if (_card != null && _card.Card != null) {
                    // Passes _displayLevel as text, for example "3" for level 3, into the
                    // RankFormat string.
                    retStr = GUIString.FormatString(_sRankFormat, _displayLevel.ToString());
                }
                break;

            case Labels.AttackType:
                if (_card != null && _card.Card != null) {
                    // as elsewhere, grab the display information from the promoted unit if the unit has spawned it..
                    EntityDefinition definition = _card.Card.CardDefinition;
                    // if this is a promoted unit then grab the display data from one of the spawned definitions instead of itself.
                    if (_card.Card.CardDefinition.DeployDefinition != null &&
                        _card.Card.CardDefinition.DeployDefinition.DeployCount == 0 &&
                        _card.Card.CardDefinition.SpawnerDefinition != null) {
                        definition = _card.Card.CardDefinition.SpawnerDefinition.SpawnDefinitions[0];
                    }

                    // Checks run in order and the first match wins: sea support; then anything
                    // that spawns, cannot shoot or deals zero damage counts as no attack; then
                    // non-direct impacts split into projectile or area by projectile type; then
                    // direct hits with zero projectile speed are melee; the rest are projectile or
                    // direct by projectile type.
                    if (definition.CardType == CardType.SeaSupport) {
                        retStr = GUIString.GetString(_sDamageTypeSupport);
                    }
                    else if (definition.SpawnerDefinition != null || definition.ShooterDefinition == null ||
                        definition.DamageDefinition == null || definition.DamageDefinition.Damage == FixedFloat.Zero) {
                        retStr = GUIString.GetString(_sDamageTypeNone);
                    }
                    else if (definition.DamageDefinition.ImpactType != ImpactType.Direct) {
                        ProjectileManager.ProjectileType projectileType = Singleton<ProjectileManager>.Instance.GetProjectileType(definition.ShooterDefinition.Projectile);

                        if (projectileType == ProjectileManager.ProjectileType.Projectile) {
                            retStr = GUIString.GetString(_sDamageTypeProjectile);
                        }
                        else {
                            retStr = GUIString.GetString(_sDamageTypeArea);
                        }
                    }
                    else if (definition.ShooterDefinition.ProjectileSpeed == FixedFloat.Zero) {
                        retStr = GUIString.GetString(_sDamageTypeMelee);
                    }
                    else {
                        ProjectileManager.ProjectileType projectileType = Singleton<ProjectileManager>.Instance.GetProjectileType(definition.ShooterDefinition.Projectile);

                        if (projectileType == ProjectileManager.ProjectileType.Projectile) {
                            retStr = GUIString.GetString(_sDamageTypeProjectile);
                        }
                        else {
                            retStr = GUIString.GetString(_sDamageTypeDirect);
                        }
                    }
                }
                break;
            case Labels.SalientInfoAttackType:
                if (_salientInformation != null) {
                    retStr = _salientInformation.GetLabel((int)Labels.AttackType);
                }
                break;
        }

        return retStr;
    }


    private UIObjectInterface GetListEntry(int list, int index)
    {
        UIObjectInterface obj = null;

        switch((Lists)list) {
            case Lists.UnitStat:
                // The index check makes negative and out-of-range requests return null rather than
                // throw.
                if (index >= 0 && index < _cardStats.Count) {
                    obj = _cardStats[index];
                }
                break;
            case Lists.SalientUnitStats:
                // Salient lists read the salient node's own rows, which for a top-level spawner
                // start as the first child's rows.
                if (_salientInformation != null && index >= 0 && index < _salientInformation._cardStats.Count) {
                    obj = _salientInformation._cardStats[index];
                }
                break;
            case Lists.PromoteStat:
                if (index >= 0 && index < _promoteStats.Count) {
                    obj = _promoteStats[index];
                }
                break;
            case Lists.SalientPromoteStats:
                if (_salientInformation != null && index >= 0 && index < _salientInformation._promoteStats.Count) {
                    obj = _salientInformation._promoteStats[index];
                }
                break;
            case Lists.ChildCardInfo:
                 if (index >= 0 && index < _childCardInformation.Count) {
                    obj = _childCardInformation[index];
                }
                break;
            case Lists.ChildCard:
                if (index >= 0 && index < _childCardInformation.Count) {
                    // Returns the child's GUICard rather than the child node, so the UI can reach
                    // both views of the same child by one index.
                    obj = _childCardInformation[index]._card;
                }
                break;            
            // These entries ignore the index and return a single object, which may be null.
            case Lists.Card:
                obj = _card;
                break;
            case Lists.SalientCardInfo:
                obj = _salientInformation;
                break;
            case Lists.SalientCard:
                if (_salientInformation != null) {
                    obj = _salientInformation._card;
                }
                break;                            
        }
        
        return obj;
    }

    private float GetListCount(int list)
    {
        // Counts are returned as float because they are served through the value mapping; lists
        // without a case report 0.
        float retVal = 0f;

        switch ((Lists)list) {
            case Lists.UnitStat:
                retVal = _cardStats.Count;
                break;
            case Lists.SalientUnitStats:
                if (_salientInformation != null) {
                    retVal = _salientInformation._cardStats.Count;
                }
                break;
            case Lists.PromoteStat:
                retVal = _promoteStats.Count;
                break;
            case Lists.SalientPromoteStats:
                if (_salientInformation != null) {
                    retVal = _salientInformation._promoteStats.Count;
                }
                break;
            case Lists.ChildCardInfo:
                retVal = _childCardInformation.Count;
                break;
            case Lists.ChildCard:
                retVal = _childCardInformation.Count;
                break;
        }

        return retVal;
    }

    private void CallFunction(int id)
    {
        Function function = (Function)id;

        switch(function) {
            // On a child node this redirects its parent's salient slots to the child; on a
            // top-level node it resets the salient node back to the node itself.
            case Function.SetInfoAsSalient:
                if (_parent != null) {
                    _parent._salientInformation = this;
                }
                else {
                    _salientInformation = this;
                }
                break;
        }
    }
    #endregion


    /// <summary>
    /// Public entry point that builds a top-level node, which in turn may build one level of
    /// children below it.
    /// </summary>
    public static GUICardInformation BuildCardInformation(GUICard card, int level)
    {
        return BuildCardInformation(card, level, null);
    }

    private static GUICardInformation BuildCardInformation(GUICard card, int level, GUICardInformation parent)
    {
        GUICardInformation retObj = new GUICardInformation(parent);

        retObj._card = card;
        retObj._displayLevel = level;
        // Children of an upgradeable card are forced to show increases; parent._card is already
        // set here, because BuildStatList only passes a parent after that parent's own card was
        // assigned.
        retObj.BuildStatList(parent != null && parent._card.Card.CanUpgrade);

        return retObj;
    }

    /// <summary>
    /// Clears all three lists first, so calling it again replaces the rows rather than appending;
    /// requires _card and its Card to be set.
    /// </summary>
    private void BuildStatList(bool forceShowUpgrade = false) {
        _cardStats.Clear();
        _promoteStats.Clear();
        _childCardInformation.Clear();

        if (_card.Card.CardDefinition.StatsDisplayDefinition != null) {
            CardStatDisplay cardstats = _card.Card.CardDefinition.StatsDisplayDefinition.StatsDisplay;
            if (cardstats != null) {
                // Don't show upgrades for a promoted card or one that cannot be upgraded
                bool allowUpgrades = forceShowUpgrade || (_parent == null && _card.Card.CanUpgrade && !_card.HideRankAndCount);

                for (int i = 0; i < cardstats.DisplayedStats.Count; i++) {
                    // stores the overriden CardStat if one is found to overide that stat.
                    CardStat newStat = null;

                    EntityDefinition statHolder = null;
                    CardStat.CardStatType statDisplayType = CardStat.CardStatType.None;

                    // An overriding parent stat is evaluated against the parent's definition but
                    // labelled with this child's stat type; the copy's SpawnedDefinitionIndex
                    // points at this child's position in the parent's spawn list.
                    if (TryGetOverridingStat(cardstats.DisplayedStats[i], out newStat)) {
                        statHolder = _parent._card.Card.CardDefinition;
                        statDisplayType = cardstats.DisplayedStats[i].Type; 
                        // A copy, so the parent's own row keeps its spawn index.
                        CardStat copy = new CardStat();
                        copy.Type = newStat.Type;
                        copy.BarMaxValue = newStat.BarMaxValue;
                        copy.StatsFromSpawned = newStat.StatsFromSpawned;
                        copy.SpawnedDefinitionIndex = GetSpawnDefinitionIndex();
                        newStat = copy;
                    }
                    else {
                        // With no override, the child's own stat is evaluated against its own
                        // definition.
                        newStat = cardstats.DisplayedStats[i];
                        statHolder = _card.Card.CardDefinition;
                        statDisplayType = newStat.Type;
                    }

                    GUICardStat cardStat = new GUICardStat(newStat, statHolder, _displayLevel, allowUpgrades);
                    // Relabels the row after construction; only its localisation ids change, and
                    // the computed values stay as evaluated.
                    cardStat.OverrideStatVisual(statDisplayType);
                    _cardStats.Add(cardStat);

                    // _cardStats[i] is the row just added, since every iteration adds exactly one
                    // row; the check uses the original stat's type, not the override's.
                    if (CardStat.CanHaveStatIncrease(cardstats.DisplayedStats[i].Type))
                    {
                        _promoteStats.Add(_cardStats[i]);
                    }
                }
            }

            // is this a top level card, and does it spawn something? create Child cardInformation
            if (_parent == null && _card.Card.CardDefinition.SpawnerDefinition != null) {
                // Hold up. Don't build a card detail for the hero if it doesn't have any stats.
                if (_card.Card.CardDefinition.HealthDefinition != null) {
                    // create a Card for the PlayerUnit that we are representing here
                    Card newCard = new Card(_card.Card.Id, 0);
                    // The hero child reuses this card's Id and level; because its Id equals the
                    // parent's, TryGetOverridingStat never aliases its stats.
                    GUICard parentHero = new GUICard();
                    parentHero.Card = newCard;

                    // Passing this as parent makes the child skip this spawner branch, so the tree
                    // stops at one level.
                    GUICardInformation heroInfo = BuildCardInformation(parentHero, _card.Card.Level, this);
                    _childCardInformation.Add(heroInfo);
                }

                // Build all units to be spawned.
                for (int i = 0; i < _card.Card.CardDefinition.SpawnerDefinition.SpawnDefinitions.Length; i++) {
                    // Create a Card for the Units that we are representing here
                    Card newCard = new Card(_card.Card.CardDefinition.SpawnerDefinition.SpawnDefinitions[i].Id,0);
                    // The child built below gets this card's level minus one plus its spawn level;
                    // for example, level 3 with SpawnLevels[i] of 2 gives 4, and a spawn level of
                    // 1 keeps level 3.
                    GUICard newGUICard = new GUICard();
                    newGUICard.Card = newCard;

                    // There is no Level in the card array, so its based on our level value, 
                    GUICardInformation unitInfo = BuildCardInformation(newGUICard, _card.Card.Level - 1 + _card.Card.CardDefinition.SpawnerDefinition.SpawnLevels[i], this);

                    // Add to the list
                    _childCardInformation.Add(unitInfo);
                }

                // Lists the first Unit as Salient.
                if (_childCardInformation.Count > 0) {
                    // When the hero child exists it is first and becomes salient; otherwise the
                    // first spawned unit does.
                    _salientInformation = _childCardInformation[0];
                }
            }
        }
    }

    /// <summary>
    /// Attempts to find a CardStat from the parent entity definition that overrides the type of this CardStat.
    /// The overrides alias one CardStat to appear as a different type.
    /// </summary>
    /// <returns><c>true</c>, if overriding stat was found, <c>false</c> otherwise.</returns>
    /// <param name="statToBuild">Stat to build.</param>
    /// <param name="stat">Stat.</param>
    private bool TryGetOverridingStat(CardStat statToBuild, out CardStat stat) {
        stat = null;
        bool retVal = false;

        // Only a child that differs from its parent is aliased; a parent without a StatsDisplay
        // aliases nothing. The first match wins.
        if (_parent != null && _parent._card.Card.Id != _card.Card.Id) {
            CardStatDisplay parentCardStats = _parent._card.Card.CardDefinition.StatsDisplayDefinition.StatsDisplay;
            for (int i = 0; parentCardStats != null && i < parentCardStats.DisplayedStats.Count; i++) {
                // A parent stat matches when its ChildStatOverride names this row's type; on a
                // miss, stat stays null and false is returned.
                if (parentCardStats.DisplayedStats[i].ChildStatOverride == statToBuild.Type) {
                    stat = parentCardStats.DisplayedStats[i];
                    retVal = true;
                    break;    // exit the loop.
                }
            }
        }

        return retVal;
    }

    // Given this card has been spawned by another card, find out its index
    private int GetSpawnDefinitionIndex() {
        // Returns the first index whose spawn definition Id equals this card's Id, for example 0
        // for spawn list [A, B, A] and card A; with no parent, no spawner or no match, it falls
        // back to 0.
        int retVal = 0;

        SpawnerDefinition parentSpawnDefinition = null;
        if (_parent != null) {
            parentSpawnDefinition = _parent._card.Card.CardDefinition.SpawnerDefinition;
        }

        if (parentSpawnDefinition != null && parentSpawnDefinition.SpawnDefinitions.Length > 0) {
            for (int i = 0; i < parentSpawnDefinition.SpawnDefinitions.Length; i++) {
                if (parentSpawnDefinition.SpawnDefinitions[i].Id == _card.Card.Id) {
                    retVal = i;
                    break;  // breakout the loop
                }
            }
        }

        return retVal;
    }
}
