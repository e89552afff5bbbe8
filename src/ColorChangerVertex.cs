/*
 * Colours each vertex separately every frame with the same three sine waves as ColorChanger. Each
 * vertex is offset by its distance from the mesh's own origin, so colour bands sweep across a
 * single mesh.
 */
using UnityEngine;

public class ColorChangerVertex : MonoBehaviour
{
    Mesh mesh;
    Color[] meshColors;

    void Start()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        meshColors = new Color[mesh.vertices.Length];
    }

    void Update()
    {
        for (int i = 0; i < meshColors.Length; i++)
        {
            float offset = mesh.vertices[i].magnitude;
            float red = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad + offset));
            float green = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 0.45f + offset));
            float blue = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 1.2f + offset));

            Color c = new Color(red, green, blue);
            meshColors[i] = c;
        }

        mesh.colors = meshColors;
    }
}
