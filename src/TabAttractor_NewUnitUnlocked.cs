/// <summary>
/// Register holds while the new-unit-unlocked flag is set; Remove clears that flag and requests a
/// save and refresh only if it was set.
/// </summary>
public class TabAttractor_NewUnitUnlocked : TabAttractor_Base {
	public TabAttractor_NewUnitUnlocked() {
		Init("NewUnitUnlocked");
	}

	public override bool Register() {
		bool canClear = false;
		if(_player != null && _player.TabAttractorsData.NewUnitUnlocked)
			canClear = true;

		return canClear;
	}

	public override void Remove() {
		if(_player.TabAttractorsData.NewUnitUnlocked) {
			_player.TabAttractorsData.NewUnitUnlocked = false;
			_player.TabAttractorsData.RequestSaveAndRefresh();
		}
	}
}
