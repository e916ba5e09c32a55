using System;
using PlayerIOClient;

/// <summary>
/// Reads and writes the member entries of a stored clan: the clan object's "Members" array holds
/// one object per member with PlayerId, Rank (the ClanMember.Rank name), Rating and LastOnline.
/// </summary>
public static class ClanMember_Parser
{
    /// <summary>
    /// The member types under the names the permission checks use; the same values as ClanMember.Rank.
    /// </summary>
    public static class ClanMemberTypes
    {
        public const ClanMember.Rank Leader = ClanMember.Rank.Leader;
        public const ClanMember.Rank CoLeader = ClanMember.Rank.CoLeader;
        public const ClanMember.Rank Elder = ClanMember.Rank.Elder;
    }

    public const string MembersKey = "Members";
    public const string PlayerIdKey = "PlayerId";
    public const string RankKey = "Rank";
    public const string RatingKey = "Rating";
    public const string LastOnlineKey = "LastOnline";

    public static ClanMember Parse(DatabaseObject entry)
    {
        ClanMember.Rank rank;
        if (!TryParseRank(entry.GetString(RankKey, string.Empty), out rank))
        {
            rank = ClanMember.Rank.Member;
        }
        return new ClanMember(entry.GetString(PlayerIdKey, string.Empty), rank);
    }

    public static DatabaseObject CreateEntry(string playerId, ClanMember.Rank rank, int rating)
    {
        DatabaseObject entry = new DatabaseObject();
        entry.Set(PlayerIdKey, playerId);
        entry.Set(RankKey, rank.ToString());
        entry.Set(RatingKey, rating);
        return entry;
    }

    /// <summary>
    /// Accepts only the rank names ("Leader", "CoLeader", "Elder", "Member").
    /// </summary>
    public static bool TryParseRank(string rankName, out ClanMember.Rank rank)
    {
        rank = ClanMember.Rank.Member;
        if (string.IsNullOrEmpty(rankName) || !Enum.IsDefined(typeof(ClanMember.Rank), rankName))
        {
            return false;
        }
        rank = (ClanMember.Rank)Enum.Parse(typeof(ClanMember.Rank), rankName);
        return true;
    }

    /// <summary>
    /// The stored member array, empty when the clan has none.
    /// </summary>
    public static DatabaseArray GetEntries(DatabaseObject clanData)
    {
        DatabaseArray members = clanData.Contains(MembersKey) ? clanData.GetArray(MembersKey) : null;
        return members == null ? new DatabaseArray() : members;
    }

    public static DatabaseObject FindEntry(DatabaseObject clanData, string playerId)
    {
        DatabaseArray members = GetEntries(clanData);
        for (int i = 0; i < members.Count; ++i)
        {
            DatabaseObject entry = members.GetObject(i);
            if (entry != null && entry.GetString(PlayerIdKey, string.Empty) == playerId)
            {
                return entry;
            }
        }
        return null;
    }

    /// <summary>
    /// Stores the member array without the player's entry; false when they were not a member.
    /// </summary>
    public static bool RemoveEntry(DatabaseObject clanData, string playerId)
    {
        DatabaseArray members = GetEntries(clanData);
        DatabaseArray remaining = new DatabaseArray();
        bool removed = false;
        for (int i = 0; i < members.Count; ++i)
        {
            DatabaseObject entry = members.GetObject(i);
            if (entry != null && entry.GetString(PlayerIdKey, string.Empty) == playerId)
            {
                removed = true;
            }
            else if (entry != null)
            {
                remaining.Add(entry);
            }
        }
        clanData.Set(MembersKey, remaining);
        return removed;
    }

    public static void AddEntry(DatabaseObject clanData, DatabaseObject entry)
    {
        DatabaseArray members = GetEntries(clanData);
        DatabaseArray updated = new DatabaseArray();
        for (int i = 0; i < members.Count; ++i)
        {
            updated.Add(members.GetObject(i));
        }
        updated.Add(entry);
        clanData.Set(MembersKey, updated);
    }
}
