/*
 * One shared repository caches a builder object per id. GetMeshBuilder returns the cached object,
 * or creates one with a mesh filter and a renderer whose material copies the font material from
 * Resources, or else uses Transparent/Diffuse, tinted white.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The labels' mesh builders, shared by id: an object named by its id with a mesh and a material
/// of the font.
/// </summary>
public class TFontRepository
{
	private static TFontRepository instance;
	private readonly Dictionary<string, GameObject> builders = new Dictionary<string, GameObject>();

	public static TFontRepository getInstance()
	{
		if (instance == null) {
			instance = new TFontRepository();
		}
		return instance;
	}

	internal GameObject GetMeshBuilder(string id, TFontType type)
	{
		GameObject builder;
		// A destroyed builder compares equal to null in Unity, so it is rebuilt under the same id.
		if (builders.TryGetValue(id, out builder) && builder != null) {
			return builder;
		}
		builder = new GameObject(id);
		builder.AddComponent<MeshFilter>();
		MeshRenderer r = builder.AddComponent<MeshRenderer>();
		Material font = Resources.Load("Fonts/" + type) as Material;
		r.material = font != null ? new Material(font) : new Material(Shader.Find("Transparent/Diffuse"));
		r.material.color = Color.white;
		builders[id] = builder;
		return builder;
	}

	public void DeleteMeshBuilders(string[] meshBuilderNames)
	{
		foreach (string name in meshBuilderNames) {
			GameObject builder;
			if (builders.TryGetValue(name, out builder)) {
				// The entry is removed even when its object is already gone.
				if (builder != null) Object.Destroy(builder);
				builders.Remove(name);
			}
		}
	}

	public void ClearInstance()
	{
		builders.Clear();
		// The next getInstance call starts with an empty cache.
		instance = null;
	}
}
