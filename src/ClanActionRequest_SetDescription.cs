using PlayerIOClient;

/// <summary>
/// Sets the clan's description.
/// </summary>
public class ClanActionRequest_SetDescription : ClanActionRequest_SetProperty
{
    public ClanActionRequest_SetDescription(Clan clan, string description) : base(clan, new NewDescription(description).Write)
    {
    }

    /// <summary>
    /// The clan's new description, written to the stored clan (an empty one for none).
    /// </summary>
    private class NewDescription
    {
        private readonly string _description;

        public NewDescription(string description)
        {
            _description = description;
        }

        public void Write(DatabaseObject data)
        {
            data.Set("Description", _description == null ? string.Empty : _description);
        }
    }
}
