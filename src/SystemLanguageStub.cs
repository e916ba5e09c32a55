/// <summary>
/// The languages the strings can be shown in. Only English strings are shipped.
/// </summary>
public enum SystemLanguageStub
{
    English,
}
