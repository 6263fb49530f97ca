using UnityEngine;

/// <summary>
/// A text label. It keeps its text and draws through a mesh builder object (shared by labels with
/// the same MeshBuilderRenderId); there is no glyph layout.
/// </summary>
public class TLabel : MonoBehaviour
{
	public float FontSize = 1;
	public TFontType FontType;
	public string MeshBuilderRenderId;

	[SerializeField]
	private string text = "";
	[SerializeField]
	private int renderQueue = -1;
	private GameObject builder;
	private bool redrawPending;

	public string Text {
		get { return text; }
		set {
			text = value;
			redrawPending = true;
		}
	}

	public int RenderQueue {
		get { return renderQueue; }
		set {
			renderQueue = value;
			applyRenderQueue();
		}
	}

	void Start()
	{
		forceRedrawImmediate();
	}

	void Update()
	{
		if (redrawPending) forceRedrawImmediate();
	}

	public void forceRedraw()
	{
		redrawPending = true;
	}

	public void forceRedrawImmediate()
	{
		if (!enabled) return;
		redrawPending = false;
		if (builder == null) {
			string id = string.IsNullOrEmpty(MeshBuilderRenderId) ? "TLabel" + GetHashCode() : MeshBuilderRenderId;
			builder = TFontRepository.getInstance().GetMeshBuilder(id, FontType);
		}
		builder.renderer.enabled = true;
		applyRenderQueue();
	}

	private void applyRenderQueue()
	{
		if (builder != null && renderQueue >= 0) builder.renderer.material.renderQueue = renderQueue;
	}

	public GameObject getMeshBuilderObject()
	{
		return builder;
	}
}
