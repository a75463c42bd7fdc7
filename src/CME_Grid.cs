/*
 * Draws a grid of editor gizmo lines on the z = 0 plane around the current scene camera while the
 * flag is set. Width and height set the cell spacing, and offset shifts every line.
 */
using UnityEngine;

public class CME_Grid : MonoBehaviour {

    public bool m_GrigliaDiRiferimento = true;
    public float width = 2.0f;
    public float height = 2.0f;
    public Vector2 offset = new Vector2(0.0f, 0.0f);
    public Color color = new Color(0.4f, 0.4f, 0.4f, 1.0f);

    void OnDrawGizmos()
    {
        if (m_GrigliaDiRiferimento)
        {
            Vector3 pos = Camera.current.transform.position;

            Gizmos.color = color;
            for (float y = pos.y - 800.0f; y < pos.y + 800.0f; y += height)
            {
                // Flooring y / height snaps each line onto a multiple of height, so the grid stays
                // fixed in world space as the camera moves; with height 2 and y 5.3, the line is
                // drawn at 4 plus offset.y.
                Gizmos.DrawLine(new Vector3(-1000000.0f, Mathf.Floor(y / height) * height + offset.y, 0.0f), new Vector3(1000000.0f, Mathf.Floor(y / height) * height + offset.y, 0.0f));
            }

            for (float x = pos.x - 1200.0f; x < pos.x + 1200.0f; x += width)
            {
                Gizmos.DrawLine(new Vector3(Mathf.Floor(x / width) * width + offset.x, -1000000.0f, 0.0f), new Vector3(Mathf.Floor(x / width) * width + offset.x, 1000000.0f, 0.0f));
            }
        }
    }

}
