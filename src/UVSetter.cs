/*
 * Sets the mesh's four UVs to a pixel rectangle of the renderer's main texture, dividing by that
 * texture's size, or by 2048 when the renderer, material or texture is missing.
 */
using UnityEngine;
using AssemblyCSharp.UVUtils;

/// <summary>Shows a pixel rectangle of the material's atlas on the object's quad (as UVReSetter does).</summary>
public class UVSetter : MonoBehaviour
{
	public void SetUVs(AtlasImagePosition uvs)
	{
		SetUVs(gameObject, uvs);
	}

	internal static void SetUVs(GameObject target, AtlasImagePosition p)
	{
		MeshFilter mf = target.GetComponent<MeshFilter>();
		if (p == null || mf == null) return;
		Renderer r = target.renderer;
		Texture tex = r != null && r.sharedMaterial != null ? r.sharedMaterial.mainTexture : null;
		float w = tex != null ? tex.width : 2048f;
		float h = tex != null ? tex.height : 2048f;
		// Pixel y runs down while v runs up, so v is flipped: at h=2048, YPos 0 and Height 256
		// give v from 0.875 to 1.
		mf.mesh.uv = new Vector2[] {
			new Vector2(p.XPos / w, 1f - (p.YPos + p.Height) / h),
			new Vector2((p.XPos + p.Width) / w, 1f - (p.YPos + p.Height) / h),
			new Vector2(p.XPos / w, 1f - p.YPos / h),
			new Vector2((p.XPos + p.Width) / w, 1f - p.YPos / h)
		};
	}
}
