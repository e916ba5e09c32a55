using PlayerIOClient;

/// <summary>
/// Renames the clan.
/// </summary>
public class ClanActionRequest_SetName : ClanActionRequest_SetProperty
{
    public ClanActionRequest_SetName(Clan clan, string name) : base(clan, new NewName(name).Write)
    {
    }

    /// <summary>
    /// The clan's new name, written to the stored clan (an empty one for none).
    /// </summary>
    private class NewName
    {
        private readonly string _name;

        public NewName(string name)
        {
            _name = name;
        }

        public void Write(DatabaseObject data)
        {
            data.Set("Name", _name == null ? string.Empty : _name);
        }
    }
}
