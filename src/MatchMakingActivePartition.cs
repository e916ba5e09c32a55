/// <summary>
/// Keeps one player in a matchmaking room for one partition. It lists the partition's rooms, picks
/// a room index weighted toward emptier rooms, and creates or joins that room. Update must be
/// called repeatedly: it polls the pending search and room, moves from searching to waiting to
/// connected, and starts a new search after an error or a lost connection. While connected it sends
/// "PlayerTick" at most about once per second and forwards room messages and connection changes to
/// the parent's LockHandler. Disconnect and Reconnect pause and resume this cycle.
/// </summary>
public class MatchMakingActivePartition {

	private int _partition;
	private MatchMakingResult _matchMakingParent;
	private MultiplayerRoom _roomWaitingIn;
	private MultiplayerRoomSearch _roomSearch;
	private int _searchAttempt;
	/// <summary>
	/// True only after Update has seen the room reach Connected and registered it with LockHandler;
	/// Send and OnMessage do nothing while it is false.
	/// </summary>
	private bool _connected;

	/// <summary>
	/// Set by Disconnect and cleared by Reconnect; while it is set, Update does nothing at all.
	/// </summary>
	private bool _disconnected;

	/// <summary>
	/// Time of the last PlayerTick sent, used to space out later ticks.
	/// </summary>
	private System.DateTime _lastTick;

	public
	MatchMakingActivePartition								(MatchMakingResult matchMakingParent,
															int partition)
	{
		_partition = partition;
		_matchMakingParent = matchMakingParent;

		// The search starts at construction, so the first Update can already act on its results.
		SearchForRooms();
	}

	public void
	Update								()
	{
		if (!_disconnected)
		{
			if (!_connected)
			{
				if (_roomSearch != null)
				{
					if (_roomSearch.State == MultiplayerRoomSearch.SearchState.Complete)
					{
						if (!_disconnected)
						{
							EvaluateRoomJoin(_roomSearch.Results);
						}

						// Clearing the search means its results are evaluated only once; from here
						// on progress is tracked through _roomWaitingIn.
						_roomSearch = null;
					}
					else if (_roomSearch.State == MultiplayerRoomSearch.SearchState.Error)
					{
						//Ok, redo the search?
						SearchForRooms();
					}
				}

				if (_roomWaitingIn != null)
				{
					if (_roomWaitingIn.State == MultiplayerRoom.RoomState.Connected)
					{
						if (_disconnected)
						{
							_roomWaitingIn.Disconnect();
							_roomWaitingIn.MessageHandlers -= OnMessage;
							_roomWaitingIn = null;
						}
						else
						{
							// This must be set before the Send below, since Send drops messages
							// while _connected is false.
							_connected = true;
							_matchMakingParent.LockHandler.AddConnectedPartition(this);

							Send(PlayerIOClient.Message.Create("PlayerTick"));
							_lastTick = ServerAPI_Time.Now;
						}
					}
					else if (_roomWaitingIn.State == MultiplayerRoom.RoomState.Error ||
						_roomWaitingIn.State == MultiplayerRoom.RoomState.LostConnection)
					{
						UnityEngine.Debug.Log("Player: " + _matchMakingParent.PlayerId + " Room Connect Error:" + _matchMakingParent.TimeInQueue);
						//Ok, redo the search?
						SearchForRooms();
						// Unhooking the handler keeps the abandoned room's messages out of
						// OnMessage.
						_roomWaitingIn.MessageHandlers -= OnMessage;
						_roomWaitingIn = null;
					}
				}
			}
			else
			{
				if (_roomWaitingIn != null)
				{
					if (_roomWaitingIn.State == MultiplayerRoom.RoomState.LostConnection ||
					_roomWaitingIn.State == MultiplayerRoom.RoomState.Error)
					{
						_connected = false;
						// LockHandler is told both that the partition dropped and to remove it,
						// before the room reference is cleared.
						_matchMakingParent.LockHandler.PartitionDisconnected(this);
						_matchMakingParent.LockHandler.DisconnectPartition(this);
						_roomWaitingIn.MessageHandlers -= OnMessage;
						_roomWaitingIn = null;

						SearchForRooms();
					}
					else
					{
						// Example: a tick sent at 10.0 s means an Update at 10.5 s sends nothing,
						// while one at 11.2 s sends a tick and resets _lastTick.
						if ((ServerAPI_Time.Now - _lastTick).TotalSeconds > 1.0)
						{
							_lastTick = ServerAPI_Time.Now;
							Send(PlayerIOClient.Message.Create("PlayerTick"));
						}
					}
				}
				else
				{
					// Without a room the partition falls back to not connected, and no new search
					// is started here.
					_connected = false;
				}
			}
		}
	}

	public void
	Send					(PlayerIOClient.Message message)
	{
		if (_connected)
		{
			_roomWaitingIn.Send(message);
		}
	}

	public void												
	Disconnect				()
	{
		_disconnected = true;

		// A room still joining is closed as well as a connected one.
		if (_roomWaitingIn != null)
		{
			_roomWaitingIn.MessageHandlers -= OnMessage;
			_roomWaitingIn.Disconnect();
			_roomWaitingIn = null;

			_connected = false;
		}

		if (_roomSearch != null)
		{
			// The pending search is only forgotten; no call is made on it.
			_roomSearch = null;
		}
	}

	public void
	Reconnect				()
	{
		// Disconnect dropped the search and the room, so a new search starts here.
		_disconnected = false;
		// This avoids starting a second search while one is still pending or a room is held.
		if (_roomSearch == null && _roomWaitingIn == null)
		{
			SearchForRooms();
		}
	}

	private void										
	OnMessage					(object sender, PlayerIOClient.Message message)
	{
		// Messages that arrive before Update confirms the connection are dropped.
		if (_connected)
		{
			_matchMakingParent.LockHandler.HandlePartitionMessage(this, message);
		}
	}

	private System.Collections.Generic.Dictionary<string, string>
	GetPlayerJoinData			()
	{
		System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
		data.Add("Id", _matchMakingParent.PlayerId);
		data.Add("Rating", _matchMakingParent.PlayerRating.ToString());
		// Queue join time is sent as its Ticks count in text form.
		data.Add("QueueTime", _matchMakingParent.TimeJoinedQueue.Ticks.ToString());
		return data;
	}

	private System.Collections.Generic.Dictionary<string, string>
	GetCreateRoomData			()
	{
		System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
		data.Add("Platform", ((int)ServerAPI_Connection.GamePartition).ToString());
		data.Add("Release", Game.Instance.ReleaseVerionMajorMinor);
		data.Add("Data", BattleDataCRC.DataCRC.ToString());
		data.Add("Partition", _partition.ToString());
        // RoomJoinRate reads this value back from listed rooms, so each room's weighting counts
        // one extra player.
        data.Add("JoinRate", "1");
		return data;
	}

	private System.Collections.Generic.Dictionary<string, string> GetRoomSearchData()
	{
		// This matches the create data except JoinRate, so only rooms with the same platform,
		// release, data CRC and partition are listed.
		System.Collections.Generic.Dictionary<string, string> data = new System.Collections.Generic.Dictionary<string, string>();
		data.Add("Platform", ((int)ServerAPI_Connection.GamePartition).ToString());
		data.Add("Release", Game.Instance.ReleaseVerionMajorMinor);
		data.Add("Data", BattleDataCRC.DataCRC.ToString());
		data.Add("Partition", _partition.ToString());
		return data;
	}

	private void						
	SearchForRooms				()
	{
		_searchAttempt++;
		// At most 100 rooms are returned.
		_roomSearch = ServerAPI_Multiplayer.ListRooms("MatchMaking", GetRoomSearchData(), 100);
	}

	private void						
	EvaluateRoomJoin			(PlayerIOClient.RoomInfo[] currentRoomList)
	{
		//Find out total player and player rate.
		float totalJoinRate = 0;
		int totalPlayers = 0;

		System.Collections.Generic.Dictionary<int, int> roomWeighting = new System.Collections.Generic.Dictionary<int, int>();
		int highestRoomIndex = -1;

		int weightTotal = 0;

		for (int index = 0; index < currentRoomList.Length; index++)
		{
			int listedRoomIndex = GetRoomIndex(currentRoomList[index]);
			// Rooms whose id does not end in a number are ignored.
			if (listedRoomIndex < 0)
			{
				continue;
			}

			int playerCount = currentRoomList[index].OnlineUsers;
			float joinRate = RoomJoinRate(currentRoomList[index]);
			int totalWeightedPlayers = playerCount + (int)joinRate;
			totalPlayers += playerCount;
			totalJoinRate += joinRate;

			highestRoomIndex = UnityEngine.Mathf.Max(highestRoomIndex, listedRoomIndex);

			// Example: 7 online users plus a join rate of 1 gives weight 12; a room at 20 or more
			// gets weight 0.
			roomWeighting[listedRoomIndex] = UnityEngine.Mathf.Max(20 - totalWeightedPlayers, 0);
			weightTotal += roomWeighting[listedRoomIndex];
		}

		int totalWaitingPlayers = (int)(totalPlayers + totalJoinRate);
		// Example: 45 waiting players give 45 / 20 + 1 = 3 rooms; indices above the highest listed
		// room get the full weight of 20.
		int totalRoomCount = totalWaitingPlayers / 20 + 1;
		for (int newIndex = highestRoomIndex + 1; newIndex < totalRoomCount; newIndex++)
		{
			roomWeighting[newIndex] = 20;
			weightTotal+=20;
		}

		int roomIndex = 0;
		if (weightTotal == 0)
		{
			// With all weights zero, the upper bound is excluded, so the pick is 0 to
			// totalRoomCount - 2, and 0 when totalRoomCount is 1.
			roomIndex = UnityEngine.Random.Range(0, totalRoomCount - 1);
		}
		else
		{
			// Random.Range(int,int) excludes its upper bound, so the pick lies in 0..weightTotal-1.
			int randomChoice = UnityEngine.Random.Range(0, weightTotal);
			// Subtract weights in index order, up to the highest listed room, until the draw goes
			// negative. Indices missing from roomWeighting subtract nothing, so they are never
			// chosen.
			for (int wIndex = 0; wIndex < UnityEngine.Mathf.Max(totalRoomCount, highestRoomIndex + 1); wIndex++)
			{
				int weight;
				if (roomWeighting.TryGetValue(wIndex, out weight))
				{
					randomChoice -= weight;
				}
				if (randomChoice < 0)
				{
					roomIndex = wIndex;
					break;
				}
			}
		}

		// GetRoomIndex reads the room index back from the last underscore-separated token of this
		// id.
		string id = Game.Instance.ReleaseVerionMajorMinor + "_" +
			BattleDataCRC.DataCRC.ToString("X4") + "_" +
			((int)ServerAPI_Connection.GamePartition).ToString() + "_" + _partition.ToString() + "_" + roomIndex.ToString();

		// A release such as "1.2" becomes "1_2" in the id.
		id = id.Replace('.', '_');

		_roomWaitingIn = ServerAPI_Multiplayer.CreateOrJoinRoom("MatchMaking",
			id,
			GetCreateRoomData(), GetPlayerJoinData());

		// Update then watches this room's state until it is connected or fails.
		_roomWaitingIn.MessageHandlers += OnMessage;
	}

	private int
	GetRoomPartition				(PlayerIOClient.RoomInfo roomData)
	{
		// int.Parse throws when the value is not an integer.
		return int.Parse(roomData.RoomData["Partition"], System.Globalization.CultureInfo.InvariantCulture);
	}

	private float
	RoomJoinRate					(PlayerIOClient.RoomInfo roomData)
	{
		// Parsing with the invariant culture keeps a value such as "1.5" independent of the local
		// number format.
		return float.Parse(roomData.RoomData["JoinRate"], System.Globalization.CultureInfo.InvariantCulture);
	}

	private int
	GetRoomIndex					(PlayerIOClient.RoomInfo roomData)
	{
		string[] tokens = roomData.Id.Split('_');
		int roomIndex;
		// Example: an id ending "_3" gives 3, while a non-numeric last token gives -1.
		if (!int.TryParse(tokens[tokens.Length - 1], System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out roomIndex))
		{
			return -1;
		}
		return roomIndex;
	}
}
