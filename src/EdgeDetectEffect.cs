using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Edge Detection (Color)")]
public class EdgeDetectEffect : ImageEffectBase {
    public float threshold = 0.2f;

    // Called by camera to apply image effect
    void OnRenderImage (RenderTexture source, RenderTexture destination) {		
        // Squared before sending: 0.2 becomes 0.04. The property name must match the shader
        // exactly as spelled here.
        material.SetFloat("_Treshold", threshold*threshold);
        // Render the edge detection image effect	
        Graphics.Blit (source, destination, material);
    }
}
