using UnityEngine;
using AssemblyCSharp.Game;

/// <summary>
/// A skill slot of the skills screen, in the selected row or on a pool shelf. A tap makes its skill
/// the active one; dragging a pool skill onto the selected row equips it, and dragging a selected
/// skill away from the row unequips it.
/// </summary>
public class GUISkillSlot : MonoBehaviour
{
	public enum SkillSlotType
	{
		Selected,
		SkillPool
	}

	private const float DROP_DISTANCE = 1f;

	public SkillSlotType type;
	public bool allowDrag = true;
	public bool clickable = true;

	private SkillBase skill;
	private bool isActive = true;
	private bool isNew;
	private bool pressed;
	private bool dragging;
	private Vector3 pressPointer;
	private Vector3 startLocal;
	private DraggableSlider heldSlider;

	public SkillBase Skill {
		get { return skill; }
		set {
			skill = value;
			if (renderer != null) renderer.enabled = skill != null;
		}
	}

	public bool IsActive {
		get { return isActive; }
		set {
			isActive = value;
			if (renderer != null) renderer.material.color = isActive ? Color.white : Color.grey;
		}
	}

	public bool IsNew {
		get { return isNew; }
		set {
			isNew = value;
			Transform marker = transform.FindChild("New");
			if (marker != null) marker.gameObject.SetActiveRecursively(value);
		}
	}

	public static GUISkillSlot FindSkillSlotBySkill(GUISkillSlot[] slots, SkillBase skill)
	{
		foreach (GUISkillSlot s in slots) {
			if (s.Skill != null && skill != null && s.Skill.SkillCode == skill.SkillCode) return s;
		}
		return null;
	}

	public void Reset(bool clear)
	{
		if (clear) Skill = null;
		IsNew = false;
		IsActive = true;
		allowDrag = true;
		clickable = true;
	}

	private Vector3 pointer()
	{
		Camera cam = TouchHandler.CurrentCamera;
		Vector3 screen = Input.mousePosition;
		if (cam == null) return screen;
		screen.z = (transform.position - cam.transform.position).magnitude;
		return cam.ScreenToWorldPoint(screen);
	}

	void OnMouseDown()
	{
		pressed = true;
		pressPointer = pointer();
		startLocal = transform.localPosition;
		// A press on a pool skill that can be dragged holds the pool's slider until the release, so
		// the drag moves the skill, not the pool.
		DraggableSlider slider = type == SkillSlotType.SkillPool && allowDrag && Skill != null && IsActive ? GUISkillPool.Instance.skillSlider : null;
		if (slider != null && slider.CanMove) {
			heldSlider = slider;
			slider.CanMove = false;
		}
	}

	void Update()
	{
		if (!pressed) return;
		Vector3 delta = pointer() - pressPointer;
		if (!dragging && delta.magnitude > 0.1f && allowDrag && Skill != null && IsActive) {
			dragging = true;
			GUISkillPool.Instance.draggedSlot = this;
		}
		if (dragging) {
			transform.position = transform.parent != null ? transform.parent.TransformPoint(startLocal) + delta : startLocal + delta;
		}
	}

	void OnMouseUp()
	{
		if (!pressed) return;
		pressed = false;
		if (heldSlider != null) {
			heldSlider.CanMove = true;
			heldSlider = null;
		}
		if (!dragging) {
			if (clickable && Skill != null) {
				MenuHandler.GetInstance().skillSelectionMenu.SelectedSkillChanged(this);
			}
			return;
		}
		dragging = false;
		drop();
		transform.localPosition = startLocal;
		GUISkillPool.Instance.draggedSlot = null;
	}

	private void drop()
	{
		GUISelectedSkillContainer selected = GUISelectedSkillContainer.Instance;
		bool nearRow = false;
		foreach (GUISkillSlot s in selected.skillSlots) {
			if (s != this && (s.transform.position - transform.position).magnitude <= DROP_DISTANCE) nearRow = true;
		}
		SkillBase dropped = Skill;
		if (type == SkillSlotType.SkillPool && nearRow) {
			if (selected.AddSkill(dropped) == null) return;
			GUISkillPool.Instance.TryRemoveSkillFromPool(dropped);
			selected.SaveCurrentSkills();
			GUISkillPool.Instance.Refresh();
		} else if (type == SkillSlotType.Selected && !nearRow) {
			selected.TryRemoveSkill(dropped);
			selected.SaveCurrentSkills();
			GUISkillPool.Instance.Refresh();
		}
	}
}
