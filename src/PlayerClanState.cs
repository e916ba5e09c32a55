using UnityEngine;

/// <summary>
/// The local player's side of joining and leaving clans.
/// </summary>
public class PlayerClanState : Singleton<PlayerClanState>
{
    /// <summary>
    /// The local player applies to the clan: an open clan takes them at once when their rating
    /// meets its requirement, a closed one gets a join request, an invite-only one takes none.
    /// Nothing happens while they are in a clan.
    /// </summary>
    public void Apply(Clan clan)
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (clan == null || player == null || player.Clan != null || !clan.Information.Ready)
        {
            return;
        }

        if (clan.Information.InviteOnly)
        {
            Debug.Log("Clan " + clan.Information.Name + " takes members by invitation only");
        }
        else if (player.PlayerRating.RatingValue < clan.Information.RatingRequired)
        {
            Debug.Log("Clan " + clan.Information.Name + " needs a rating of " + clan.Information.RatingRequired);
        }
        else if (clan.Information.Open)
        {
            clan.Management.Join(player.Id);
        }
        else
        {
            clan.Management.RequestToJoin(player.Id);
        }
    }

    /// <summary>
    /// The server says the local player is now in the clan.
    /// </summary>
    public void JoinClan(string clanId)
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null)
        {
            Clan.SetClanOf(player, Clan.GetClan(clanId));
        }
    }

    /// <summary>
    /// The server says the local player is in no clan any more.
    /// </summary>
    public void ClanLeft()
    {
        Player player = Singleton<PlayerManager>.Instance.DefaultPlayer;
        if (player != null)
        {
            Clan.SetClanOf(player, null);
        }
    }
}
