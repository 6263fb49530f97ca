using UnityEngine;

/// <summary>The skills screen (on the character sheet); it remembers which skill is active.</summary>
public class SkillSelectionMenu : MonoBehaviour
{
	void Start()
	{
		MenuHandler menuHandler = MenuHandler.GetInstance();
		menuHandler.skillSelectionMenu = this;
		foreach (Camera c in transform.root.GetComponentsInChildren<Camera>()) c.enabled = false;
		menuHandler.CheckInScene(menuHandler.characterSheetSceneId, transform.root.gameObject);
	}

	public void SelectedSkillChanged(GUISkillSlot slot)
	{
		GUISkillPool.Instance.activeItem = slot.gameObject;
		GUISelectedSkillContainer.Instance.ActiveSkillCode = slot.Skill != null ? slot.Skill.SkillCode : 0;
	}
}
