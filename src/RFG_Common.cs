/*
 * Keeps shared registries that callers must pump: a cache of Player objects found by id, a list of
 * pending player modification requests matched to server replies by request id, and a queue of
 * callbacks run after a delay. Each holder has an Update method that does the polling, so nothing
 * advances unless a caller invokes these regularly. The clan class only builds request objects and
 * forwards the clan update. None of the lists is locked.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using PlayerIOClient;
using UnityEngine.EventSystems;
using UnityEngine.UI;



public class PlayerCache
{
	static List< Player > _players = new List< Player >();
	
	
	/// <summary>
	/// Linear search by Id. On a miss, a new Player is created, Load is called if it reports
	/// Uninitialised, and it is cached straight away, so repeated calls for the same id return the
	/// same object even before loading finishes.
	/// </summary>
	public static Player GetOrAddPlayer( string id )
	{
		// ensure player exists in cache...
		Player player = null;
		for ( int i = 0; i < _players.Count; ++i )
		{
			if (_players[i].Id == id)
			{
				player = _players[ i ];
				break;
			}
		}
		
		if (player == null)
		{
			player = new Player();
			player.Id = id;
			
			if ( player.State == Player.DataState.Uninitialised )
			{
				player.Load();
			}
			
			_players.Add( player );
		}
		
		return player;
	}
	
	
	public static void AddPlayer( Player player )
	{
		// Contains compares with the Player's equality, not by Id, so a duplicate check here does
		// not look at ids.
		if ( _players.Contains(player) == false )
		{
			_players.Add( player );
		}
	}
	
	
	public static void Clear()
	{
		_players.Clear();
	}
	
	
	public static void Update()
	{
		// Only players not yet Loaded are polled. Walking backward keeps the indices of unvisited
		// entries valid if the list shrinks.
		for ( int i = _players.Count - 1; i >= 0; --i )
		{
			if ( _players[i].State != Player.DataState.Loaded )
			{
				 _players[i].UpdateState();
			}
		}
	}
}


/// <summary>
/// This class handles the processing of multiple modification requests that may arrive out-of-order, i.e. the server sends responses
/// in a different order to the code's requests for the changes.
/// </summary>
public class PlayerModificationActionList
{
	List< PlayerModificationRequest_Base > _actions		= new List<PlayerModificationRequest_Base>();
	
	public PlayerModificationActionList()
	{
	}
	
	public void AddRequest( PlayerModificationRequest_Base request )
	{
		_actions.Add( request );
	}
	
	public void RemoveRequest( PlayerModificationRequest_Base request )
	{
		_actions.Remove( request );
	}
	
	public void Update()
	{
		// A request whose Update returns true is finished and dropped. Walking backward stops
		// RemoveAt from shifting entries not yet visited.
		for ( int i = _actions.Count - 1; i >= 0; --i )
		{
			if ( _actions[i].Update() == true )
			{
				_actions.RemoveAt(i);
			}
		}
	}
	
	public int NumberOfActionsInProgress
	{
		get { return _actions.Count; }
	}
	
    public void OnMessage( PlayerIOClient.Message response )
    {
		// Expects an int request id at index 0 and a result string at index 1, and ignores other
		// message types. Every request with a matching id is notified, not just the first, and
		// none is removed here.
		if ( response.Type == "ActionResponse" )
		{
			int requestId = response.GetInt(0);
			string result = response.GetString(1);
			
			for (int i = 0; i < _actions.Count; i++)
			{
				if ( _actions[i].RequestId == requestId )
				{
					_actions[i].OnResponse(result);
				}
			}
		}
	}
	
	public void OnDisconnect()
	{
		// Each pending request gets the result Error. They stay in the list until their own Update
		// reports completion.
		for (int i = 0; i < _actions.Count; i++)
		{
			_actions[i].OnResponse("Error");
		}
	}
}



public class ServerAPI_Clan
{
	public static ClanServerRequest_Create CreateClan(string leader, string clanName, string clanDescription, ClanCustomisation clanCustomisationData, int requiredRating, bool open, bool inviteOnly, string locationId)
	{
		return new ClanServerRequest_Create( leader, clanName, clanDescription, clanCustomisationData, requiredRating, open, inviteOnly, locationId );
	}

	public static ClanServerRequest_Load LoadClan(string clanId)
	{
		return new ClanServerRequest_Load( clanId );
	}

	public static ClanServerRequest_LoadFromPlayer LoadPlayerClan(string playerId)
	{
		return new ClanServerRequest_LoadFromPlayer( playerId );
	}

	public static ClanServerRequest_SearchByName SearchForClan( string clanName, int maxNumResults )
	{
		return new ClanServerRequest_SearchByName( clanName, maxNumResults );
	}

	public static ClanServerRequest_SearchBySpace SearchForClanWithSpace( int maxNumResults )
	{
		return new ClanServerRequest_SearchBySpace( maxNumResults );
	}
	
	/// <summary>
	/// Forwards to Clan, so callers can drive clan polling through this API.
	/// </summary>
	public static void UpdateClans()
	{
		Clan.UpdateClans();
	}
}



public static class ServerAPI_DelayedExecution
{
	public delegate void DelayedExecutionHandler(object data1, object data2);
	private class DelayedExecutionEntry
	{
		private DateTime _executionTime;
		private DelayedExecutionHandler _handler;
		private object _data1;
		private object _data2;

		public DelayedExecutionEntry( DateTime executionTime, DelayedExecutionHandler handler, object data1, object data2 )
		{
			_executionTime = executionTime;
			_handler = handler;
			_data1 = data1;
			_data2 = data2;
		}

		public bool CheckAndExecute()
		{
			bool executed = false;
			if ( DateTime.UtcNow >= _executionTime )
			{
				_handler.Invoke(_data1, _data2);
				executed = true;
			}
			
			return executed;
		}
	}
	
	private static List<DelayedExecutionEntry> _delayedEntries = new List<DelayedExecutionEntry>();
	
	/// <summary>
	/// The execution time is fixed in UTC when scheduled, for example a delay of 1.5 becomes now
	/// plus 1.5 seconds. A zero or negative delay fires on the next Update.
	/// </summary>
	public static void Schedule( float delay, DelayedExecutionHandler executeHandler, object data1 = null, object data2 = null )
	{
		DateTime time = DateTime.UtcNow + TimeSpan.FromSeconds(delay);
		
		DelayedExecutionEntry entry = new DelayedExecutionEntry(time, executeHandler, data1, data2);
		
		_delayedEntries.Add(entry);
	}
	
	public static void Update()
	{
		// slightly convoluted update that allows for entries to potentially add new entries
		for ( int i = 0; i < _delayedEntries.Count; ++i )
		{
			if ( _delayedEntries[i].CheckAndExecute() == true )
			{
				// execution means the entry can be removed
				_delayedEntries.RemoveAt(i);
				// Stepping back after RemoveAt re-checks the entry that shifted into slot i.
				// Because Count is read on every pass, entries scheduled by a handler are also
				// checked in this same call.
				i--;
			}
		}
	}
}
