/*
 * Copies preset fit modes onto a ContentSizeFitter when a method is called, such as from a
 * UnityEvent; an unset target is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class GUIContentSizeFitterOverride : MonoBehaviour
{
	public ContentSizeFitter TargetObject;

	public ContentSizeFitter.FitMode HorizontalFitSize;
	public ContentSizeFitter.FitMode VerticalFitSize;

	public void SetHorizontalSize()
	{
		if(TargetObject != null)
		{
			TargetObject.horizontalFit = HorizontalFitSize;
		}
	}

	public void SetVerticalFitSize()
	{
		if(TargetObject != null)
		{
			TargetObject.verticalFit = VerticalFitSize;
		}
	}
}
