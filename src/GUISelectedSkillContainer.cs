/*
 * Keeps the row of selected skill slots for the current snail in step with saved data. Init must
 * run first: it stores the menu player that Refresh later reads, fills the slots in order from the
 * snail's saved current skills and locks the empty ones. AddSkill and TryRemoveSkill change the
 * row in memory only, and SaveCurrentSkills writes the filled slots' codes back under the snail's
 * name. Refresh re-reads the snail's skill records to update levels and new markers, and tells the
 * skill selection menu which slot holds ActiveSkillCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.Reference;
using AssemblyCSharp.Game;

public class GUISelectedSkillContainer : MonoBehaviour
{
    public GUISkillSlot[] skillSlots;
    private MenuPlayer menuplayer;

    #region Singleton
    private static GUISelectedSkillContainer instance;
    public static GUISelectedSkillContainer Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The first instance to wake becomes Instance; later instances leave it unchanged, so Instance
    /// keeps pointing at the first one.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }
    #endregion

    /// <summary>
    /// Refresh matches filled slots against this code to re-announce the selected slot to the skill
    /// selection menu.
    /// </summary>
    private int activeSkillCode;
    public int ActiveSkillCode
    {
        get
        {
            return activeSkillCode;
        }
        set
        {
            activeSkillCode = value;
        }
    }

    /// <summary>
    /// Gets the number of active slots [that have skills already set]
    /// </summary>
    public int SkillCount
    {
        get
        {
            return skillSlots.Where(s => s.Skill != null).Count();
        }
    }

    public void Init()
    {
        menuplayer = MenuPlayer.getMenuPlayerInstance();
        List<Skills> snailSkills = CurrentSkills.load(menuplayer.CurrentSnail.Name);

        bool skillOverflow = false;

        // Every slot is reset and marked active, and slot i takes saved skill i. With 4 saved
        // skills and 6 slots, slots 4 and 5 stay empty with dragging and clicking off; saved
        // skills past the last slot are never shown.
        for (int i = 0; i < skillSlots.Length; i++)
        {
            skillSlots[i].Reset(true);
            skillSlots[i].IsActive = true;

            if (snailSkills.Count > i)
            {
                skillSlots[i].Skill = SkillCode.Decode(snailSkills[i].SkillCode, snailSkills[i].SkillLevel);

                // This is true on each filled slot whenever the saved list is longer than the slot
                // array, and it leads to the single error log after the loop.
                if (skillSlots.Length < snailSkills.Count)
                {
                    skillOverflow = true;
                }

                // New marking here checks only the code, not the level.
                if (NewSkillsDB.Load().ContainsKey(skillSlots[i].Skill.SkillCode))
                {
                    skillSlots[i].IsNew = true;
                }
                else
                {
                    skillSlots[i].IsNew = false;
                }
            }
            else
            {
                skillSlots[i].allowDrag = false;
                skillSlots[i].clickable = false;
            }
        }

        if (skillOverflow)
        {
            Debug.LogError("The player snail has more than 6 current skills! Adding only the first 6.");
        }
    }

    /// <summary>
    /// Clears the slot whose skill matches. It returns false and changes nothing when no slot holds
    /// the skill.
    /// </summary>
    public bool TryRemoveSkill(SkillBase skill)
    {
        GUISkillSlot ss = GUISkillSlot.FindSkillSlotBySkill(skillSlots, skill);
        if (ss == null)
        {
            return false;
        }
        ss.Reset(true);
        return true;
    }

    /// <summary>
    /// Fills the first empty slot in array order and tags it as a selected slot. It returns null
    /// when every slot is already filled.
    /// </summary>
    public GUISkillSlot AddSkill(SkillBase skill)
    {
        GUISkillSlot addedSlot = null;
        //look for empty spot and add skill
        for (int i = 0; i < skillSlots.Length; i++)
        {
            if (skillSlots[i].Skill == null)
            {
                skillSlots[i].Skill = skill;
                skillSlots[i].type = GUISkillSlot.SkillSlotType.Selected;
                addedSlot = skillSlots[i];
                break;
            }
        }

        return addedSlot;
    }

    /// <summary>
    /// Builds a fresh record from the filled slots in slot order, dropping duplicate codes. Only
    /// codes are stored, not levels, and the record is keyed by the current snail's name.
    /// </summary>
    public void SaveCurrentSkills()
    {
        CurrentSkills cs = new CurrentSkills();
        foreach (GUISkillSlot slot in skillSlots)
        {
            if (slot.Skill != null && !cs.ActualSkills.Contains(slot.Skill.SkillCode))
            {
                cs.ActualSkills.Add(slot.Skill.SkillCode);
            }
        }

        cs.Name = MenuPlayer.getMenuPlayerInstance().CurrentSnail.Name;

        cs.save();
    }

    /// <summary>
    /// Activates/Deactivates all dragging and clicking functionalities of all skills with value
    /// (does not toggle automatically, must be called with different values)
    /// </summary>
    public void SetActivityOfSkillMovements(bool active)
    {
        // Empty slots are left as they are, so slots locked by Init or Refresh stay locked even
        // when active is true.
        int skillcount = 0;
        foreach (GUISkillSlot slot in skillSlots)
        {
            if (slot.Skill != null)
            {
                slot.allowDrag = active;
                slot.clickable = active;
                skillcount++;
            }
        }
    }

    /// <summary>
    /// Depends on menuplayer, which Init sets. It loads all of the snail's skill records, not just
    /// the current ones, so a filled slot's level follows whatever is stored for its code.
    /// </summary>
    public void Refresh()
    {
        List<Skills> snailSkills = Skills.loadAllSnailSkills(menuplayer.CurrentSnail.Name);

        foreach (GUISkillSlot slot in skillSlots)
        {
            // The selection menu is told about the slot before its skill is re-decoded; the slot
            // object stays the same, so the menu holds the slot that will carry the refreshed
            // skill.
            if (slot != null && slot.Skill != null && slot.Skill.SkillCode == activeSkillCode)
            {
                MenuHandler.GetInstance().skillSelectionMenu.SelectedSkillChanged(slot);
            }
            if (slot.Skill != null)
            {
                foreach (Skills s in snailSkills)
                {
                    if (slot.Skill.SkillCode == s.SkillCode)
                    {
                        // Replaces the slot's skill with one decoded at the stored level. For
                        // example, a code stored at level 3 becomes a level-3 skill even if the
                        // slot held level 2.
                        slot.Skill = SkillCode.Decode(s.SkillCode, s.SkillLevel);
                        if (NewSkillsDB.Load().Where(x => x.Key == slot.Skill.SkillCode).Count() > 0)
                        {
                            slot.IsNew = true;
                        }
                        else
                        {
                            slot.IsNew = false;
                        }
                    }
                }
            }
            else
            {
                // Empty slots are locked and lose any new marker.
                slot.allowDrag = false;
                slot.clickable = false;
                slot.IsNew = false;
            }
        }
    }

}
