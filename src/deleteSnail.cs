/*
 * On mouse release, deletes the first snail Snails.loadAllSnails returns, if there is one, then
 * loads the list again and prints each remaining snail's name, points and first three part codes.
 * Each snail needs at least three PartCodes entries.
 */
using UnityEngine;
using AssemblyCSharp.DBObj;

public class deleteSnail : MonoBehaviour {
    void OnMouseUp() {
        if (Snails.loadAllSnails().Count > 0) {
            Snails.deleteSnail(Snails.loadAllSnails()[0].Name); 
        }
        foreach (Snails s in Snails.loadAllSnails()) {
            print("-------------------------------");
            print("Name " + s.Name.ToString());
            print("ExperiencePoints " + s.ExperiencePoints.ToString());
            print("UnUsedAttributePoints " + s.UnUsedAttributePoints.ToString());
            print("UnUsedSkillPoints " + s.UnUsedSkillPoints.ToString());
            print("fej " + s.PartCodes[0].ToString());
            print("test " + s.PartCodes[1].ToString());
            print("haz" + s.PartCodes[2].ToString());
        }

    }
}
