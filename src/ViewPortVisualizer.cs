/*
 * Marks the corners, edge midpoints and center of the attached camera's view with nine copies of
 * markerProto, in edit mode as well as play mode. Ticking updateOnce makes the next Update destroy
 * the previous markers, clone new ones and compute the nine points. OnDrawGizmos then moves the
 * markers onto those points on each gizmo pass. The points are computed only on refresh, so after
 * moving the camera updateOnce must be ticked again.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class ViewPortVisualizer : MonoBehaviour {

    private Rect viewPort;
    public float Zz = 0f;


    public Color gizmoColor;
    public string gizmoName;

    private Vector3 bottomLeft;
    private Vector3 topRight;
    private Vector3 topLeft;
    private Vector3 bottomRight;
    private Vector3 centerBottom;
    private Vector3 centerTop;
    private Vector3 centerLeft;
    private Vector3 centerRight;
    private Vector3 center;

    public Transform markerProto;

    public Transform l1;
    public Transform l2;
    public Transform l3;
    public Transform l4;
    public Transform l5;
    public Transform l6;
    public Transform l7;
    public Transform l8;
    public Transform l9;

    public bool updateOnce;

    void Update()
    {
        if (updateOnce)
        {
            updateOnce = false;
            Refresh();
        }
    }

    void Refresh()
    {
        // Every refresh removes the earlier markers and instantiates nine new ones.
        foreach (Transform old in new Transform[] { l1, l2, l3, l4, l5, l6, l7, l8, l9 })
            if (old != null) DestroyImmediate(old.gameObject);
        // The clones stay where Instantiate puts them until OnDrawGizmos moves them.
        l1 = Instantiate(markerProto) as Transform;
        l2 = Instantiate(markerProto) as Transform;
        l3 = Instantiate(markerProto) as Transform;
        l4 = Instantiate(markerProto) as Transform;
        l5 = Instantiate(markerProto) as Transform;
        l6 = Instantiate(markerProto) as Transform;
        l7 = Instantiate(markerProto) as Transform;
        l8 = Instantiate(markerProto) as Transform;
        l9 = Instantiate(markerProto) as Transform;

        VisualizeViewPort();
    }

    void OnDrawGizmos()
    {
        // Draws nothing until a refresh has assigned all nine markers.
        if (l1 == null || l2 == null || l3 == null || l4 == null || l5 == null || l6 == null || l7 == null || l8 == null || l9 == null) return;
        l1.position = bottomLeft;
        l2.position = topRight;
        l3.position = topLeft;
        l4.position = bottomRight;

        l5.position = centerLeft;
        l6.position = centerBottom;
        l7.position = center;
        l8.position = centerRight;
        l9.position = centerTop;
    }

    private void VisualizeViewPort()
    {
        // Viewport corners (0,0) and (1,1) are converted at a distance of the near clip plane plus
        // 10 units from the camera.
        bottomLeft = camera.ViewportToWorldPoint(new Vector3(0, 0, camera.nearClipPlane + 10));
        topRight = camera.ViewportToWorldPoint(new Vector3(1, 1, camera.nearClipPlane + 10));
        float z = bottomLeft.z;
        // The remaining points combine x and y from the two converted corners and reuse
        // bottomLeft's z, so every derived point lies in one plane of constant world z.
        topLeft = new Vector3(bottomLeft.x, topRight.y, z);
        bottomRight = new Vector3(topRight.x, bottomLeft.y, z);
        // The Rect starts at topLeft and has absolute width and height, and the midpoints add half
        // of these to bottomLeft. For a 20 by 10 view starting at (-10,-5), the center is (0,0).
        viewPort = new Rect(topLeft.x, topLeft.y, Mathf.Abs(topLeft.x - topRight.x), Mathf.Abs(topLeft.y - bottomLeft.y));


        centerLeft = new Vector3(bottomLeft.x, bottomLeft.y + viewPort.height / 2, z);
        centerBottom = new Vector3(bottomLeft.x + viewPort.width / 2, bottomLeft.y, z);
        center = new Vector3(bottomLeft.x + viewPort.width / 2, bottomLeft.y + viewPort.height / 2, z);
        centerRight = new Vector3(topRight.x, bottomRight.y + viewPort.height / 2, z);
        centerTop = new Vector3(bottomLeft.x + viewPort.width / 2, topLeft.y, z);

        viewPort = new Rect(topLeft.x, topLeft.y, Mathf.Abs(topLeft.x - topRight.x), Mathf.Abs(topLeft.y - bottomLeft.y));
        Debug.Log(viewPort);
    }
}
