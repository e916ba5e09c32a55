/// <summary>
/// Active only when a unit to promote and enough supplies are both flagged; Remove clears both
/// flags together, only if both were set, then requests a save and refresh.
/// </summary>
public class TabAttractor_UnitsPromotion : TabAttractor_Base {
	public TabAttractor_UnitsPromotion() {
		Init("UnitPromotion");
	}

	public override bool Register() {
		bool canClear = false;
		if(_player != null && _player.TabAttractorsData.UnitToPromote && _player.TabAttractorsData.EnoughSuppliesToPromote)
			canClear = true;

		return canClear;
	}

	public override void Remove() {
		if(_player.TabAttractorsData.UnitToPromote && _player.TabAttractorsData.EnoughSuppliesToPromote) {
			_player.TabAttractorsData.UnitToPromote = false;
			_player.TabAttractorsData.EnoughSuppliesToPromote = false;
			_player.TabAttractorsData.RequestSaveAndRefresh();
		}
	}
}
