/// <summary>
/// Keeps at most one signed modifier per source entity and combines them into the single value
/// exposed by Modifier. Positive and negative amounts go into two singly linked lists, each ordered
/// with its largest magnitude first. Every add, and every remove that finds an entry, recalculates
/// the cached total. In each list the first amount counts in full and each later amount is scaled
/// by the running product of those before it, so smaller modifiers add less. Serialise writes both
/// lists in order, and Deserialise rebuilds them through AddModifier, which sorts them again.
/// </summary>
public class ModifierList
{
    /// <summary>
    /// Head of the positive list, ordered from largest to smallest value; null when empty.
    /// </summary>
    private ModifierEntry _positiveModifiers;
    /// <summary>
    /// Head of the negative list, with the most negative value first; null when empty.
    /// </summary>
    private ModifierEntry _negativeModifiers;

    /// <summary>
    /// Cached total from CalculateModifier; stays zero until something is added.
    /// </summary>
    private FixedFloat _modifier = FixedFloat.Zero;

    public ModifierList()
    {
    }

    public FixedFloat Modifier
    {
        get { return _modifier; }
    }

    public void Serialise(EntityDataSerialiser serialiser)
    {
        // Each list is written as its head's source, then each entry's value followed by the next
        // entry's source, so a null source marks the end and an empty list is a lone null.
        ModifierEntry modifier = _positiveModifiers;
        Entity modifierSource = (modifier == null) ? null : modifier.Source;
        serialiser.Write(modifierSource);
        while (modifier != null)
        {
            serialiser.Write(modifier.Value);
            modifier = modifier.NextModifier;
            modifierSource = (modifier == null) ? null : modifier.Source;
            serialiser.Write(modifierSource);
        }

        modifier = _negativeModifiers;
        modifierSource = (modifier == null) ? null : modifier.Source;
        serialiser.Write(modifierSource);
        while (modifier != null)
        {
            serialiser.Write(modifier.Value);
            modifier = modifier.NextModifier;
            modifierSource = (modifier == null) ? null : modifier.Source;
            serialiser.Write(modifierSource);
        }
    }

    /// <summary>
    /// Reads the layout Serialise writes: source and amount pairs until a null source, once for
    /// each list. Entries are added to whatever the list already holds, and AddModifier places each
    /// by its sign, whichever loop reads it.
    /// </summary>
    public void Deserialise(EntityDataDeserialiser stream)
    {
        Entity modifierSource = stream.ReadEntity();
        while (modifierSource != null)
        {
            FixedFloat amount = stream.ReadFixedFloat();
            AddModifier(modifierSource, amount);
            modifierSource = stream.ReadEntity();
        }

        modifierSource = stream.ReadEntity();
        while (modifierSource != null)
        {
            FixedFloat amount = stream.ReadFixedFloat();
            AddModifier(modifierSource, amount);
            modifierSource = stream.ReadEntity();
        }
    }

    public void AddModifier(Entity source, FixedFloat modifier)
    {
        // Removing first keeps each source to one entry across both lists, so a new amount
        // replaces the old one even when its sign has changed.
        RemoveModifier(source);

        // A zero amount works as a plain removal; RemoveModifier has already recalculated the
        // total if it found an entry.
        if (modifier == FixedFloat.Zero)
            return;

        ModifierEntry modifierEntry = new ModifierEntry(source, modifier);

        if (modifier > FixedFloat.Zero)
        {
            // Only a strictly greater value becomes the head. Otherwise the walk below passes
            // every larger entry and stops at the first value less than or equal, so a new amount
            // sits ahead of older equal ones: adding 0.3 to 0.5, 0.3 gives 0.5, 0.3 (new), 0.3.
            if (_positiveModifiers == null || modifierEntry.Value > _positiveModifiers.Value)
            {
                modifierEntry.NextModifier = _positiveModifiers;
                _positiveModifiers = modifierEntry;
            }
            else
            {
                ModifierEntry modifierEntryPrev = _positiveModifiers;
                ModifierEntry modifierEntryCurr = modifierEntryPrev.NextModifier;
                while (modifierEntryCurr != null && modifierEntry.Value < modifierEntryCurr.Value)
                {
                    modifierEntryPrev = modifierEntryCurr;
                    modifierEntryCurr = modifierEntryPrev.NextModifier;
                }
                modifierEntry.NextModifier = modifierEntryCurr;
                modifierEntryPrev.NextModifier = modifierEntry;
            }
        }
        else
        {
            //Sort in descending order so we are in multiplier order within the negative range
            if (_negativeModifiers == null || modifierEntry.Value < _negativeModifiers.Value)
            {
                modifierEntry.NextModifier = _negativeModifiers;
                _negativeModifiers = modifierEntry;
            }
            else
            {
                ModifierEntry modifierEntryPrev = _negativeModifiers;
                ModifierEntry modifierEntryCurr = modifierEntryPrev.NextModifier;
                // Mirrors the positive walk: it passes every more negative entry and stops at the
                // first value greater than or equal.
                while (modifierEntryCurr != null && modifierEntry.Value > modifierEntryCurr.Value)
                {
                    modifierEntryPrev = modifierEntryCurr;
                    modifierEntryCurr = modifierEntryPrev.NextModifier;
                }
                modifierEntry.NextModifier = modifierEntryCurr;
                modifierEntryPrev.NextModifier = modifierEntry;
            }
        }

        CalculateModifier();
    }

    public void RemoveModifier(Entity source)
    {
        // Matches by reference, not by value. Only the first match is unlinked before returning,
        // and when nothing matches the lists and the total are left unchanged.
        ModifierEntry modifierEntryPrev = null;
        ModifierEntry modifierEntryCurr = _positiveModifiers;
        while(modifierEntryCurr != null)
        {
            if (object.ReferenceEquals(modifierEntryCurr.Source, source))
            {
                if (modifierEntryPrev == null)
                {
                    _positiveModifiers = modifierEntryCurr.NextModifier;
                }
                else
                {
                    modifierEntryPrev.NextModifier = modifierEntryCurr.NextModifier;
                }
                CalculateModifier();
                return;
            }
            modifierEntryPrev = modifierEntryCurr;
            modifierEntryCurr = modifierEntryCurr.NextModifier;
        }

        // Only reached when the source had no positive entry.
        modifierEntryPrev = null;
        modifierEntryCurr = _negativeModifiers;
        while(modifierEntryCurr != null)
        {
            if (object.ReferenceEquals(modifierEntryCurr.Source, source))
            {
                if (modifierEntryPrev == null)
                {
                    _negativeModifiers = modifierEntryCurr.NextModifier;
                }
                else
                {
                    modifierEntryPrev.NextModifier = modifierEntryCurr.NextModifier;
                }
                CalculateModifier();
                return;
            }
            modifierEntryPrev = modifierEntryCurr;
            modifierEntryCurr = modifierEntryCurr.NextModifier;
        }
    }

    private void CalculateModifier()
    {
        FixedFloat modifierPos = FixedFloat.Zero;
        if (_positiveModifiers != null)
        {
            modifierPos = _positiveModifiers.Value;

            FixedFloat prevMultiplier = _positiveModifiers.Value;
            for (ModifierEntry entry = _positiveModifiers.NextModifier; entry != null; entry = entry.NextModifier)
            {
                // Each term is the previous term times this value, so positives 0.5 and 0.2 give
                // 0.5 + 0.5 × 0.2 = 0.6.
                FixedFloat currentModifier = prevMultiplier * entry.Value;
                modifierPos += currentModifier;
                prevMultiplier = currentModifier;
            }
        }

        FixedFloat modifierNeg = FixedFloat.Zero;
        if (_negativeModifiers != null)
        {
            modifierNeg = _negativeModifiers.Value;

            FixedFloat prevMultiplier = _negativeModifiers.Value;
            for (ModifierEntry entry = _negativeModifiers.NextModifier; entry != null; entry = entry.NextModifier)
            {
                // Abs keeps the weight positive so every term stays negative: -0.5 and -0.2 give
                // -0.5 + 0.5 × -0.2 = -0.6, and a third entry of -0.1 adds 0.1 × -0.1 = -0.01.
                FixedFloat currentModifier = FixedFloat.Abs(prevMultiplier) * entry.Value;
                modifierNeg += currentModifier;
                prevMultiplier = currentModifier;
            }
        }

        // The two parts offset each other by plain addition, so totals of 0.6 and -0.6 give zero.
        _modifier = (modifierPos + modifierNeg);
    }

    /// <summary>
    /// List node. Source and Value are fixed at construction, and only NextModifier is relinked as
    /// the lists change.
    /// </summary>
    private class ModifierEntry
    {
        public readonly Entity Source;
        public readonly FixedFloat Value;
        public ModifierEntry NextModifier;

        public ModifierEntry(Entity source, FixedFloat modifier)
        {
            Source = source;
            Value = modifier;
        }
    }
}
