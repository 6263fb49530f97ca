/*
 * Button behaviour that tints an optional text object on hover. On release it raises OnClick and
 * OnButtonReleased, then loads a scene by index unless a handler suppressed it. Unity's mouse
 * callbacks forward to public methods that other code can also call. Press and release do nothing
 * unless notUseAble is false, and it starts true.
 */
using UnityEngine;

public class buttonHandlerTutorial : MonoBehaviour {

    public GameObject text;

    public int redirectToScene;

    public string buttonName;

    public bool clickableWhileHidden;

    private bool isClickSuppressed;

    public Color originalColor = Color.white;
    public Color highlightColor = Color.green;

    public bool notUseAble = true;

    public bool NotUseAble {
        get { return this.notUseAble; }
        set { this.notUseAble = value; }
    }

    public delegate void buttonEvent(buttonHandlerTutorial sender);

    public event buttonEvent OnClick;
    public event buttonEvent OnButtonPressed;
    public event buttonEvent OnButtonReleased;

    void Start() {
        if (text != null)
            text.renderer.material.color = originalColor;
    }

    void OnMouseEnter() {
        this.mouseenter();
    }

    void OnMouseExit() {
        this.mouseexit();
    }

    void OnMouseUp() {
        this.mouseup();
    }

    void OnMouseDown() {
        this.mousedown();
    }

    public void mouseenter() {
        if (this.text != null) this.text.renderer.material.color = highlightColor;
    }

    public void mouseexit() {
        if (this.text != null)
            this.text.renderer.material.color = originalColor;
    }


    public void mouseup() {
        if (!this.notUseAble) {
            // A release is ignored while this object's renderer is hidden, unless
            // clickableWhileHidden is set.
            if (!renderer.enabled && !this.clickableWhileHidden) {
                return;
            }
            // Cleared before the events, so only suppressClick calls made by those handlers during
            // this release can cancel the scene load.
            this.isClickSuppressed = false;
            if (this.OnClick != null) {
                this.OnClick(this);
            }
            if (this.OnButtonReleased != null) {
                this.OnButtonReleased(this);
            }

            if (this.isClickSuppressed) {
                return;
            }
            // -1 means no scene change; an unset field is 0 and loads scene index 0.
            if (this.redirectToScene != -1) {
                Application.LoadLevel(this.redirectToScene);
            }
        }

    }

    public void mousedown() {
        if (!this.notUseAble && this.OnButtonPressed != null) {
            this.OnButtonPressed(this);
        }
    }

    public void suppressClick() {
        if (!this.notUseAble) {
            this.isClickSuppressed = true;
        }
    }
}
