/*
 * Builds and arranges a vertically scrolling pool of skill shelves, two slots per shelf, holding
 * every known skill code that is not among the snail's current or selected skills. Init tears down
 * the old shelves and reloads the new-skill table and the snail's current skills; createSkills
 * then fills shelves through AddSkillToPool, which creates shelves and stretches the slider's
 * range as needed. During the opening spring animation, dragging and clicking are locked in both
 * the pool and the selected container, and InitialSpringFinished, run by iTween on completion,
 * unlocks them. Sort, used by Refresh and RefreshBuy, refills the existing shelves in the same
 * grouped order without creating new ones.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using AssemblyCSharp.DBObj;
using AssemblyCSharp.Reference;
using AssemblyCSharp.Game;
using AssemblyCSharp;

public class GUISkillPool : MonoBehaviour
{
    public GameObject skillContainer;
    public DraggableSlider skillSlider;
    public float shelfHeight;
    public GameObject protoShelf;
    public GUISelectedSkillContainer selectedContainer;
    public Camera centerCalculatorCamera;
    /// <summary>
    /// The pool item last picked. Sort reads its slot's skill code to re-announce the selection,
    /// and RefreshBuy scrolls it to the screen middle. It is not serialized, so it stays null until
    /// set at runtime.
    /// </summary>
    [System.NonSerialized]
    public GameObject activeItem;
    /// <summary>
    /// Shelves in creation order. Sort fills them front to back, so shelf i holds positions 2i and
    /// 2i+1 of the arranged list.
    /// </summary>
    public List<ShelfSkillSlots> allShelves = new List<ShelfSkillSlots>();
    public float initialSpringTime = 2f;

    private MenuPlayer menuplayer;
    /// <summary>
    /// Every slot handed out by AddSkillToPool; it is used for lookup by skill and for the drag
    /// lock while the slider moves.
    /// </summary>
    private List<GUISkillSlot> allPoolSkillSlots = new List<GUISkillSlot>();
    /// <summary>
    /// Maps skill code to level for skills marked new; Init loads it from NewSkillsDB.
    /// </summary>
    private Dictionary<int, int> newSkills = new Dictionary<int, int>();
    /// <summary>
    /// The slider content's local position at Awake. Init restores it before each rebuild, and the
    /// Init and Refresh springs return to its x and z.
    /// </summary>
    private Vector3 originalTransformLocal;
    [System.NonSerialized]
    public GUISkillSlot draggedSlot;

    void OnGUI()
    {
    }

    #region Singleton
    private static GUISkillPool instance;
    public static GUISkillPool Instance
    {
        get
        {
            // Logs an error when read before Awake, but still returns null.
            if (instance == null)
            {
                Debug.LogError("Trying to access GUISkillPool.Instance before it was created.");
            }
            return instance;
        }
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        originalTransformLocal = skillSlider.movableTransform.gameObject.transform.localPosition;

        //make sure only one subscriber is subbed
        skillSlider.movementChanged -= OnSliderMovementChanged;
        skillSlider.movementChanged += OnSliderMovementChanged;
    }
    #endregion

    public void Init()
    {
        // The minimum y is read before skillSlider.Reset() and written back afterwards as both the
        // minimum and the initial maximum, so the spring target below uses the value in place
        // before the reset.
        float sliderMin = skillSlider.minimumPosition.y;

        skillSlider.Reset();
        skillSlider.enabled = false;
        skillSlider.movableTransform.gameObject.transform.localPosition = originalTransformLocal;

        //destroy existing gameobjects that were scrolled so skills wont appear
        foreach (ShelfSkillSlots ss in allShelves)
        {
            ss.Reset();
            // DestroyImmediate removes each shelf at once rather than at frame end, so
            // createSkills below starts from an empty container.
            DestroyImmediate(ss.gameObject);
        }

        //reset data used to store skills
        allShelves = new List<ShelfSkillSlots>();
        allPoolSkillSlots.Clear();
        newSkills.Clear();
        newSkills = NewSkillsDB.Load();
        menuplayer = MenuPlayer.getMenuPlayerInstance();
        List<SkillBase> currents = new List<SkillBase>();
        List<Skills> snailActualSkills = CurrentSkills.load(menuplayer.CurrentSnail.Name);
        foreach (var a in snailActualSkills)
        {
            currents.Add(SkillCode.Decode(a.SkillCode, a.SkillLevel));
        }

        // The current skills are excluded: createSkills only pools codes that are not in the
        // snail's current list.
        createSkills(currents);
        //adding complete. start animation enabled after this bools.
        foreach (ShelfSkillSlots ss in allShelves)
        {
            //temporary disable every skill gui for move
            ss.slot1.allowDrag = false;
            ss.slot2.allowDrag = false;
            ss.slot1.clickable = false;
            ss.slot2.clickable = false;
        }

        // The selected container is locked too, so nothing can be dragged between the two while
        // the pool slides into place.
        selectedContainer.SetActivityOfSkillMovements(false);
        skillSlider.minimumPosition.y = sliderMin;
        skillSlider.initialMaximumPosition.y = sliderMin;

        Vector3 newTo = new Vector3(originalTransformLocal.x, skillSlider.minimumPosition.y, originalTransformLocal.z);
        // When the move ends after initialSpringTime seconds, iTween calls InitialSpringFinished
        // on this GameObject; until then the slider stays disabled.
        iTween.MoveTo(skillSlider.movableTransform.gameObject, iTween.Hash("isLocal", true, 
            "position", newTo, "time", initialSpringTime, "oncomplete", "InitialSpringFinished", "oncompletetarget", this.gameObject));
    }

    //called after init has been ran and all skill slots have been added. Enables slider for movement and skill gui to be movable by mouse.
    private void InitialSpringFinished()
    {
        // This also runs at the end of the RefreshBuy and Refresh animations, so each of them
        // re-enables the slider, the selected container and every shelf slot, whether or not they
        // were locked.
        skillSlider.enabled = true;
        selectedContainer.SetActivityOfSkillMovements(true);
        foreach (ShelfSkillSlots ss in allShelves)
        {
            //enable every skill gui for move again
            ss.slot1.allowDrag = true;
            ss.slot2.allowDrag = true;
            ss.slot1.clickable = true;
            ss.slot2.clickable = true;
        }
    }

    public GUISkillSlot AddSkillToPool(SkillBase skill, bool isActive)
    {
        GUISkillSlot addedSlot = null;

        // The first shelf in creation order that is not full takes the skill, so shelves fill one
        // after another.
        ShelfSkillSlots ss = allShelves.Where(x => !x.IsFull).Select(x => x).FirstOrDefault();

        if (ss == null)
        {
            // The prototype's local scale is reapplied after parenting, because assigning
            // transform.parent keeps the world scale and would otherwise alter the local one.
            Vector3 scale = protoShelf.transform.localScale;
            GameObject go = Instantiate(protoShelf) as GameObject;
            ss = go.GetComponent<ShelfSkillSlots>();
            ss.Reset();
            allShelves.Add(ss);
            // Names are numbered from 1 by position in allShelves; for example, the third shelf
            // becomes SkillShelf_left_3.
            go.name = string.Format("SkillShelf_left_{0}", allShelves.IndexOf(ss) + 1);
            go.transform.parent = skillContainer.transform;
            go.transform.localScale = scale;
            skillContainer.GetComponent<TableLayout>().Refresh();
            // Each new shelf extends the slider's scroll range by one shelfHeight.
            skillSlider.maximumPosition += new Vector2(0, shelfHeight);
            ss.Reset();
        }

        GUISkillSlot slot = ss.AddSkill(skill, GUISkillSlot.SkillSlotType.SkillPool);
        // New when the code is stored as new at this skill's level.
        slot.IsNew = newSkills.ContainsKey(skill.SkillCode) && newSkills[skill.SkillCode] == skill.Level;
        // A slot is recorded only when no recorded slot holds a Skill equal to this one under ==,
        // so adding the same skill object again keeps a single entry.
        if (allPoolSkillSlots.Where(x => x.Skill == slot.Skill).Count() == 0)
        {
            allPoolSkillSlots.Add(slot);
        }

        slot.IsActive = isActive;
        addedSlot = slot;
        return addedSlot;
    }

    /// <summary>
    /// Empties the first recorded slot holding this skill, but its shelf and layout stay. It
    /// returns false when no recorded slot holds the skill.
    /// </summary>
    public bool TryRemoveSkillFromPool(SkillBase skill)
    {
        GUISkillSlot skillSlot = null;
        skillSlot = allPoolSkillSlots.Cast<GUISkillSlot>().Where(s => s.Skill == skill).FirstOrDefault();
        if (skillSlot == null)
        {
            return false;
        }
        skillSlot.Skill = null;
        return true;
    }

    /// <summary>
    /// Returns the first recorded, filled slot with this code, or null if there is none.
    /// </summary>
    public GUISkillSlot GetSkillSlotBySkill(int skillCode)
    {
        return allPoolSkillSlots.Where(ss => ss.Skill != null).Where(ss => ss.Skill.SkillCode == skillCode).FirstOrDefault();
    }

    /// <summary>
    /// A process-wide counter: every read of PriceID increments it before returning, so the first
    /// read gives 1 and the next gives 2. Merely reading the property changes it.
    /// </summary>
    static private int priceID = 0;
    public static int PriceID
    {
        get
        {
            priceID++;
            return priceID;
        }
    }

    /// <summary>
    /// Does nothing unless activeItem is set.
    /// </summary>
    public void RefreshBuy()
    {
        if (activeItem != null)
        {
            Sort();

            Vector3 screenMiddleWorld = new Vector3(0, 0, 0);
            float toMove = 0f;
            //get position of the skill just bought, and align it to the center of the screen
            screenMiddleWorld = new Vector3(activeItem.transform.position.x, TransformUtils.GetScreenWorldMiddle(centerCalculatorCamera).y, activeItem.transform.position.z);
            // toMove is the vertical gap between the screen middle and the item. With the middle
            // at y 0 and the item at y 3 it is 3, flipped to -3 because the item is above, so the
            // content moves down 3 and the item lands on the middle; an item at y -2 gives +2.
            toMove = Mathf.Abs(TransformUtils.GetScreenWorldMiddle(centerCalculatorCamera).y + -1 * activeItem.transform.position.y);

            //reverse the direction when the skill is above the screen middle
            if (screenMiddleWorld.y < activeItem.transform.position.y)
            {
                toMove *= -1;
            }

            //goin for buy animation
            Vector3 newTo = new Vector3(skillSlider.movableTransform.position.x, skillSlider.movableTransform.position.y + toMove, skillSlider.movableTransform.position.z);

            // This move is in world space, unlike the ones in Init and Refresh, and it also ends
            // in InitialSpringFinished.
            iTween.MoveTo(skillSlider.movableTransform.gameObject, iTween.Hash("isLocal", false, "position", newTo, "time", initialSpringTime, "oncomplete", "InitialSpringFinished", "oncompletetarget", this.gameObject));
        }
    }

    /// <summary>
    /// Re-sorts the shelves, then springs the content back to the minimum scroll position in local
    /// space.
    /// </summary>
    public void Refresh()
    {
        Sort();

        Vector3 newTo = new Vector3(originalTransformLocal.x, skillSlider.minimumPosition.y, originalTransformLocal.z);
        iTween.MoveTo(skillSlider.movableTransform.gameObject, iTween.Hash("isLocal", true,
            "position", newTo, "time", initialSpringTime, "oncomplete", "InitialSpringFinished", "oncompletetarget", this.gameObject));
    }

    /// <summary>
    /// Re-lays skills into the existing shelves. The slider's bounds are saved before
    /// skillSlider.Reset() and restored after it, so the bounds set by AddSkillToPool are the ones
    /// in place afterwards.
    /// </summary>
    private void Sort()
    {
        // Stays zero when nothing is picked or the picked slot is empty.
        int activeSkillCode = 0;
        if (activeItem != null && activeItem.GetComponent<GUISkillSlot>().Skill != null)
        {
            activeSkillCode = activeItem.GetComponent<GUISkillSlot>().Skill.SkillCode;
        }
        Vector3 originalPosition = new Vector3(skillSlider.movableTransform.position.x, skillSlider.movableTransform.position.y, skillSlider.movableTransform.position.z);
        Vector2 oldMax = new Vector2(skillSlider.maximumPosition.x, skillSlider.maximumPosition.y),
            oldMin = new Vector2(skillSlider.minimumPosition.x, skillSlider.minimumPosition.y);
        skillSlider.Reset();

        skillSlider.maximumPosition = oldMax;
        skillSlider.minimumPosition = oldMin;

        List<SkillBase> allMaxed = new List<SkillBase>();
        List<SkillBase> allInactive = new List<SkillBase>();
        List<SkillBase> allLockedInactive = new List<SkillBase>();
        List<SkillBase> allLocked = new List<SkillBase>();

        //get all selected skills and add them not to use in pool
        List<SkillBase> allSelected = new List<SkillBase>();
        // Here the selected container's singleton supplies the excluded skills, whereas
        // createSkills uses the saved current list.
        foreach (GUISkillSlot s in GUISelectedSkillContainer.Instance.skillSlots)
        {
            if (s.Skill != null)
            {
                allSelected.Add(s.Skill);
            }
        }

        // Each code goes into one of four groups: owned with SkillCharge -1, owned with another
        // charge, not owned with a level-0 charge other than -1, and not owned with charge -1.
        // toArrange then lists the groups in that order.
        foreach (int skillcode in SkillCode.allSkillCode)
        {
            if (allSelected.Where(x => x.SkillCode == skillcode).Count() == 0)
            {
                Skills sk = Skills.loadAllSnailSkills(menuplayer.CurrentSnail.Name).Where(x => x.SkillCode == skillcode).FirstOrDefault();
                if (sk != null)
                {
                    if (sk.SkillCharge != -1)
                    {
                        allMaxed.Add(SkillCode.Decode(sk.SkillCode, sk.SkillLevel));
                    }
                    else
                    {
                        allInactive.Add(SkillCode.Decode(sk.SkillCode, sk.SkillLevel));
                    }
                }
                else
                {
                    if (SkillCode.Decode(skillcode, 0).SkillCharge != -1)
                    {
                        allLockedInactive.Add(SkillCode.Decode(skillcode, 0));
                    }
                    else
                    {
                        allLocked.Add(SkillCode.Decode(skillcode, 0));
                    }
                }
            }
        }

        //arrange shelves
        List<SkillBase> toArrange = new List<SkillBase>();
        foreach (SkillBase b in allInactive)
        {
            toArrange.Add(b);
        }
        foreach (SkillBase b in allMaxed)
        {
            toArrange.Add(b);
        }
        foreach (SkillBase b in allLockedInactive)
        {
            toArrange.Add(b);
        }
        foreach (SkillBase b in allLocked)
        {
            toArrange.Add(b);
        }

        int i = 0;
        List<SkillBase> InactiveSkills = new List<SkillBase>();
        // Shelf i takes positions 2i and 2i+1. For example, 5 skills over 3 shelves puts 0 and 1
        // on the first shelf, 2 and 3 on the second, and 4 alone on the third, whose second slot
        // stays as Reset left it. Skills beyond two per existing shelf are not placed.
        foreach (ShelfSkillSlots s in allShelves)
        {
            s.Reset();
            if (2 * i < toArrange.Count)
            {

                GUISkillSlot slot1 = s.AddSkill(toArrange[2 * i], GUISkillSlot.SkillSlotType.SkillPool);
                Skills sk = Skills.loadAllSnailSkills(menuplayer.CurrentSnail.Name).Where(x => x.SkillCode == s.slot1.Skill.SkillCode).FirstOrDefault();
                // Owned skills are active and are marked new when their code is in newSkills at
                // any level. Unowned skills are inactive, and their new marker is not set here.
                if (sk != null)
                {
                    slot1.IsActive = true;
                    slot1.IsNew = newSkills.ContainsKey(slot1.Skill.SkillCode);
                }
                else
                {
                    slot1.IsActive = false;
                }
                InactiveSkills.Add(toArrange[2 * i]);
            }
            if (2 * i + 1 < toArrange.Count)
            {
                GUISkillSlot slot2 = s.AddSkill(toArrange[2 * i + 1], GUISkillSlot.SkillSlotType.SkillPool);
                Skills sk = Skills.loadAllSnailSkills(menuplayer.CurrentSnail.Name).Where(x => x.SkillCode == s.slot2.Skill.SkillCode).FirstOrDefault();
                if (sk != null)
                {
                    slot2.IsActive = true;
                    slot2.IsNew = newSkills.ContainsKey(slot2.Skill.SkillCode);
                }
                else
                {
                    slot2.IsActive = false;
                }
                InactiveSkills.Add(toArrange[2 * i + 1]);
            }
            i++;
        }

        //remove inactive skills from pool
        foreach (SkillBase s in InactiveSkills)
        {
            toArrange.Remove(s);
        }

        //now everything is full. perfecto. fix selected skill thingi.
        if (activeItem != null)
        {
            // Skills may have moved to other slots, so the menu is told again about whichever slot
            // now holds the remembered code.
            foreach (ShelfSkillSlots s in allShelves)
            {
                if (s.slot1 != null && s.slot1.Skill != null && s.slot1.Skill.SkillCode == activeSkillCode)
                {
                    MenuHandler.GetInstance().skillSelectionMenu.SelectedSkillChanged(s.slot1);
                }
                if (s.slot2 != null && s.slot2.Skill != null && s.slot2.Skill.SkillCode == activeSkillCode)
                {
                    MenuHandler.GetInstance().skillSelectionMenu.SelectedSkillChanged(s.slot2);
                }
            }
        }
    }

    //remove shelf with skill no skill. :D
    private void RemoveEmptyShelves()
    {
        // ToList takes a snapshot, so removing shelves from allShelves inside the loop does not
        // disturb the enumeration.
        IEnumerable<ShelfSkillSlots> allEmptyShelves = allShelves.Cast<ShelfSkillSlots>().Where(s => s.slot1.Skill == null && s.slot2.Skill == null).ToList();
        int emptyCount = allEmptyShelves.Count();

        for (int i = 0; i < emptyCount; i++)
        {
            ShelfSkillSlots toDelete = allEmptyShelves.ElementAt(i);
            allShelves.Remove(toDelete);
            DestroyImmediate(toDelete.gameObject);
        }
    }

    //create skill skill game object with appropriate values.
    private void createSkills(List<SkillBase> currents)
    {
        // Groups codes the same way as Sort. Owned skills are added active and unowned ones
        // inactive, and AddSkillToPool creates shelves as the groups fill them.
        List<SkillBase> allMaxed = new List<SkillBase>();
        List<SkillBase> allInactive = new List<SkillBase>();
        List<SkillBase> allLocked = new List<SkillBase>();

        List<SkillBase> allLockedInactive = new List<SkillBase>();

        foreach (int skillcode in SkillCode.allSkillCode)
        {
            if (currents.Where(x => x.SkillCode == skillcode).Count() == 0)
            {
                Skills sk = Skills.loadAllSnailSkills(menuplayer.CurrentSnail.Name).Where(x => x.SkillCode == skillcode).FirstOrDefault();
                if (sk != null)
                {
                    if (sk.SkillCharge != -1)
                    {
                        allMaxed.Add(SkillCode.Decode(sk.SkillCode, sk.SkillLevel));
                    }
                    else
                    {
                        allInactive.Add(SkillCode.Decode(sk.SkillCode, sk.SkillLevel));
                    }
                }
                else
                {
                    if (SkillCode.Decode(skillcode, 0).SkillCharge != -1)
                    {
                        allLockedInactive.Add(SkillCode.Decode(skillcode, 0));
                    }
                    else
                    {
                        allLocked.Add(SkillCode.Decode(skillcode, 0));
                    }
                }
            }
        }

        foreach (SkillBase sk in allInactive)
        {
            AddSkillToPool(sk, true);
        }

        foreach (SkillBase sk in allMaxed)
        {
            AddSkillToPool(sk, true);
        }

        foreach (SkillBase sk in allLockedInactive)
        {
            AddSkillToPool(sk, false);
        }

        foreach (SkillBase sk in allLocked)
        {
            AddSkillToPool(sk, false);
        }
    }

    /// <summary>
    /// Handles the slider's movementChanged event: dragging is off for every recorded pool slot
    /// while the slider moves and back on when it stops. Clicking is not changed.
    /// </summary>
    public void OnSliderMovementChanged(bool isMoving)
    {
        if (isMoving)
        {
            foreach (GUISkillSlot s in allPoolSkillSlots)
            {
                s.allowDrag = false;
            }
        }
        else
        {
            foreach (GUISkillSlot s in allPoolSkillSlots)
            {
                s.allowDrag = true;
            }
        }
    }
}
