using System;
using System.IO;

/// <summary>
/// A player plays a card: its unit is spawned in the current battle's world for that player, at a
/// position, when the simulation reaches the command's time.
/// </summary>
public class SpawnCommand : CommandBase
{
    private Card _card;
    private int _playerIndex;
    private FixedVector2 _position;

    public SpawnCommand()
    {
    }

    public static SpawnCommand SetupNew(Card card, int player, FixedVector2 position, DateTime requestTime)
    {
        SpawnCommand c = new SpawnCommand();

        c._card = card;
        c._playerIndex = player;
        c._position = position;
        c._executionTime = requestTime;

        return c;
    }

    public Card Card
    {
        get { return _card; }
    }

    /// <summary>
    /// Card id, card level, player index, position; Deserialise reads them in this order.
    /// </summary>
    public override void Serialise(BinaryWriter stream)
    {
        stream.Write(_card.Id);
        stream.Write(_card.Level);
        stream.Write(_playerIndex);
        stream.Write(_position.x.FixedValue);
        stream.Write(_position.y.FixedValue);
    }

    public override void Deserialise(BinaryReader stream)
    {
        _card = new Card(stream.ReadString(), 0);
        _card.Level = stream.ReadInt32();
        _playerIndex = stream.ReadInt32();
        FixedFloat x = FixedFloat.FromFixedValue(stream.ReadInt64());
        FixedFloat y = FixedFloat.FromFixedValue(stream.ReadInt64());
        _position = new FixedVector2(x, y);
    }

    /// <summary>
    /// The player's units fight on the side with the player's index.
    /// </summary>
    public override void Execute()
    {
        World world = Singleton<BattleManager>.Instance.CurrentGame.World;
        world.SpawnEntity(_card.CardDefinition, _playerIndex, _playerIndex, _card.Level, _position, FixedFloat.Zero);
    }
}
