/*
 * Tints each camera frame through a ramp texture, with rampOffset shifting the lookup, by setting
 * both on the base class's material and blitting.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Grayscale")]
public class GrayscaleEffect : ImageEffectBase
{
	public Texture textureRamp;
	public float rampOffset;
	
	// Called by camera to apply image effect
	void OnRenderImage (RenderTexture source, RenderTexture destination)
	{
		material.SetTexture ("_RampTex", textureRamp);
		material.SetFloat ("_RampOffset", rampOffset);
		Graphics.Blit (source, destination, material);
	}
}
