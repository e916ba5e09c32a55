/*
 * Turns one CardStat, evaluated against an entity definition at a given level, into display
 * strings, bar fills and two states for the UI mapping system. The constructor computes the values
 * once. A stat with zero BarMaxValue is treated as text, and anything else as a number with a bar.
 * Localisation ids for the name, format and increase format come from the visual type, which
 * OverrideStatVisual can change after construction without touching the computed values.
 */
using System;
using UnityEngine;

// maps a single card stat
// accepts a CardStat and the EntityDefinition holding it and builds its internal values from those.
public class GUICardStat : UIMappings
{
    #region Private enum definitions
    private enum Labels
    {
        Name,
        Value,
        ValueIncrease,
    }
    
    private enum States
    {
        HasValueIncrease,
        HasBar,
    }

    private enum BarValues
    {
        Bar,
        BarIncrease,
    }
    #endregion

    public const string MappingCategory = "CardStat";

    #region private variables
    // Translation-UID-ized before display
    private int DisplayId = -1;
    /// <summary>
    /// Ids come from the visual type; for example, a type named T gives the keys Stat_TName,
    /// Stat_TFormat and Stat_TIncreaseFormat. They stay -1 when no stat is given.
    /// </summary>
    private int FormatSpecifierId = -1;
    private int IncreaseFormatSpecifierId = -1;

    // lets overload this one, sometimes our units get their stats from a differnet place than their unit name
    private CardStat.CardStatType _visualType;

    private readonly CardStat _cardStat;
    private readonly FixedFloat Value;
    /// <summary>
    /// Stays zero unless an upgrade is displayed and the level is in range, which keeps the
    /// increase label empty and the increase state disabled.
    /// </summary>
    private readonly FixedFloat ValueIncrease = FixedFloat.Zero;
    private readonly string ValueString = string.Empty;
    private readonly string ValueStringIncrease = string.Empty;
    #endregion
    
    #region Public interface
    public GUICardStat(CardStat stat, EntityDefinition definition, int level, bool displayUpgrade)
    {
        _cardStat = stat;

        AddLabels(typeof(Labels), GetLabel);
        AddStates(typeof(States),
                new string[][] { BooleanStates, BooleanStates },
                GetState);
        AddValues(typeof(BarValues), GetBarValue);

        // The registration template passes nulls, so all of its values keep their defaults.
        if (stat != null && definition != null) {
            _visualType = stat.Type;

            DisplayId = StringUID.GenerateUID("Stat_" + _visualType.ToString() + "Name");
            FormatSpecifierId = StringUID.GenerateUID("Stat_" + _visualType.ToString() + "Format");
            IncreaseFormatSpecifierId = StringUID.GenerateUID("Stat_" + _visualType.ToString() + "IncreaseFormat");

            // Text stats format the current-level and next-level strings when a format string
            // exists; the next-level string is built regardless of displayUpgrade.
            if (IsStringStat) {
                ValueString = stat.GetStatStringValue(definition, level);
                string formatSpecifier = GUIString.GetString(FormatSpecifierId);
                if (!string.IsNullOrEmpty(formatSpecifier)) {
                    ValueString = string.Format(formatSpecifier, ValueString);
                }

                // Get the difference value.. 
                ValueStringIncrease = stat.GetStatStringValue(definition, level + 1);
                formatSpecifier = GUIString.GetString(IncreaseFormatSpecifierId);
                if (!string.IsNullOrEmpty(formatSpecifier)) {
                    ValueStringIncrease = string.Format(formatSpecifier, ValueStringIncrease);
                }
            }
            else {
                Value = stat.GetStatValue(definition, level);

                // Max level comes from the rarity upgrade level count, else from the player XP
                // level count for towers, else 0; for example, with 5 upgrade levels, level 5
                // still gets an increase towards level 6 and level 6 gets none.
                int maxLevel = 0;

                if (definition.RarityDefinition != null) {
                    maxLevel = definition.RarityDefinition.RarityUpgradeDefinition.UpgradeLevels.Length;
                }
                else if (definition.TowerDefinition != null) {
                    maxLevel = GameData<GameData_PlayerXP>.Instance.GetNumLevels();
                }

                if (displayUpgrade && level <= maxLevel) {
                    ValueIncrease = stat.GetStatValue(definition, level+1) - Value;
                }
            }
        }
    }

    public static void RegisterUIMappings()
    {
        GUICardStat cardstat = new GUICardStat(null, null, 1, true);
        cardstat.RegisterMappings(MappingCategory);
        cardstat = null;
    }

    /// <summary>
    /// Only the localisation ids change; Value and ValueIncrease keep the numbers computed from the
    /// original stat.
    /// </summary>
    public void OverrideStatVisual(CardStat.CardStatType type) {
        _visualType = type;

        DisplayId = StringUID.GenerateUID("Stat_" + _visualType.ToString() + "Name");
        FormatSpecifierId = StringUID.GenerateUID("Stat_" + _visualType.ToString() + "Format");
        IncreaseFormatSpecifierId = StringUID.GenerateUID("Stat_" + _visualType.ToString() + "IncreaseFormat");
    }
    #endregion

    #region Mapping Callback methods
    // String name callback
    private string GetLabel(int id)
    {
        string retStr = string.Empty;
        switch((Labels)id) {
            case Labels.Name:
                retStr = GUIString.GetString(DisplayId);
                break;
            case Labels.Value:
                if (IsStringStat) {
                    retStr = ValueString;
                }
                else {
                    // Without a format string, a numeric value shows as an empty label.
                    string formatSpecifier = GUIString.GetString(FormatSpecifierId);
                    if (!string.IsNullOrEmpty(formatSpecifier)) {
                        retStr = string.Format(formatSpecifier, (float)Value);
                    }
                }
                break;
            case Labels.ValueIncrease:
                if (IsStringStat) {
                    retStr = ValueStringIncrease;
                }
                else {
                    // Only positive increases are shown; an increase of zero or below leaves the
                    // label empty.
                    if (ValueIncrease > FixedFloat.Zero) {
                        string formatSpecifier = GUIString.GetString(IncreaseFormatSpecifierId);
                        if (!string.IsNullOrEmpty(formatSpecifier)) {
                            retStr = string.Format(formatSpecifier, (float)ValueIncrease);
                        }
                    }
                }
                break;
        }

        return retStr;
    }

    private float GetBarValue(int bar)
    {
        float retVal = 0f; 
        switch((BarValues)bar) {
            case BarValues.Bar:
                // Fill is value over bar maximum: 30 of 120 gives 0.25, and with an increase of 10
                // the increase bar gives about 0.33. The zero check avoids dividing by zero.
                if (_cardStat.BarMaxValue != FixedFloat.Zero) {
                    retVal = GUIHelper.ClampNormalisedAnimation((float)(Value / _cardStat.BarMaxValue));
                }
                break; 

            case BarValues.BarIncrease:
                if (_cardStat.BarMaxValue != FixedFloat.Zero) {
                    retVal = GUIHelper.ClampNormalisedAnimation((float)((Value + ValueIncrease) / _cardStat.BarMaxValue));
                }
            break;
        }
        return retVal;
    }

    private string GetState(int id)
    {
        string retStr = string.Empty;

        switch((States)id) {
            case States.HasValueIncrease:
                if (ValueIncrease > FixedFloat.Zero) {
                    retStr = "Enabled";
                }
                else {
                    retStr = "Disabled";
                }
                break;
            case States.HasBar:
                // Text stats get no bar, since their BarMaxValue is zero.
                if (IsStringStat) {
                    retStr = "Disabled";
                }
                else {
                    retStr = "Enabled";
                }
                break;
        }

        return retStr;
    }
    #endregion

    #region Private access methods
    private bool IsStringStat {
        get { 
            // A zero bar maximum marks a text stat; this one test decides both the label path and
            // the HasBar state.
            return _cardStat.BarMaxValue == FixedFloat.Zero;
        }
    }
    #endregion
}
