using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// This detects the animator's current state, and is used to trigger events when its in that state.
// Used a lot for tab and button states.

public class GUIAnimatorStateChecker : MonoBehaviour {

	public Animator AnimatorToMonitor;
	public string StateToCheckFor;

	public UnityEvent EventToTrigger;

	void Start () {
		
		// Only logs; Update skips all work while no animator is set.
		if(AnimatorToMonitor == null)
		{
			Debug.Log("No Animator set in " + this.gameObject.name, this.gameObject);
		}
	}
	
	void Update ()
	{
		if(AnimatorToMonitor != null)
		{
			// Checks base layer 0 only, and fires on every frame the state holds, not once on
			// entry.
			if(AnimatorToMonitor.GetCurrentAnimatorStateInfo(0).IsName(StateToCheckFor) && AnimatorToMonitor.isActiveAndEnabled)
			{
				EventToTrigger.Invoke();
			}
		}
	}
}
