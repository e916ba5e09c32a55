using UnityEngine;
using System;
using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// Holds every loaded offer group in load order; lookups are linear scans, so the first group with
/// a matching id or IAP id wins.
/// </summary>
public class GameData_SpecialOffers : GameData<GameData_SpecialOffers>
{
	//Internal
	private List<SpecialOffersGroup> _specialOffersGroups = new List<SpecialOffersGroup>();
	//------------------------------------------------------------------------------------//

	//---------------------------------- IGameData Methods ----------------------//

	public GameData_SpecialOffers()
	{
	}
	
	public override string TableId()
	{
		return "SpecialOffers";
	}

	public override void Clear()
	{
        _specialOffersGroups.Clear();
	}
	
	public override void LoadEntry()
	{
		// Rows with no OfferType are treated as one-off IAP offers.
		OfferTypes offerType = GetEnum("OfferType",OfferTypes.OneOffIAP);

		SpecialOffersGroup group = new SpecialOffersGroup();

		group.Id = GetString("OfferGroup");
		group.OfferType = offerType;

		if(offerType == OfferTypes.OneOffIAP)
		{
			// DateTime.MinValue marks "no epoch", which keeps these groups out of
			// FindApplicableOffer's timed search.
			group.Epoch = DateTime.MinValue;
			group.RepeatPeriod = TimeSpan.MinValue;
			group.ActivePeriod = TimeSpan.MinValue;
			group.ChanceOfRandomBeingLatestUnlocked = 0.0f;
			group.TimerString = 0;
		}
		else if(offerType == OfferTypes.Seasonal)
		{
			group.Epoch = DateTime.MinValue;
			group.ActiveSeason = GetString("UnlockSeason");
			group.RepeatPeriod = TimeSpan.MinValue;
			group.ActivePeriod = TimeSpan.MinValue;
			group.ChanceOfRandomBeingLatestUnlocked = 0.0f;
			group.TimerString = StringUID.GenerateUID(GetString("TimerString"));
		}
		else if(offerType == OfferTypes.CardPromotion)
		{
			group.Epoch = GetDateTime("Epoch");
			group.RepeatPeriod = TimeSpan.MinValue;
			group.ActivePeriod =  TimeSpan.FromDays(GetFloat("ActivePeriod",2.0f));
			group.ChanceOfRandomBeingLatestUnlocked = 0.0f;
			group.TimerString = StringUID.GenerateUID(GetString("TimerString"));
		}
		else
		{
			group.Epoch = GetDateTime("Epoch");
			// Fractional days are allowed, e.g. 14.0 repeats every two weeks and 2.0 keeps each
			// window open for 48 hours.
			group.RepeatPeriod = TimeSpan.FromDays(GetFloat("RepeatPeriod",14.0f));
			group.ActivePeriod = TimeSpan.FromDays(GetFloat("ActivePeriod",2.0f));
			group.ChanceOfRandomBeingLatestUnlocked = GetFloat("ChanceOfRandomBeingLatestUnlocked",0.0f);
			group.TimerString = StringUID.GenerateUID(GetString("TimerString"));
		}
		
		group.StringTable = LocalisationManager.Instance.GetTable(StringUID.GenerateUID(GetString("StringTable")));
		
		//Load our individual item entries
		group.Items = new SpecialOffersItem[NumLevels];
		// Each parsing level of the entry becomes one item; the parser is reset to level 0
		// afterwards so later reads see the base level.
		for(int itemIndex = 0; itemIndex < NumLevels; itemIndex++)
		{
			//Initialise our data
			SetParsingLevel(itemIndex);
			group.Items[itemIndex] = new SpecialOffersItem();
			group.Items[itemIndex].Group = group;
			group.Items[itemIndex].Id = GetString("Ident");
			group.Items[itemIndex].IAPId = GetString("IAP");
			group.Items[itemIndex].RewardedCrate = GetString("RewardedCrate");
			group.Items[itemIndex].InitiallyAvailable = GetBool("InitiallyAvailable");
			group.Items[itemIndex].TitleString = StringUID.GenerateUID(GetString ("TitleStringId"));
			group.Items[itemIndex].DescriptionString = StringUID.GenerateUID(GetString ("DescriptionStringId"));
			group.Items[itemIndex].UpsellString = StringUID.GenerateUID(GetString ("UpsellStringId"));
			group.Items[itemIndex].UpsellSoldOutString = StringUID.GenerateUID(GetString ("UpsellSoldOutStringId"));

			group.Items[itemIndex].Reward1StringTable = LocalisationManager.Instance.GetTable(StringUID.GenerateUID(GetString("Reward1StringTable")));
			group.Items[itemIndex].Reward1String = StringUID.GenerateUID(GetString("Reward1StringId"));

			group.Items[itemIndex].RewardArt = new List<string>();

			//Iterate through rewards
			for(int reward=1; (HasValue("Reward" + reward + "Art")); reward++)
			{
				group.Items[itemIndex].RewardArt.Add("3D/Models/" + GetString("Reward" + reward + "Art"));
			}
		}

		//Reset to default
		SetParsingLevel(0);

		//Add our group
		_specialOffersGroups.Add(group);
	}
	
	//---------------------------------- IGameData Methods Ends ----------------------//

	public SpecialOffersGroup GetGroup(string Id)
	{
		// An empty id returns null without logging a warning.
		if(Id != string.Empty)
		{
			for(int i=0; i<_specialOffersGroups.Count; i++)
			{
				if(_specialOffersGroups[i].Id == Id)
				{
					return _specialOffersGroups[i];
				}
			}
			
			//We found nothing, warn once in the Log
			Debug.LogWarning("Failed to find SpecialOffersGroup " + Id);
		}
		
		return null;
	}

	/// <summary>
	/// Returns null when no item matches; an empty or null iapId can match items loaded without an
	/// IAP value.
	/// </summary>
	public SpecialOffersItem GetItemByIAPId(string iapId)
	{
		for(int i=0; i<_specialOffersGroups.Count; i++)
		{
			SpecialOffersGroup group = _specialOffersGroups[i];
			for(int itemIndex=0; itemIndex<group.Items.Length; itemIndex++)
			{
				if(group.Items[itemIndex].IAPId == iapId)
				{
					return group.Items[itemIndex];
				}
			}
		}
		
		return null;
	}

	
	//------------------------------ Enums ----------------------------//
	
	public enum OfferTypes
	{ 
		OneOffIAP,
		TimedOneOffPurchase,
		TimedCratePurchase,
		Seasonal,
		CardPromotion
	};
	
	public int NumGroups
	{
		get { return _specialOffersGroups.Count; }
	}
	
	public SpecialOffersGroup GetGroup(int index)
	{
		return _specialOffersGroups[index];
	}
	
	/// <summary>
	/// Finds the card promotions.
	/// </summary>
	/// <returns><c>true</c>, if card promotions were modified.</returns>
	/// <param name="playerData">Player data.</param>
	public bool FindCardPromotions(SpecialOffersPlayerData playerData)
	{
		// Reports whether the card list changed so the caller knows when to persist it.
		bool hasModified = false;
		
		if(playerData.CardItems == null)
		{
			playerData.CardItems = new List<SpecialOffersItem>();
		}
		
		//Remove outdated items
		for(int i= playerData.CardItems.Count-1; i >= 0; i--)
		{
			SpecialOffersGroup group = playerData.CardItems[i].Group;
			// The window is half-open: active from Epoch up to, but not including, Epoch plus
			// ActivePeriod.
			if((ServerAPI_Time.Now >= group.Epoch) && (ServerAPI_Time.Now - group.Epoch < group.ActivePeriod )) //We're in our epoch and time period
			{
				//Nothing to do
			}
			else
			{
				hasModified = true;
				playerData.CardItems.RemoveAt(i);
			}
		}
		
		//Add any new groups
		for(int i=0; i<_specialOffersGroups.Count; i++)
		{
			SpecialOffersGroup group = _specialOffersGroups[i];
			
			if((group.OfferType != OfferTypes.CardPromotion) ||  //Not a card promotion
			   (!(ServerAPI_Time.Now >= group.Epoch && ServerAPI_Time.Now - group.Epoch < group.ActivePeriod)) || //Time has already elapsed for this event
			   (playerData.CardItems.Contains(group.Items[0]))) //We already have one of these
			{
				//Do nothing
			}
			else
			{
				hasModified = true;
				playerData.CardItems.AddRange(group.Items);
				for(int itemIndex = 0; itemIndex < group.Items.Length; itemIndex++)
				{
					// Newly added card items start with a purchase count of zero.
					playerData.SetDynamicPurchased(group.Items[itemIndex], 0 );
				}
			}
		}
		
		return hasModified;
	}
	
	/// <summary>
	/// Finds the seasonal offers.
	/// </summary>
	/// <param name="playerData">Player data.</param>
	/// <param name="seasonId">Season identifier.</param>
	public void FindSeasonalOffers(SpecialOffersPlayerData playerData, string seasonId)
	{
		// The seasonal list is rebuilt from scratch each call, so offers from a previous season
		// are dropped.
		if(playerData.SeasonalItems == null)
		{
			playerData.SeasonalItems = new List<SpecialOffersItem>();
		}else
		{
			playerData.SeasonalItems.Clear();
		}
		
		for(int i=0; i<_specialOffersGroups.Count; i++)
		{
			SpecialOffersGroup group = _specialOffersGroups[i];
			
			if(group.OfferType == OfferTypes.Seasonal && group.ActiveSeason == seasonId) //Only seasonal offers in this case
			{
				playerData.SeasonalItems.AddRange(group.Items);
			}
		}
		
		playerData.ActivePromotionalSeason = seasonId;
	}
	
	//Returns true if a group is available this time period that player hasn't already unlocked
	
	public bool FindApplicableOffer(SpecialOffersPlayerData playerData, out SpecialOffersItem item, out DateTime startTime)
	{
		SpecialOffersGroup latestGroup = null;
		DateTime latestGroupEpoch = DateTime.MinValue;
		
		//Find our latest group
		for(int groupIndex=0; groupIndex<_specialOffersGroups.Count; groupIndex++)
		{
			SpecialOffersGroup group = _specialOffersGroups[groupIndex];
			
			if(group.Epoch != DateTime.MinValue &&
				(group.OfferType == OfferTypes.TimedCratePurchase || group.OfferType == OfferTypes.TimedOneOffPurchase))
			{
				// Rounds the current time down to the start of the current repeat window. With a
				// 14 day period, a 2 day active period and now 31 days after the epoch, numPeriods
				// is 2 and the window starts on day 28 and ends on day 30, so the group is
				// skipped.
				TimeSpan diff = TimeManager.Now - group.Epoch;
				// A zero RepeatPeriod would divide by zero here; timed groups default to 14 days.
				long numPeriods = (diff.Ticks / group.RepeatPeriod.Ticks);
				DateTime groupStart = group.Epoch + TimeSpan.FromTicks(group.RepeatPeriod.Ticks * numPeriods);
				// When several windows are open, the most recently started one wins; a group whose
				// epoch is still to come has no open window.
				if(groupStart > latestGroupEpoch && TimeManager.Now >= groupStart && TimeManager.Now < (groupStart + group.ActivePeriod))
				{
					latestGroup = group;
					latestGroupEpoch = groupStart;
				}
			}
		}
		
		item = null;
		startTime = latestGroupEpoch;
		
		// Before its first epoch the integer division rounds toward zero, so groupStart becomes
		// the epoch itself, which is still in the future; the loop above passes over it.
		if(latestGroup != null && TimeManager.Now >= startTime)
		{
			//Find all of the items that are available but haven't been purchased
			List<SpecialOffersItem> availableItems = playerData.GetAvailableButNotPurchased(latestGroup);
			
			//Return a random item from that list (if there are available items)
			if(availableItems.Count > 0)
			{
				if(playerData.LastUnlockedItem != null &&
				   availableItems.Contains(playerData.LastUnlockedItem) &&
				   UnityEngine.Random.Range(0.0f,1.0f) <= latestGroup.ChanceOfRandomBeingLatestUnlocked)
				{
					item = playerData.LastUnlockedItem;
				}
				else
				{
					// The integer overload of Range excludes the maximum, so the index always
					// stays within the list.
					int randomIndex = UnityEngine.Random.Range(0,availableItems.Count);
					item = availableItems[randomIndex];
				}
				
				return true;
			}
		}
		
		return false;
	}

}
