/*
 * Rotates Objektum about the vertical axis with horizontal mouse drags, and lets it keep spinning
 * with decaying speed after release. Drag steps run in Update while mozog_e is set. The mouse
 * position sampled every tenth frame gives the fling speed at release.
 */
using UnityEngine;

public class RotateTest : MonoBehaviour {
    public float sebesseg,huz;
    public int szamlalo;
    public float csigaMozgatas;
    public float egerKattTavolsag;
    public float elozoEgerPozicio;
    public float jelenlegiEgerPozicio;
    public bool mozog_e;
    public bool isScroll;
    public GameObject Objektum;
	// Use this for initialization
	void Start () {
        csigaMozgatas = 0;
        sebesseg = 0;
        huz = 0.9f;
        szamlalo = 0;
        mozog_e = false;
        isScroll = false;
	}
    public void mousedown()
    {
        mozog_e = true;
        csigaMozgatas =  Input.mousePosition.x;
        egerKattTavolsag = Input.mousePosition.x;
        szamlalo = 0;
    }
    public void mouseup()
    {
        egerKattTavolsag -= Input.mousePosition.x;
        egerKattTavolsag = Mathf.Abs(egerKattTavolsag);
        mozog_e = false;
        isScroll = true;
        jelenlegiEgerPozicio = Input.mousePosition.x;

        // Fling speed is the offset from the last 10-frame sample divided by this frame's
        // deltaTime alone; with no offset, the previous speed is kept.
        if ((jelenlegiEgerPozicio - elozoEgerPozicio) != 0)
            sebesseg = (jelenlegiEgerPozicio - elozoEgerPozicio) / Screen.width * 40 / Time.deltaTime;
    }
    void OnMouseDown()
    {
        mousedown();
    }
    void OnMouseUp()
    {
        mouseup();
    }
	// Update is called once per frame
    void Update()
    {
        if (mozog_e)
        {

            csigaMozgatas -= Input.mousePosition.x;
            // Turns the pixel change since the last frame into fortieths of screen width: 20 px
            // right on an 800 px screen gives 1, applied as 5 degrees about Vector3.down.
            csigaMozgatas = -csigaMozgatas / Screen.width * 40;
            
            Objektum.transform.Rotate(Vector3.down,csigaMozgatas*5);

            csigaMozgatas = Input.mousePosition.x;
            
            szamlalo++;
        }

        if (szamlalo == 10)
        {
            elozoEgerPozicio = Input.mousePosition.x;
            szamlalo = 0;
        }

        if (isScroll){
            // Each frame keeps 90% of the speed (huz), and the spin stops once the speed is within
            // -1..1. An infinite speed, as from a deltaTime of 0, skips the rotation.
            sebesseg *= huz;
            if (sebesseg != Mathf.Infinity && sebesseg != Mathf.NegativeInfinity)
                Objektum.transform.Rotate(Vector3.down, sebesseg * Time.deltaTime);
            if (sebesseg <= 0 && sebesseg >= -1 || (sebesseg >= 0 && sebesseg <= 1))
                isScroll = false;
        }
    }
}
