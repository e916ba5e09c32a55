/// <summary>
/// Active while a non-empty special offer exists that is not yet marked checked; Remove marks it
/// checked and requests a save and refresh, so Register then returns false.
/// </summary>
public class TabAttractor_TheaterPromo : TabAttractor_Base {
	public TabAttractor_TheaterPromo() {
		Init("TheaterPromo");
	}

	public override bool Register() {
		bool canClear = false;
		if (_player != null && !string.IsNullOrEmpty(_player.TabAttractorsData.CurrentSpecialOffer) && !_player.TabAttractorsData.SpecialOfferChecked)
			canClear = true;

		return canClear;
	}

	public override void Remove() {
		if (!_player.TabAttractorsData.SpecialOfferChecked) {
			_player.TabAttractorsData.SpecialOfferChecked = true;
			_player.TabAttractorsData.RequestSaveAndRefresh();
		}
	}
}
