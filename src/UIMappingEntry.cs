/// <summary>
/// One name's entry in a UIMappingTable: the name's enum value, and what the kind of mapping keeps
/// with it. An Add call fills one entry with its callbacks; each name of the enum gets a copy.
/// </summary>
public class UIMappingEntry
{
    public int Id;

    /// <summary>
    /// A copy of this entry for the name with enum value id, at place index in the enum.
    /// </summary>
    public virtual UIMappingEntry CopyFor(int id, int index)
    {
        UIMappingEntry entry = (UIMappingEntry)MemberwiseClone();
        entry.Id = id;
        return entry;
    }
}
