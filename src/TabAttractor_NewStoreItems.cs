/// <summary>
/// Active while the player's store-items-changed flag is set; Remove clears that flag and requests
/// a save and refresh, and does nothing if it is already clear.
/// </summary>
public class TabAttractor_NewStoreItems : TabAttractor_Base {
    public TabAttractor_NewStoreItems() {
        Init("NewStoreItems");
    }

    public override bool Register() {
        bool canClear = false;
        if(_player != null && _player.TabAttractorsData.StoreItemsHaveChanged)
            canClear = true;

        return canClear;
    }

    public override void Remove() {
        if(_player.TabAttractorsData.StoreItemsHaveChanged) {
            _player.TabAttractorsData.StoreItemsHaveChanged = false;
            _player.TabAttractorsData.RequestSaveAndRefresh();
        }
    }
}
