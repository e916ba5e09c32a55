/*
 * Pins this object under its parent at a fixed height of 0.1, recomputing position and rotation
 * every Update and again before each render.
 */
using UnityEngine;

public class BasePointProjector : MonoBehaviour
{
	private Vector3		originalPosition;
	private Vector3		m_vOffset;
	private Transform	ourTransform;
	private Transform	parent;
		
	private void FixupPoint()
	{
		// Caches the starting local position, the parent and the local position of a first child
		// named base_offset, if there is one.
		if( parent == null )
		{
			ourTransform		= transform;
			originalPosition	= ourTransform.localPosition;
			parent				= transform.parent;
		
			if( ourTransform.childCount > 0 )
			{
				Transform child = ourTransform.GetChild( 0 );
			
				if( child.name == "base_offset")
				{
					m_vOffset = child.localPosition;
				}
			}
		}
		
		if( parent != null )
		{
			Quaternion rotation = parent.rotation;
			float z = rotation.eulerAngles.z;
			float x = rotation.eulerAngles.x;
			
			Vector3 vPosition = parent.position;
			vPosition += originalPosition;
			// Height is forced after adding the original position, so only the base_offset child's
			// y can raise it.
			vPosition.y = 0.1f;
			vPosition += m_vOffset;
			
			
			ourTransform.localRotation = Quaternion.Euler(-x, 0.0f, -z);
			ourTransform.position = vPosition;
		}
	}
	
    public void OnWillRenderObject()
    {
    	FixupPoint();
    }
    
	void Update () 
    {
		FixupPoint();
	}
}
