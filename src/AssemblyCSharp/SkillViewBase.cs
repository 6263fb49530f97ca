using UnityEngine;

namespace AssemblyCSharp
{
	/// <summary>The base of the skill-effect views.</summary>
	public class SkillViewBase : MonoBehaviour
	{
	}
}
