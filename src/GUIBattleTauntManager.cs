/*
 * Backs the battle taunt UI through the UIMappings system. It exposes the taunts from game data as
 * a list, keeps a wrap-around selection cursor over them, and reports a cooldown state.
 * BuildTauntEntries must run before the list, the selection or the per-player taunts hold
 * anything; it fills the entries once and creates two player slots. Sending the selected taunt
 * updates a shared count and timestamp, and the cooldown state reads those back against the game
 * data limits. Per-player taunts are stamped with the frame they fire on, so IsTaunting reports
 * them for that one frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GUIBattleTauntManager : UIMappings
{
	private enum Lists
	{
		Taunts,
	}

    private enum States
    {
        TauntCooldown
    }
	
	public const string MappingCategory = "BattleTauntManager";
	
	public static GUIBattleTauntManager Instance;
	
	private DateTime _tauntTimestamp;
	private int _tauntCount;
	private int _selectedTauntIndex;
	private List<GUIBattleTaunt> _tauntEntries = new List<GUIBattleTaunt>();
    private List<GUIBattleTaunt> _playerTaunts = new List<GUIBattleTaunt>();
	
	public GUIBattleTauntManager()
	{
		// Hooks the list count, list object and boolean state getters into the base mappings, each
		// keyed by its enum's int value.
		AddValues(typeof(Lists), GetListCount, null);
		AddObjects(typeof(Lists), GetListObject);

        AddStates(typeof(States), new string[][] { BooleanStates }, GetState);
	}
	
	public static void RegisterUIMappings()
	{
		GUIBattleTauntManager mappings = new GUIBattleTauntManager();
		mappings.RegisterMappings(MappingCategory);
	}

	public void BuildTauntEntries()
	{
		// The guard keeps repeat calls from rebuilding, so the same entry objects stay in place;
		// if game data has no taunts, the guard stays open and later calls try again.
		if (_tauntEntries.Count == 0)
		{					
			int tauntCount = GameData<GameData_Taunts>.Instance.GetNumTaunts();
			for (int i = 0; i < tauntCount; ++i)
			{				
				GUIBattleTaunt tauntEntry = new GUIBattleTaunt();
				tauntEntry.SetTaunt(GameData<GameData_Taunts>.Instance.GetTaunt(i));
				_tauntEntries.Add(tauntEntry);
			}


            // The loop only tops the list up to two slots, so it never replaces slots already
            // handed out by GetPlayerTaunt.
            int numPlayers = 2;
            while (_playerTaunts.Count < numPlayers)
            {
                _playerTaunts.Add(new GUIBattleTaunt());
            }
		}
	}
	
    public GUIBattleTaunt GetPlayerTaunt(int playerIndex)
    {
        if (playerIndex >= 0 && playerIndex < _playerTaunts.Count)
            return _playerTaunts[playerIndex];
        return null;
    }

    public void TriggerTaunt(int playerIndex, int tauntIndex)
    {
        if (playerIndex >= 0 && playerIndex < _playerTaunts.Count)
        {
            var taunt = GameData<GameData_Taunts>.Instance.GetTaunt(tauntIndex);
            _playerTaunts[playerIndex].SetTaunt(taunt);
            // IsTaunting compares against this frame number, so a taunt triggered on frame 120
            // reads as taunting on frame 120 only, not on frame 121.
            _playerTaunts[playerIndex].TriggeredFrame = Time.frameCount;
        }
    }

    public bool IsTaunting(int playerIndex)
    {
        return playerIndex >= 0 && playerIndex < _playerTaunts.Count && _playerTaunts[playerIndex].TriggeredFrame == Time.frameCount;
    }

	public void SelectPrevious()
	{
		// Wraps to the last entry, so with three entries index 0 goes to 2. With no entries the
		// index ends at -1, which SelectedTaunt reads as null.
		_selectedTauntIndex--;
		if (_selectedTauntIndex < 0)
			_selectedTauntIndex = _tauntEntries.Count - 1;
	}
	public void SelectNext()
	{
		// Wraps to the first entry, so with three entries index 2 goes to 0. An index of -1 left
		// by the setter moves to 0.
		_selectedTauntIndex++;
		if (_selectedTauntIndex >= _tauntEntries.Count)
			_selectedTauntIndex = 0;
	}
	public void TriggerSelected()
	{
        var selectedTaunt = this.SelectedTaunt;

        // A new window opens on the first taunt after MaxTauntTime seconds have passed since the
        // last window start. With a limit of 10 seconds, taunts at 0 and 4 seconds give a count of
        // 2, and a taunt at 12 seconds starts over at 1.
        if (selectedTaunt != null)
        {
            // If the last time we taunted was before the allowable time window.
            if ((ServerAPI_Time.Now - TauntTimestamp).TotalSeconds >= GameData<GameData_Taunts>.Instance.MaxTauntTime)
            {
                // Reset the taunt timestamp to now.
                TauntTimestamp = ServerAPI_Time.Now;

                // Reset the taunt count to 1.
                TauntCount = 1;
            }
            else
            {
                // We've already taunted at some point. Increment the counter.
                TauntCount++;
            }

            // Now actually taunt.
            selectedTaunt.SendTaunt();
        }        
	}
	/// <summary>
	/// The getter returns null for an index of -1 or past the entries. The setter leaves -1 when
	/// the value is not one of the entries.
	/// </summary>
	public GUIBattleTaunt SelectedTaunt
	{
		get
		{
			if (_selectedTauntIndex < 0 || _selectedTauntIndex >= _tauntEntries.Count)
				return null;
			return _tauntEntries[_selectedTauntIndex];
		}
		set
		{
			_selectedTauntIndex = -1;
			for (int i = 0; i < _tauntEntries.Count; ++i)
			{
				if (_tauntEntries[i] == value)
				{
					_selectedTauntIndex = i;
					break;
				}
			}
		}
	}
	
	public int TauntCount
	{
		get
		{
			return _tauntCount;
		}
		set
		{
			_tauntCount = value;
		}
	}
	public DateTime TauntTimestamp
	{
		get
		{
			return _tauntTimestamp;
		}
		set
		{
			_tauntTimestamp = value;
		}
	}
	
    string GetState(int id)
    {
        var res = string.Empty;
        States stateId = (States)id;

        switch (stateId)
        {
            // Enabled means the cooldown is shown. In a replay it is always shown; otherwise it is
            // shown only while IsTauntAvailable is false.
            case States.TauntCooldown:
                {
                    var battleRoom = Singleton<BattleManager>.Instance.CurrentGame;
                    if (battleRoom.Replay)
                    {
                        res = "Enabled";
                    }
                    else
                    {
                        res = !IsTauntAvailable() ? "Enabled" : "Disabled";
                    }
                }
                break;
        }

        return res;
    }

	bool IsTauntAvailable()
	{
        // A taunt is unavailable only when both conditions hold: the window is still open and the
        // count has reached MaxTaunts. With MaxTaunts 3 and MaxTauntTime 10, three taunts in the
        // first 4 seconds block taunting until 10 seconds after the window start.
        if ((ServerAPI_Time.Now - Instance.TauntTimestamp).TotalSeconds < GameData<GameData_Taunts>.Instance.MaxTauntTime && Instance.TauntCount >= GameData<GameData_Taunts>.Instance.MaxTaunts)
            return false;
        return true;
	}
	
	UIObjectInterface GetListObject(int id, int index)
	{
		UIObjectInterface obj = null;
		Lists list = (Lists)id;
		switch (list)
		{
			case Lists.Taunts:
				// The index is used unchecked, so the caller must keep it below the count from
				// GetListCount, which only grows once BuildTauntEntries has run.
				obj = _tauntEntries[index];
				break;
		}
		return obj;
	}
	float GetListCount(int id)
	{
		// Any id other than Taunts yields 0.
		float count = 0;
		Lists list = (Lists)id;
		switch (list)
		{
			case Lists.Taunts:
				count = _tauntEntries.Count;
				break;
		}
		return count;
	}
}
