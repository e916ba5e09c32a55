/*
 * Plays the VictoryStreak particle effect on every child card whose Stats child has a GUIState in
 * the enabled state.
 */
using UnityEngine;

public class GUICardPromoteStreakTrigger : MonoBehaviour {

	public float ParticleDelayMod;

	public void Trigger()
	{
		float particleDelay = ParticleDelayMod;

		foreach (Transform card in this.transform)
		{
			if(card.FindChild("Stats").GetComponent<GUIState>().State == GUIState.EnabledState)
			{
				card.FindChild("VictoryStreak").GetComponent<ParticleSystem>().Play();
			}
			particleDelay += 1.0f;
		}
	}

}
