/*
 * Tests the UI mapping layer and the helpers beneath it: game state switching, screens registering
 * labels, states, values and functions, path resolution and its errors, level-based data parsing,
 * string ids and text formatting. Small private screens and a data table subclass exercise the
 * mapping and parsing code directly. The other tests boot the game and read its registered
 * categories through TestGame's path helpers.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class UIMappingTests
{
    /// <summary>
    /// Counts calls in static fields, which persist across tests, so the test zeroes them before
    /// registering.
    /// </summary>
    private class CountingState : GameState
    {
        public static int Activations;
        public static int Deactivations;

        public override void Activate()
        {
            Activations++;
        }

        public override void Deactivate()
        {
            Deactivations++;
        }
    }

    // A screen whose instances share one set of tables, as GUITauntMappings and GUIDisplayMappings do.
    private class SharedScreen : UIMappings
    {
        public enum Labels { Owner }
        public enum Values { Length }

        public static string Written;
        private static bool _setUp;
        private static UIStringMapping _labelsCache, _statesCache, _spritesCache;
        private static UIValueMapping _valuesCache;
        private static UIFunctionMapping _functionsCache;
        private static UIObjectMapping _objectsCache;

        /// <summary>
        /// The first instance builds the tables and stores them in the static caches, and later
        /// instances take those same tables. Each instance keeps its own InstanceObject, which the
        /// callbacks receive as the instance argument.
        /// </summary>
        public SharedScreen(string owner)
        {
            if (!_setUp)
            {
                _setUp = true;
                AddLabels(typeof(Labels), (UIStringMapping.InstanceCallback)((instance, id) => (string)instance),
                    (UIStringMapping.InstanceSetStringCallback)((instance, id, text) => Written = instance + "=" + text));
                GetMappingCache(out _labelsCache, out _valuesCache, out _statesCache, out _spritesCache, out _functionsCache, out _objectsCache);
            }
            else
            {
                SetMappingsFromCache(_labelsCache, _valuesCache, _statesCache, _spritesCache, _functionsCache, _objectsCache);
            }
            InstanceObject = owner;
        }
    }

    private class StateScreen : UIMappings
    {
        public enum States { Shown, Ready }

        public string Current;

        public StateScreen()
        {
            // Every state returns Current, checked against the boolean table.
            AddStates(typeof(States), GetBooleanStateTable<States>(), id => Current);
        }
    }

    private class ProbeTable : GameDataLoader
    {
        public int Level, Levels, Value;
        public bool Has;

        public override string TableId()
        {
            return "Probe";
        }

        /// <summary>
        /// Records the level count, then reads V at the chosen level, falling back to -1 when it is
        /// missing.
        /// </summary>
        public override void LoadEntry()
        {
            Levels = NumLevels;
            SetParsingLevel(Level);
            Has = HasValue("V");
            Value = GetInt("V", -1);
        }
    }

    [Fact]
    public void LoadingTipIsEmptyUntilCalledThenShowsEachShippedHint()
    {
        TestGame.Boot();
        Assert.Equal(string.Empty, TestGame.Label("Hints.LoadingTip"));

        string[] shipped = Enumerable.Range(1, 3).Select(i => GUIString.GetString(StringUID.GenerateUID("Loading_Hint" + i))).ToArray();
        var seen = new System.Collections.Generic.HashSet<string>();
        // After sixty calls the set seen must equal the three shipped hint strings exactly, with
        // none missing and nothing else.
        for (int i = 0; i < 60; i++)
        {
            TestGame.Call("Hints.GetNextLoadingTip");
            seen.Add(TestGame.Label("Hints.LoadingTip"));
        }
        Assert.Equal(shipped.OrderBy(s => s), seen.OrderBy(s => s));
    }

    [Fact]
    public void CommandPointsPopupCostShowsSpendStringForItsPopup()
    {
        TestGame.Boot();
        CommandPointsPopup popup = new GameObject("Popup").AddComponent<CommandPointsPopup>();
        popup.Cost = 4;
        // Constructing the mapping for a popup registers the CommandPointsPopup category, whose
        // Cost label formats that popup's cost.
        new GUICommandPointsPopup(popup);

        Assert.Equal("Spend 4 command points", TestGame.Label("CommandPointsPopup.Cost"));
    }

    [Fact]
    public void TriggeredBattleMessageIsEnabledThisFrameAndNextThenDisabled()
    {
        TestGame.Boot();
        Assert.Equal(GUIMapping.Disabled, TestGame.State("BattleMessages.StarEarned"));

        GUIBattleMessages.TriggerState(GUIBattleMessages.States.StarEarned);
        Assert.Equal(GUIMapping.Enabled, TestGame.State("BattleMessages.StarEarned"));
        Assert.Equal(GUIMapping.Disabled, TestGame.State("BattleMessages.SuddenDeath"));
        // The triggered state stays enabled through one more frame and turns off after the second,
        // while untriggered states stay disabled.
        TestGame.Frames(1);
        Assert.Equal(GUIMapping.Enabled, TestGame.State("BattleMessages.StarEarned"));
        TestGame.Frames(1);
        Assert.Equal(GUIMapping.Disabled, TestGame.State("BattleMessages.StarEarned"));
    }

    [Fact]
    public void SwitchingStatesActivatesAndDeactivatesOnceAndUITestingShowsItsPanels()
    {
        TestGame.Boot();
        Assert.NotNull(GameState.Instance<GameState_UITesting>());
        CountingState.Activations = 0;
        CountingState.Deactivations = 0;
        GameState.Register<CountingState>();

        GameState.Switch<CountingState>();
        // Switching to the state that is already current does not activate it again.
        GameState.Switch<CountingState>();
        Assert.Equal(1, CountingState.Activations);

        GameState.Switch<GameState_UITesting>();
        Assert.Equal(1, CountingState.Deactivations);
        Assert.Same(GameState.Instance<GameState_UITesting>(), GameState.Current);
        foreach (string panel in new[] { "MainUIBacking", "Battalion", "NavigationBar", "StatusBar" })
        {
            Assert.True(GUIHelper.IsUIVisible(panel), panel);
        }
    }

    [Fact]
    public void MappingNamesListWhatEachRegisteredScreenOffers()
    {
        TestGame.Boot();
        Assert.Equal(new[] { "label LoadingTip", "function GetNextLoadingTip" }, UIMappings.GetMappingNames("Hints"));
        Assert.Equal(new[] { "label Cost" }, UIMappings.GetMappingNames("CommandPointsPopup"));
        // Names are listed as kind plus name in the order registered, for example every
        // BattleMessages state in enum order.
        Assert.Equal(Enum.GetNames(typeof(GUIBattleMessages.States)).Select(n => "state " + n), UIMappings.GetMappingNames("BattleMessages"));
    }

    [Fact]
    public void InstancesSharingTheMappingCacheReadAndWriteThroughTheirOwnInstanceObject()
    {
        // Built without Boot, and because the caches are static, whichever SharedScreen is
        // constructed first in the run builds the tables.
        SharedScreen first = new SharedScreen("first");
        SharedScreen second = new SharedScreen("second");

        Assert.Equal("first", first.GetLabel("Owner"));
        Assert.Equal("second", second.GetLabel("Owner"));
        second.SetLabel("Owner", "x");
        Assert.Equal("second=x", SharedScreen.Written);

        // The tables are shared, not copied: a mapping added through one shows in the other.
        first.AddValues(typeof(SharedScreen.Values), (UIValueMapping.InstanceCallback)((instance, id) => ((string)instance).Length), null);
        // The value callback receives second's owner, so the value is the length of "second",
        // which is 6.
        Assert.Equal(6f, second.GetValue("Length"));
        Assert.Equal(first.GetMappingNames(), second.GetMappingNames());
    }

    [Theory]
    [InlineData("Enabled", true)]
    [InlineData("Disabled", true)]
    [InlineData("", true)]
    [InlineData("enabled", false)]
    [InlineData("Team1", false)]
    public void BooleanStateTableAllowsOnlyEnabledDisabledOrEmpty(string value, bool allowed)
    {
        Assert.Equal(Enum.GetNames(typeof(StateScreen.States)).Length, UIMappings.GetBooleanStateTable<StateScreen.States>().Length);
        StateScreen screen = new StateScreen();
        screen.Current = value;
        if (allowed)
        {
            Assert.Equal(value, screen.GetState("Ready"));
        }
        else
        {
            // Any other value throws, even a differently cased Enabled, and the message names the
            // state.
            InvalidOperationException error = Assert.Throws<InvalidOperationException>(() => screen.GetState("Ready"));
            Assert.Contains("'Ready'", error.Message);
        }
    }

    [Theory]
    [InlineData("Nowhere.LoadingTip", "No UI mappings category 'Nowhere'")]
    [InlineData("Hints.Nowhere", "No label named 'Nowhere'")]
    [InlineData("Hints", "Bad path 'Hints'")]
    [InlineData("Hints..LoadingTip", "Bad path")]
    [InlineData("PlayerInfoManager/LocalPlayer[x].Name", "Bad object step 'LocalPlayer[x]'")]
    [InlineData("PlayerInfoManager/Nobody.Name", "No object named 'Nobody'")]
    [InlineData("Hints.LoadingTip", "No function named 'LoadingTip'", true)]
    public void UnknownNamesAndBadPathsGiveAClearError(string path, string message, bool call = false)
    {
        TestGame.Boot();
        // Call is used only when the last case asks for it, showing that a label name is not
        // accepted as a function name.
        Exception error = Assert.ThrowsAny<Exception>(() => { if (call) TestGame.Call(path); else TestGame.Label(path); });
        Assert.Contains(message, error.Message);
    }

    [Theory]
    [InlineData("{\"V\": [1, 2, 3]}", 1, 3, true, 2)]
    [InlineData("{\"V\": [1, 2]}", 2, 2, false, -1)]
    [InlineData("{\"V\": 7, \"W\": [0, 0, 0, 0]}", 3, 4, true, 7)]
    [InlineData("{\"V\": [1, null]}", 1, 2, false, -1)]
    [InlineData("{\"V\": null}", 0, 1, false, -1)]
    [InlineData("{}", 0, 1, false, -1)]
    public void DataLevelsPickArrayElementsAndMissingValuesReadAsDefault(string entry, int level, int levels, bool has, int value)
    {
        ProbeTable table = new ProbeTable();
        table.Level = level;
        // An array gives its element at the level, so [1, 2, 3] at level 1 gives 2. A level past
        // the end, a null element, a null value or an absent key all read as missing, giving -1. A
        // plain value such as 7 holds at every level. The level count is the longest array in the
        // entry, 4 from W, or 1 when there are no arrays.
        table.LoadFromJson("[" + entry + "]");

        Assert.Equal(levels, table.Levels);
        Assert.Equal(has, table.Has);
        Assert.Equal(value, table.Value);
    }

    [Fact]
    public void CRCHelpersAgreeWithGenerateUID()
    {
        Assert.Equal(unchecked((int)0xCBF43926), StringUID.GenerateUID("123456789"));

        uint crc = 0;
        StringUID.InitialiseCRCGeneration(ref crc);
        StringUID.CRCGenerationAddString("1234", ref crc);
        // A null string adds nothing, and feeding the parts in turn gives the same result as
        // hashing the whole string at once.
        StringUID.CRCGenerationAddString(null, ref crc);
        StringUID.CRCGenerationAddString("56789", ref crc);
        StringUID.FinaliseCRCGeneration(ref crc);
        Assert.Equal(StringUID.GenerateUID("123456789"), (int)crc);

        // An int adds its four bytes lowest first: 0x34333231 is "1234".
        StringUID.InitialiseCRCGeneration(ref crc);
        StringUID.CRCGenerationAddInt(0x34333231, ref crc);
        StringUID.FinaliseCRCGeneration(ref crc);
        Assert.Equal(StringUID.GenerateUID("1234"), (int)crc);
    }

    [Theory]
    [InlineData(-5, "0s")]
    [InlineData(45, "45s")]
    [InlineData(200, "3m 20s")]
    [InlineData(3900, "1h 05m")]
    [InlineData(183600, "2d 03h")]
    public void FormattedTimeShowsTheTwoLargestUnits(long seconds, string expected)
    {
        // Negative input shows 0s. 200 is 3m 20s. 3900 is 1h 05m, dropping the seconds and padding
        // the minutes. 183600 is 2d 03h, since two days are 172800 and the remaining 10800 is 3
        // hours.
        Assert.Equal(expected, GUIString.GetFormattedTime(seconds));
    }

    [Theory]
    [InlineData(0, "0")]
    [InlineData(999, "999")]
    [InlineData(1234567, "1,234,567")]
    [InlineData(-1234, "-1,234")]
    public void CommaDelimitGroupsThousands(int value, string expected)
    {
        // The minus sign stays in front, and digits are grouped in threes from the right.
        Assert.Equal(expected, GUIString.CommaDelimit(value));
    }
}
