using PlayerIOClient;

/// <summary>
/// How a clan looks: its team colour as a hue from 0 to 1. Stored in the clan's "Customisation"
/// sub-object.
/// </summary>
public class ClanCustomisation
{
    public const float DefaultColour = 0.6f;

    private float _colour;

    public ClanCustomisation()
    {
        _colour = DefaultColour;
    }

    public float Colour
    {
        get { return _colour; }
    }

    public void Load(DatabaseObject data)
    {
        _colour = data.GetFloat("Colour", DefaultColour);
    }

    public void Save(DatabaseObject data)
    {
        data.Set("Colour", Colour);
    }
}
