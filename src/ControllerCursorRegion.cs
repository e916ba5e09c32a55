/*
 * Holds a rectangle for a scene object and, in the editor, outlines it in red on the ground plane
 * while the object is selected.
 */
using UnityEngine;


public class ControllerCursorRegion : MonoBehaviour
{
    public FixedRect Extents = new FixedRect();

    public ControllerCursorRegion()
    {
    }

    private void OnDrawGizmosSelected()
    {
        // Draws only for cameras whose culling mask includes this object's layer.
        if ((Camera.current.cullingMask & (1 << gameObject.layer)) != 0 )
        {
            Gizmos.color = Color.red;
            // The rectangle's x maps to world X and its y to world Z, at height 0.
            Vector3 topLeft     = new Vector3((float)Extents.min.x, 0, (float)Extents.min.y);
            Vector3 topRight    = new Vector3((float)Extents.max.x, 0, (float)Extents.min.y);
            Vector3 bottomLeft  = new Vector3((float)Extents.min.x, 0, (float)Extents.max.y);
            Vector3 bottomRight = new Vector3((float)Extents.max.x, 0, (float)Extents.max.y);

            Gizmos.DrawLine(topLeft, topRight);
            Gizmos.DrawLine(topLeft, bottomLeft);
            Gizmos.DrawLine(topRight, bottomRight);
            Gizmos.DrawLine(bottomLeft, bottomRight);
            // Adds one diagonal across the outline.
            Gizmos.DrawLine(topLeft, bottomRight);
        }
    }
}
