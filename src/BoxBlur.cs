/*
 * Downsamples the camera image by DownRes halvings, blurs it with BlurMaterial Iterations times
 * through ping-ponged temporary textures, then copies it to the output.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class BoxBlur : MonoBehaviour
{
	public Material BlurMaterial;

	[Range(0, 10)]
	public int Iterations;

	[Range(0, 4)]
	public int DownRes;
	
	void OnRenderImage(RenderTexture src, RenderTexture dst)
	{
		// Each DownRes step halves a side, e.g. 1920 >> 2 gives 480.
		var width = src.width >> DownRes;
		var height = src.height >> DownRes;
		var tempTex = RenderTexture.GetTemporary(width, height);
		Graphics.Blit(src, tempTex);
		for (int i = 0; i < Iterations; i++)
		{
			var tempTex2 = RenderTexture.GetTemporary(width, height);
			Graphics.Blit(tempTex, tempTex2, BlurMaterial);
			RenderTexture.ReleaseTemporary(tempTex);
			tempTex = tempTex2;
		}
		Graphics.Blit(tempTex, dst);
		RenderTexture.ReleaseTemporary(tempTex);
	}	
}
