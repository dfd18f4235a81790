/*
 * Recolours a UI graphic with a vertical blend, from bottomColor at its lowest vertex to topColor
 * at its highest, as a mesh effect the UI system applies when the mesh is rebuilt. ModifyMesh
 * reads the triangle vertex stream, finds the y range in one pass, sets each vertex colour in a
 * second pass, then replaces the mesh with the recoloured stream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class Gradient : BaseMeshEffect
{
    [SerializeField]
    public Color32 topColor = Color.white;
    [SerializeField]
    public Color32 bottomColor = Color.black;

    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }

        var vertexList = new List<UIVertex>();
        vh.GetUIVertexStream(vertexList);

        int count = vertexList.Count;
        if (count > 0)
        {
            float bottomY = vertexList[0].position.y;
            float topY = vertexList[0].position.y;

            // A y above topY cannot also be below bottomY, so one branch per vertex is enough.
            for (int i = 1; i < count; i++)
            {
                float y = vertexList[i].position.y;
                if (y > topY)
                {
                    topY = y;
                }
                else if (y < bottomY)
                {
                    bottomY = y;
                }
            }

            // Example: with bottomY -10 and topY 30 the height is 40, so a vertex at y 10 gets
            // blend factor 0.5.
            float height = topY - bottomY;

            for (int i = 0; i < count; i++)
            {
                UIVertex uiVertex = vertexList[i];
                uiVertex.color = Color32.Lerp(bottomColor, topColor, (uiVertex.position.y - bottomY) / height);
                vertexList[i] = uiVertex;
            }
        }

        // Clearing first leaves only the recoloured triangles in the mesh.
        vh.Clear();
        vh.AddUIVertexTriangleStream(vertexList);

    }
}
