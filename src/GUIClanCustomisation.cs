using System;

/// <summary>
/// A clan's look as the UI shows it: its team colour (a hue from 0 to 1). Without a clan the
/// default alliance colour is used; a colour too close to the one of AvoidConflictsWith is
/// turned to the opposite hue, so two sides never look alike.
/// </summary>
public class GUIClanCustomisation : UIMappings
{
    public const string MappingCategory = "ClanCustomisation";

    /// <summary>
    /// Hues closer than this count as the same colour.
    /// </summary>
    private const float _conflictDistance = 0.1f;

    private enum Values
    {
        TeamColour,
    }

    private ClanCustomisation _data;
    private float _defaultAllianceColour = ClanCustomisation.DefaultColour;
    private GUIClanCustomisation _avoidConflictsWith;

    public GUIClanCustomisation()
    {
        AddValues(typeof(Values), GetValue);
    }

    public static void RegisterUIMappings()
    {
        GUIClanCustomisation mappings = new GUIClanCustomisation();
        mappings.RegisterMappings(MappingCategory);
    }

    public ClanCustomisation ClanCustomisationData
    {
        set { _data = value; }
    }

    public float DefaultAllianceColour
    {
        set { _defaultAllianceColour = value; }
    }

    public GUIClanCustomisation AvoidConflictsWith
    {
        set { _avoidConflictsWith = value; }
    }

    public float TeamColour
    {
        get
        {
            float colour = OwnColour;
            if (_avoidConflictsWith != null && _avoidConflictsWith != this)
            {
                float other = _avoidConflictsWith.OwnColour;
                float distance = Math.Abs(colour - other);
                distance = Math.Min(distance, 1.0f - distance);
                if (distance < _conflictDistance)
                {
                    colour = (other + 0.5f) % 1.0f;
                }
            }
            return colour;
        }
    }

    private float OwnColour
    {
        get { return _data != null ? _data.Colour : _defaultAllianceColour; }
    }

    private float GetValue(int id)
    {
        switch ((Values)id)
        {
        case Values.TeamColour:
            return TeamColour;
        }
        return 0.0f;
    }
}
