/// <summary>
/// The event promo crate under the "PromoE3Crate" category. It is a shop crate: the crate's own
/// mappings show it and buy it with gold.
/// </summary>
public class GUIPromoE3Crate : GUICrate
{
    public new const string MappingCategory = "PromoE3Crate";
    public static GUIPromoE3Crate Instance;

    public new static void RegisterUIMappings()
    {
        GUIPromoE3Crate mappings = new GUIPromoE3Crate();
        mappings.RegisterMappings(MappingCategory);
    }
}
