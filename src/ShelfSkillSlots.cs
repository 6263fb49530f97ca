using UnityEngine;
using AssemblyCSharp.Game;

/// <summary>A two-slot shelf of the skill pool.</summary>
public class ShelfSkillSlots : MonoBehaviour
{
	public GUISkillSlot slot1;
	public GUISkillSlot slot2;

	public bool IsFull {
		get { return slot1.Skill != null && slot2.Skill != null; }
	}

	public void Reset()
	{
		foreach (GUISkillSlot s in new GUISkillSlot[] { slot1, slot2 }) {
			s.Reset(true);
			s.type = GUISkillSlot.SkillSlotType.SkillPool;
		}
	}

	/// <summary>Fills slot1, then slot2; null when the shelf is full.</summary>
	public GUISkillSlot AddSkill(SkillBase skill, GUISkillSlot.SkillSlotType type)
	{
		GUISkillSlot slot = slot1.Skill == null ? slot1 : slot2.Skill == null ? slot2 : null;
		if (slot == null) return null;
		slot.Skill = skill;
		slot.type = type;
		return slot;
	}
}
