/*
 * Writes a four-entry UV array onto this object's MeshFilter mesh, in edit mode too, at Start and
 * whenever refresh or updateInstantly is set. In pixelMode the UVs are first derived from a pixel
 * rectangle in a square atlas.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UVReSetter : MonoBehaviour {
    public bool refresh;
    public bool updateInstantly;
    public bool pixelMode;
    public float XPos;
    public float YPos;

    public Vector2[] uvs = new Vector2[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
    public float Width = 2048f;
    public float Height = 2048f;
    public float AtlasSize = 2048f;

	void Start () {
        setUVs();
	}
	

	void Update () {
        if (this.refresh || this.updateInstantly) {

            if (pixelMode)
                recalculateUVs();
            setUVs();
            this.refresh = false;
        }
	}

    void setUVs() {
        MeshFilter mf = GetComponent<MeshFilter>();
        if (mf == null) {
            Debug.LogError("MeshFilter is not attached!");
            return;
        }
        // Assigning sharedMesh.uv changes the mesh asset, affecting every object that uses it. A
        // length mismatch skips the write.
        if (mf.sharedMesh.uv.Length != this.uvs.Length) {
            Debug.LogError("mesh uv != provided uv");
            return;
        }
       
        mf.sharedMesh.uv = this.uvs;
    }

    void recalculateUVs(){
       
        // AtlasSize 2048, position 0,0 and size 512 give (0,0.75), (0.25,0.75), (0,1), (0.25,1),
        // because pixel y runs down from the top while v runs up.
        uvs[0] = new Vector2(XPos / AtlasSize,    1f - (((YPos+Height))/AtlasSize));
        uvs[1] = new Vector2((XPos+Width) / AtlasSize,    1f - ((YPos+Height) / AtlasSize));
        uvs[2] = new Vector2(XPos / AtlasSize,    1f - (YPos / AtlasSize));
        uvs[3] = new Vector2((XPos + Width) / AtlasSize, 1f-(YPos / AtlasSize));

    }

}
