/*
 * On mouse release, prints every stored snail: its name, experience, unused points and first three
 * part codes, then each skill record whose Name matches it, then its attributes.
 */
using UnityEngine;
using AssemblyCSharp.DBObj;

public class printSnails : MonoBehaviour
{
	void OnMouseUp()
	{
        foreach (Snails s in Snails.loadAllSnails())
        {
			print("-------------------------------");
            print("Name " + s.Name.ToString());
            print("ExperiencePoints " + s.ExperiencePoints.ToString());
            print("UnUsedAttributePoints " + s.UnUsedAttributePoints.ToString());
            print("UnUsedSkillPoints " + s.UnUsedSkillPoints.ToString());
            print("fej " + s.PartCodes[0].ToString());
            print("test "+ s.PartCodes[1].ToString());
            print("haz" + s.PartCodes[2].ToString());

			// The full skill list is loaded again for each snail and filtered by name, so snails
			// sharing a name list the same skills.
			foreach (var item in Skills.loadAllSkills())
			{
				if (item.Name == s.Name)
				{
                    print("SkillCode " + item.SkillCode);
                    print("SkillLevel " + item.SkillLevel);
                }
			}

            // Attributes loaded by name are stored on the snail's SnailAttributes before being
            // printed.
            s.SnailAttributes = Attributes.loadAttributes(s.Name);
            print("Dexterity " + s.SnailAttributes.Dexterity);
            print("Speed " + s.SnailAttributes.Speed);
            print("Strength " + s.SnailAttributes.Strength);

        }
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
