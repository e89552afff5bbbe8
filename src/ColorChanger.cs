/*
 * Tints the whole mesh one colour each frame, with red, green and blue following sine waves at
 * different rates. Distance from the world origin, divided by three, shifts the phase, so copies
 * at different places show different colours.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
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
        float offset = transform.position.magnitude / 3;
        float red = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad + offset));
        float green = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 0.45f + offset));
        float blue = Mathf.Abs(Mathf.Sin(Time.timeSinceLevelLoad * 1.2f + offset));

        Color c = new Color(red, green, blue);
        for (int i = 0; i < meshColors.Length; i++)
        {
            meshColors[i] = c;
        }
        mesh.colors = meshColors;
    }
}
