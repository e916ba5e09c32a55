using System.Collections.Generic;
using PlayerIOClient;

/// <summary>
/// The members of a clan as the client last read them from the stored clan.
/// </summary>
public class ClanMembers
{
    /// <summary>
    /// A clan takes no more members than this.
    /// </summary>
    public const int MaxClanMembers = 50;

    private readonly Clan _clan;
    private List<ClanMember> _members = new List<ClanMember>();

    public ClanMembers(Clan clan)
    {
        _clan = clan;
    }

    public int MaxMembers
    {
        get { return MaxClanMembers; }
    }

    public int Count
    {
        get
        {
            _clan.EnsureParsed();
            return _members.Count;
        }
    }

    public ClanMember GetLeader()
    {
        _clan.EnsureParsed();
        return _members.Find(IsLeader);
    }

    /// <summary>
    /// The player's membership, or null when they are not in this clan.
    /// </summary>
    public ClanMember GetMember(string playerId)
    {
        _clan.EnsureParsed();
        return FindMember(playerId);
    }

    /// <summary>
    /// Reads the stored member list. A member already known keeps their ClanMember object (its
    /// rank updated), so a player's ClanMemberInfo follows rank changes.
    /// </summary>
    internal void Parse(DatabaseObject clanData)
    {
        List<ClanMember> members = new List<ClanMember>();
        if (!clanData.GetBool("Disbanded", false))
        {
            DatabaseArray entries = ClanMember_Parser.GetEntries(clanData);
            for (int i = 0; i < entries.Count; ++i)
            {
                DatabaseObject entry = entries.GetObject(i);
                if (entry != null)
                {
                    ClanMember parsed = ClanMember_Parser.Parse(entry);
                    ClanMember known = FindMember(parsed.PlayerId);
                    if (known != null)
                    {
                        known.MemberRank = parsed.MemberRank;
                        members.Add(known);
                    }
                    else
                    {
                        members.Add(parsed);
                    }
                }
            }
        }
        _members = members;
    }

    private static bool IsLeader(ClanMember member)
    {
        return member.MemberRank == ClanMember.Rank.Leader;
    }

    /// <summary>
    /// The first of the members last read with the player id, or null.
    /// </summary>
    private ClanMember FindMember(string playerId)
    {
        foreach (ClanMember member in _members)
        {
            if (member.PlayerId == playerId)
            {
                return member;
            }
        }
        return null;
    }
}
