/// <summary>
/// Active while the player's new-unit-released flag is set; Remove resets it and requests a save
/// and refresh only when it was still set.
/// </summary>
public class TabAttractor_NewUnitReleased : TabAttractor_Base {
	public TabAttractor_NewUnitReleased() {
		Init("NewUnitReleased");
	}

	public override bool Register() {
		bool canClear = false;
		if(_player != null && _player.TabAttractorsData.NewUnitReleased)
			canClear = true;

		return canClear;
	}

	public override void Remove() {
		if(_player.TabAttractorsData.NewUnitReleased) {
			_player.TabAttractorsData.NewUnitReleased = false;
			_player.TabAttractorsData.RequestSaveAndRefresh();
		}
	}
}
