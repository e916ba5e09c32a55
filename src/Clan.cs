using System;

public class ClanPermissions
{
    public ClanPermissions()
    {
    }

    /// <summary>
    /// Lower ranks are higher in the hierarchy, so "&lt;= Elder" lets in Elder and everyone above.
    /// </summary>
    public static bool CanModifyMembers()
    {
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank <= ClanMember_Parser.ClanMemberTypes.Elder)
        {
            return true;
        }

        return false;
    }

    public static bool CanModifyProperties()
    {
        // Requires CoLeader or above; players without member info get false.
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank <= ClanMember_Parser.ClanMemberTypes.CoLeader)
        {
            return true;
        }

        return false;
    }

    public static bool IsLeader()
    {
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo != null && Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank == ClanMember_Parser.ClanMemberTypes.Leader)
        {
            return true;
        }

        return false;
    }

    public static bool CanModifyRanks(Player playerToModify)
    {
        // Both clan references being equal and non-null means the same clan; the acting member
        // must be Elder or above and strictly outrank the target, so equal ranks cannot change
        // each other.
        if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan == playerToModify.Clan &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.Clan != null &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank <= ClanMember_Parser.ClanMemberTypes.Elder &&
            Singleton<PlayerManager>.Instance.DefaultPlayer.ClanMemberInfo.MemberRank < playerToModify.ClanMemberInfo.MemberRank)
        {
            return true;
        }

        return false;
    }
}

/// <summary>
/// Polls the player's ClanMembers record, at most once per interval, while membership is unknown or
/// out of date.
/// </summary>
public class ClanStatusChecker
{
    private DateTime _requestTime;
    private float _secondsBetweenRequests;

    private StorageCache _membershipInfo;
    
    public ClanStatusChecker()
    {
        _secondsBetweenRequests = 60f;
        // Zero ticks marks "never requested", so the first Update sends a request at once.
        _requestTime = new DateTime(0);
    }

    public void Update()
    {
        if(RequiresUpdate)
        {
            DateTime currentTime = ServerAPI_Time.Now;

            // Example: a request at 12:00:00 allows the next one from 12:01:00 with the 60 second
            // interval.
            bool refreshTimeHasElapsed = _requestTime.Ticks == 0 || (currentTime - _requestTime).TotalSeconds >= _secondsBetweenRequests;

            // A finished load is used before a new request can replace it; an error drops the
            // result and waits for the next interval.
            if(_membershipInfo != null)
            {
                if(_membershipInfo.State == ServerAPI_Storage.State.Loaded)
                {
                    // A missing record counts as no clan, that is, an empty id.
                    ClanMemberLoaded(_membershipInfo.DatabaseObject == null ? string.Empty : _membershipInfo.DatabaseObject.GetString("Clan", string.Empty));
                    _membershipInfo = null;
                }
                else if (_membershipInfo.State == ServerAPI_Storage.State.Error)
                {
                    _membershipInfo = null;
                }
            }
            
            // A new request overwrites any load still in progress.
            if( refreshTimeHasElapsed)
            {
                if( Singleton<PlayerManager>.Instance.DefaultPlayer != null)
                {
                    _membershipInfo = ServerAPI_Storage.LoadData("ClanMembers", Singleton<PlayerManager>.Instance.DefaultPlayer.Id);
                    _requestTime = currentTime;
                }
            }
        }
    }

    public void Reset()
    {
        _membershipInfo = null;
        // Setting the time to now instead of zero puts off the next request by a full interval.
        _requestTime = ServerAPI_Time.Now;
    }

    private bool RequiresUpdate
    {
        get
        {
            // if we are not in a clan, we need updates.
            if (Singleton<PlayerManager>.Instance.DefaultPlayer == null || Singleton<PlayerManager>.Instance.DefaultPlayer.Clan == null)
            {
                return true;
            }

            // A clan id that differs from the stored id means a change has not been handled yet.
            if (Singleton<PlayerManager>.Instance.DefaultPlayer.Clan.Information.Id != Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerClanData.LastClanId)
            {
                return true;
            }

            return false;
        }
    }

    private void ClanMemberLoaded(string clanId)
    {
        string currentClan = Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerClanData.LastClanId;

        // A switch straight from one clan to another fires neither event, though the stored id is
        // still updated.
        if (currentClan != clanId)
        {
            if (string.IsNullOrEmpty(clanId) && !string.IsNullOrEmpty(currentClan))
            {
                Singleton<PlayerClanState>.Instance.ClanLeft();
            }
            else if (!string.IsNullOrEmpty(clanId) && string.IsNullOrEmpty(currentClan))
            {
                Singleton<PlayerClanState>.Instance.JoinClan(clanId);
            }

            Singleton<PlayerManager>.Instance.DefaultPlayer.PlayerClanData.LastClanId = clanId;
        }
    }

    private void Refresh()
    {        
        // Get a fresh copy from the server
        string Id = Singleton<PlayerManager>.Instance.DefaultPlayer.Id;
        _membershipInfo = ServerAPI_Storage.CreateOrLoadData("ClanMembers", Id);
    }
}
