/// <summary>
/// Marks an object that an object mapping can hand to the UI. Every UIMappings implements it, and
/// the UI follows an object to read its own mappings.
/// </summary>
public interface UIObjectInterface
{
}
