/*
 * Exposes one crate to the data-bound UI as labels, sprite names, named states and callable
 * functions, registered under the "Crate" category. A GUICrate shows either a shop CrateDefinition
 * or a PendingCrate held in a player slot. When both are set, the pending crate's definition wins
 * for most lookups. Label, state and model callbacks read the current arena's CrateArenaData to
 * fill quantities. The function callback checks the definition's CRC before opening, collecting or
 * buying, then hands off to CrateManager, GUIPlayerPurchase and AudioManager.
 */
using UnityEngine;

public class GUICrate : UIMappings
{
	#region Constants

	public const string MappingCategory = "Crate";
	/// <summary>
	/// String ids for the localisation table of crate names and for the format strings used by the
	/// quantity labels, each hashed once when the class loads.
	/// </summary>
	public static readonly int _sCrateNames = StringUID.GenerateUID("CrateNames");
	static readonly int _sSuppliesQuantity = StringUID.GenerateUID("Crate_SuppliesQuantity");
	static readonly int _sTotalCardQuantity = StringUID.GenerateUID("Crate_TotalCardQuantity");
	static readonly int _sRareCardQuantity = StringUID.GenerateUID("Crate_RareCardQuantity");
	static readonly int _sEpicCardQuantity = StringUID.GenerateUID("Crate_EpicCardQuantity");
	static readonly int _sLegendaryCardQuantity = StringUID.GenerateUID("Crate_LegendaryCardQuantity");

	#endregion
	#region Static Methods

	/// <summary>
	/// Registers a fresh instance under MappingCategory so the UI can resolve crate mappings; the
	/// GUICrate instances served in lists are created by GUICrateManager.
	/// </summary>
	public static void RegisterUIMappings()
	{
		GUICrate crate = new GUICrate();
		crate.RegisterMappings(MappingCategory);
	}

	#endregion

	/// <summary>
	/// Kept by CollectCrate so the world model can still be looked up once both the shop and
	/// pending crates are null; cleared by ClearCollectCrate.
	/// </summary>
	private PendingCrate _collectingCrate = null;
	private CrateDefinition _shopCrate = null;
	private PendingCrate _pendingCrate = null;
	/// <summary>
	/// Localisation key for the Name label, hashed from the current definition's Id; the
	/// PendingCrate setter resets it to 0 when cleared.
	/// </summary>
	private int _displayId = 0;

	/// <summary>
	/// Each Add call binds an enum to its callback. The state table holds one value set per
	/// CrateStates member in enum order: the first entry lists the five pending-crate states and
	/// the other four use BooleanStates.
	/// </summary>
	public GUICrate() : base()
	{
		AddLabels(typeof(Labels), GetLabel, null);
		AddSprites(typeof(Models), GetModel);
		AddStates(typeof(CrateStates), new string[][] {new string[] { "OpeningOther", "ReadyToOpen", "Opening", "ReadyToCollect", "Empty" }, BooleanStates, BooleanStates, BooleanStates, BooleanStates}, GetCrateState);
		AddFunctions(typeof(Function), ExecuteCrateFunction);
	}

    /// <summary>
    /// A pending crate takes precedence over the shop definition. Setting null leaves _displayId
    /// unchanged.
    /// </summary>
    public CrateDefinition CrateDefinition
    {
        get
        {
            if (null != _pendingCrate)
            {
                return _pendingCrate.CrateType;
            }

            return _shopCrate;
        }

        set
        {
            _shopCrate = value;
            if (null != _shopCrate)
            {
                _displayId = StringUID.GenerateUID(_shopCrate.Id);
            }
        }
    }

	/// <summary>
	/// Falls back to the default player's current arena when no pending crate is set, so a shop
	/// crate's quantities follow the player's progress.
	/// </summary>
	public int ArenaLevel
    {
        get
        {
            if (null != _pendingCrate)
            {
                return _pendingCrate.Arena;
            }

            return Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.Arena;
        }
    }

    CrateArenaData ArenaData
    {
        get
        {
            // Arena levels are 1-based and the arena data index is 0-based, so arena 1 reads entry
            // 0. Callers check CrateDefinition for null first, since this dereferences it.
            return CrateDefinition.GetCrateArenaData(ArenaLevel - 1);
        }
    }

    public PendingCrate PendingCrate
    {
        get
        {
            return _pendingCrate;
        }
        set
        {
            // Assigning first matters: CrateDefinition then resolves to this pending crate's type
            // when the display id is hashed. Clearing resets the id to 0 even if a shop definition
            // is still set.
            _pendingCrate = value;

            if (null != _pendingCrate)
            {
                _displayId = StringUID.GenerateUID(CrateDefinition.Id);
            }
            else
            {
                _displayId = 0;
            }
        }
    }

	#region LabelEnums

	enum Labels
	{
		Id,
		Name,
		Level,
		ArenaName,
		TimeRemaining,
		PurchaseCost,
		PurchaseHurryCost,
		SuppliesQuantity,
		TotalCardQuantity,
		RareCardQuantity,
		EpicCardQuantity,
		LegendaryCardQuantity,
	}

	#endregion

	#region SpriteEnums

	enum Models
	{
		CrateModel,
        WorldModel,
	}

	#endregion
	#region StateEnums

	enum CrateStates
	{
		PendingCrateState,
		RareCardState,
		EpicCardState,
		LegendaryCardState,
		SuppliesState,
	}

	#endregion

	#region Functions

	enum Function
	{
		Open,
		Collect,
		Purchase,
		PurchaseHurry,
		Select,
	}

	#endregion

	#region Get Mapping Callbacks

	/// <summary>
	/// Returns the text for one Labels member, or an empty string when the crate it needs is
	/// absent.
	/// </summary>
	private string GetLabel(int label)
	{
		string returnString = string.Empty;

		switch ((Labels)label)
		{
			case Labels.Id:
				{
                    // Unlike CrateDefinition, the Id label checks the shop crate before the
                    // pending one.
                    if (null != _shopCrate)
                    {
                        returnString = _shopCrate.Id;
                    }
                    else if (null != _pendingCrate)
                    {
                        returnString = _pendingCrate.CrateType.Id;
                    }
				}
				break;

			case Labels.Name:
				{
					returnString = Singleton<LocalisationManager>.Instance.GetTable(_sCrateNames).GetString(_displayId);
				}
				break;

			case Labels.Level:
				{
					returnString = ArenaLevel.ToString();
				}
				break;

			case Labels.ArenaName:
				{
                    GUIArena arena = GUIArenaManager.Instance.GetArena(ArenaLevel);

					if ( null != arena )
					{
						returnString = arena.ArenaName;
					}
				}
				break;

			case Labels.TimeRemaining:
				{
					if (null != _pendingCrate)
					{
						// An opening crate shows its countdown; one not yet started shows the full
						// open duration of its type.
						if (_pendingCrate.Opening)
						{
							returnString = GUIString.GetFormattedTime(_pendingCrate.TimeTillOpen);
						}
						else
						{
							returnString = GUIString.GetFormattedTime(_pendingCrate.CrateType.OpenDuration);
						}
					}
				}
				break;

			case Labels.PurchaseHurryCost:
				{
                    if (null != _pendingCrate)
					{
						// The hurry cost comes from the remaining time through the gold cost
						// curve, the same amount PurchaseHurry charges.
						int cost = CurveData<CurveData_TimeGoldCost>.Instance.GetTimeCostInGold(_pendingCrate.TimeTillOpen);
						returnString = GUIString.CommaDelimit(cost);
					}
				}
				break;

			case Labels.PurchaseCost:
				{
					if (null != CrateDefinition)
					{
						// The price uses the default player's arena rather than ArenaLevel, the
						// same arena the Purchase function charges for.
						returnString = GUIString.CommaDelimit(CrateDefinition.GetPurchaseCost(Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.Arena));
					}
				}
				break;

			case Labels.SuppliesQuantity:
				{
					if (null != CrateDefinition)
					{
						// Passes the supplies minimum and maximum for the current arena, each
						// comma-delimited, into the format string.
						returnString = GUIString.FormatString(_sSuppliesQuantity, GUIString.CommaDelimit(ArenaData.SuppliesMin), GUIString.CommaDelimit(ArenaData.SuppliesMax));
					}
				}
				break;

			case Labels.TotalCardQuantity:
				{
					if (null != CrateDefinition)
					{
                        // Only the minimum total card count is shown.
                        int count = ArenaData.TotalMinCards;
						returnString = GUIString.FormatString(_sTotalCardQuantity, GUIString.CommaDelimit(count) );
					}
				}
				break;

			case Labels.RareCardQuantity:
				{
					if (null != CrateDefinition)
					{
						returnString = GUIString.FormatString(_sRareCardQuantity, GUIString.CommaDelimit(ArenaData.DisplayRareMin) );
					}
				}
				break;

			case Labels.EpicCardQuantity:
				{
					if (null != CrateDefinition)
					{
						returnString = GUIString.FormatString(_sEpicCardQuantity, GUIString.CommaDelimit(ArenaData.DisplayEpicMin));
					}
				}
				break;

			case Labels.LegendaryCardQuantity:
				{
					if (null != CrateDefinition)
					{
						returnString = GUIString.FormatString(_sLegendaryCardQuantity, GUIString.CommaDelimit(ArenaData.DisplayLegendaryMin));
					}
				}
				break;
		}

		return returnString;
	}

	/// <summary>
	/// Returns the state name for one CrateStates member. The card and supplies states are
	/// "Enabled" only when the arena minimum is above zero. For example, a DisplayEpicMin of 0
	/// gives "Disabled".
	/// </summary>
	private string GetCrateState(int state)
	{
		string returnString = string.Empty;

		switch ((CrateStates)state)
		{
			case CrateStates.PendingCrateState:
				{
					if (null != _pendingCrate)
					{                        
						// CanOpen is checked before Opening, so a crate whose timer has finished
						// reports ReadyToCollect even while it is still flagged as opening.
						if (_pendingCrate.CanOpen)
						{
							returnString = "ReadyToCollect";
						}
						else if (_pendingCrate.Opening)
						{
							returnString = "Opening";
						}
						else
						{
							returnString = "ReadyToOpen";
                            // An idle crate becomes OpeningOther when any slot holds a crate that
                            // is opening with time left, so the UI can tell that another slot's
                            // timer is already running.
                            for (int i = 0; i < PlayerData.NumCrates; i++)
                            {
                                if (null != Singleton<CrateManager>.Instance.PlayerData.CrateSlots[i])
                                {
                                    if (Singleton<CrateManager>.Instance.PlayerData.CrateSlots[i].Opening && 
                                        Singleton<CrateManager>.Instance.PlayerData.CrateSlots[i].TimeTillOpen > 0)
                                    {
                                        returnString = "OpeningOther";
                                    }
                                }
                            }
						}
					}
					else
					{
						returnString = "Empty";
					}
				}
				break;
			case CrateStates.LegendaryCardState:
				{
					if (null != CrateDefinition)
					{
						returnString = ArenaData.DisplayLegendaryMin <= 0 ? "Disabled" : "Enabled";
					}
					else
					{
						returnString = "Disabled";
					}
				}
				break;
			case CrateStates.EpicCardState:
				{
					if (null != CrateDefinition)
					{
						returnString = ArenaData.DisplayEpicMin <= 0 ? "Disabled" : "Enabled";
					}
					else
					{
						returnString = "Disabled";
					}
				}
				break;

			case CrateStates.RareCardState:
				{
					if (null != CrateDefinition)
					{
						returnString = ArenaData.DisplayRareMin <= 0 ? "Disabled" : "Enabled";
					}
					else
					{
						returnString = "Disabled";
					}
				}
				break;

			case CrateStates.SuppliesState:
				{
					if (null != CrateDefinition)
					{
						returnString = ArenaData.SuppliesMin <= 0 ? "Disabled" : "Enabled";
					}
					else
					{
						returnString = "Disabled";
					}
				}
				break;
		}

		return returnString;
	}

	/// <summary>
	/// Returns art and world model names from the definition. For WorldModel it falls back to the
	/// crate being collected when no definition is set.
	/// </summary>
	private string GetModel(int model)
	{
		string returnString = string.Empty;

		switch ((Models)model)
		{
			case Models.CrateModel:
				{
					if (null != CrateDefinition)
					{
						returnString = CrateDefinition.CrateArt;
					}
				}
				break;
            case Models.WorldModel:
                {
                    if (null != CrateDefinition)
                    {
                        returnString = CrateDefinition.WorldModel;
                    }
                    else if(null != _collectingCrate)
                    {
                        returnString = _collectingCrate.CrateType.WorldModel;
                    }
                }
                break;
		}

		return returnString;
	}

	/// <summary>
	/// Dispatches UI functions. Open, Collect, Purchase and PurchaseHurry each check the
	/// definition's CRC first and show a PlayerDataFailedToSave connection issue when the check
	/// fails.
	/// </summary>
	private void ExecuteCrateFunction(int function)
	{
		switch ((Function)function)
		{
			case Function.Collect:
				{
					if (null != _pendingCrate)
					{
						CollectCrate();
					}
				}
				break;

			case Function.Open:
				{
					if (null != _pendingCrate)
					{
						// CrateDefinition here is the pending crate's type, since a pending crate
						// takes precedence.
						if (CrateDefinition.ValidateCRC())
						{
							_pendingCrate.StartOpening();
						}
						else
						{
							Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToSave, "Invalid crate memory CRC");
						}
					}
				}
				break;

			case Function.Purchase:
				{
					if (null != CrateDefinition)
					{
						// Determine the cost in gold
						int gold = CrateDefinition.GetPurchaseCost( Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.Arena );
						if (CrateDefinition.ValidateCRC())
						{
							// Purchased runs as the success callback and generates the reward for
							// the default player's arena.
							GUIPlayerPurchase.Purchase(0, gold, Purchased, null);
						}
						else
						{
							Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToSave, "Invalid crate memory CRC");
						}
					}
				}
				break;

			case Function.PurchaseHurry:
				{
                    if (_pendingCrate != null)
					{
						// Charges the curve cost of the remaining time; on success, CollectCrate
						// runs without waiting for the timer.
						int gold = CurveData<CurveData_TimeGoldCost>.Instance.GetTimeCostInGold(_pendingCrate.TimeTillOpen);
						if (CrateDefinition.ValidateCRC())
						{
							GUIPlayerPurchase.Purchase(0, gold, CollectCrate, null);
						}
						else
						{
							Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToSave, "Invalid crate memory CRC");
						}
					}
				}
				break;
			case Function.Select:
				{
					// Hands this instance to the manager so the SelectedCrate list entry shows
					// this crate.
					GUICrateManager.Instance.SelectedCrate = this;
				}
				break;
		}
	}

	#endregion

	/// <summary>
	/// Called for every slot by GUICrateManager's ClearCrateCollect function.
	/// </summary>
	public void ClearCollectCrate()
	{
		_collectingCrate = null;
	}

	#region Crate Commands

	/// <summary>
	/// Remembers the pending crate before asking CrateManager to collect it, and switches the music
	/// to the OpenCrate state.
	/// </summary>
	private void CollectCrate()
	{
		if (CrateDefinition.ValidateCRC())
		{
			_collectingCrate = _pendingCrate;        
			AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.4f, 0.8f);
			Singleton<CrateManager>.Instance.CollectCrate(_pendingCrate);
		}
		else
		{
			Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToSave, "Invalid crate memory CRC");
		}
	}

	/// <summary>
	/// Success callback for Function.Purchase; the reward is generated from the definition and the
	/// default player's arena, with no slot crate involved.
	/// </summary>
	private void Purchased()
	{
		if (CrateDefinition.ValidateCRC())
		{
			AudioManager.Instance.SetMusic(AudioManager.MusicState.OpenCrate, true, AudioManager.FadeType.EarlyFade, 0.4f, 0.8f);
			Singleton<CrateManager>.Instance.GenerateReward(CrateDefinition, Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerRating.Arena, false);
		}
		else
		{
			Singleton<NetworkErrorHandling>.Instance.DisplayConnectionIssue(NetworkErrorHandling.ConnectionIssue.PlayerDataFailedToSave, "Invalid crate memory CRC");
		}
	}

	#endregion
}
