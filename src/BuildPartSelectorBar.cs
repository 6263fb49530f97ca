/*
 * Builds a horizontally scrolling row of toggle buttons, one for each part code of the chosen part
 * type, each showing that part's materials. It also selects the button matching the snail's
 * current part. Start asks the shared object repository for button instances and adds the radio
 * group and draggable slider components. Initialize and Refresh both rebuild the whole row through
 * buildComponent, which clears the previous buttons first. Scrolling is turned on only when there
 * are more than five buttons.
 */
using UnityEngine;
using AssemblyCSharp.Reference;
using System.Collections.Generic;

/*
 *This class handles the barThat contains the options for the body, shell, adornment or extension.
 * */

public class BuildPartSelectorBar : MonoBehaviour {
	private const string BUTTON_PREFAB_PATH = "Components/ToggleButton";
	private const string HEAD_MATERIAL_PATH_TEMPLATE = "CharCreate_snailParts/_bodies/bodies_{0}";
	private const string SHELL_MATERIAL_PATH_TEMPLATE = "CharCreate_snailParts/_shells/shell_{0}";
	private const string ADORNMENT_MATERIAL_PATH_TEMPLATE = "CharCreate_snailParts/_adornments/h_ad_{0}";
	private const string LOCKED_MATERIAL_PATH = "CharCreate_snailParts/locked";
	private const string EXTENSION_MATERIAL_PATH = "CharCreate_snailParts/_extensions/extensions_{0}";
	public GameObject mySlider;
	private string materialRoute;
	
	public GameObject leftArrow;
	public GameObject rightArrow;
	
	private Vector2 maxpos = new Vector2 (0.607f,-2.938558f);
	public float gapBetweenElements = 1.6f;
	private Vector3 firstPosition = new Vector3 (-8.883209f,-0.416327f,0.5060244f);
	public RadioButtonGroupContainer radioButtonGroup;
	private List<GameObject> myButtonsList = new List<GameObject> ();
	
	private DraggableSlider slider;
	
	void Start () {
		// Asks the repository to prepare 18 instances of the button prefab, which lendObject hands
		// out later.
		GameObjectRepository.getInstance ().initObjects (BUTTON_PREFAB_PATH, 18);
		
		radioButtonGroup = gameObject.AddComponent<RadioButtonGroupContainer>();
		slider = gameObject.AddComponent<DraggableSlider> ();
		slider.movableTransform = mySlider.transform;
		slider.verticalMovementEnabled = false;
		slider.horizontalMovementEnabled = true;
		slider.maximumPosition = maxpos;
		slider.endPositionMarker.ArrowLeft = leftArrow;
		slider.endPositionMarker.ArrowRight = rightArrow;
		slider.endPositionMarker.EndPositionOffset = 4f;
		slider.mitigation = new Vector3 (0.4f,0,0);
		
	}

	public void Initialize(SelectedPartMode partMode, int iconCode)
	{
		buildComponent (partMode, iconCode);
	}

	private void buildComponent(SelectedPartMode partMode, int iconCode){
		mySlider.transform.localPosition = new Vector3(-5.664673f,-2.194619f,-4.988512f);
		if (this.radioButtonGroup.myRadioButtons != null) {
			this.radioButtonGroup.deleteMyRadioButtonsList ();
		} else {
			this.radioButtonGroup.myRadioButtons = new List<BaseRadioButtonGroup> ();
		}
		
		// Buttons from the previous build are destroyed rather than kept, so each rebuild starts
		// from an empty row.
		if (this.myButtonsList != null) {
			foreach (GameObject g in this.myButtonsList) {
				Destroy (g);
			}
			this.myButtonsList.Clear ();
		}
		
		int i = 0;
		
		// A mode outside these four leaves the template from the previous build in place.
		switch (partMode) {
		case SelectedPartMode.BODY:
			this.materialRoute = HEAD_MATERIAL_PATH_TEMPLATE;
			break;
		case SelectedPartMode.SHELL:
			this.materialRoute = SHELL_MATERIAL_PATH_TEMPLATE;
			break;
		case SelectedPartMode.ADORNMENT:
			this.materialRoute = ADORNMENT_MATERIAL_PATH_TEMPLATE;
			break;
		case SelectedPartMode.EXTENSION:
			this.materialRoute = EXTENSION_MATERIAL_PATH;
			break;
		}
		
		int currentBodyPartCode = BodypartLoader.CodeFromBodyPart (partMode, iconCode);
		
		foreach (int code in BodypartLoader.GetAllPartCodeByPartType(partMode)) {
			
			GameObject n = GameObjectRepository.getInstance ().lendObject (BUTTON_PREFAB_PATH);
			RadioButtonGroupButtonMaterial rb = n.GetComponent<RadioButtonGroupButtonMaterial> ();
			
			n.transform.parent = mySlider.transform;
			// Buttons sit on one row spaced by gapBetweenElements. With the default gap of 1.6,
			// the third button (i = 2) lands at about -8.883 + 3.2 = -5.683.
			rb.transform.localPosition = new Vector3 (this.firstPosition.x + i * this.gapBetweenElements, this.firstPosition.y, this.firstPosition.z);
			
			// Each template takes the part code as its argument, and the suffix picks the normal
			// or the pressed material. The locked material is the same for every button.
			rb.normalImage = Resources.Load (string.Format (this.materialRoute + "_a", code)) as Material;
			rb.clickedImage = Resources.Load (string.Format (this.materialRoute + "_p", code)) as Material;
			rb.disabledImage = Resources.Load (string.Format (LOCKED_MATERIAL_PATH)) as Material;

			rb.name = code.ToString();
			
			this.radioButtonGroup.subscribePluss (rb);
			this.myButtonsList.Add (n);
			// If no code matches the current part, no selected index is set in this loop.
			if (currentBodyPartCode == code) {
				this.radioButtonGroup.SelectedItemIndex = i;
			}
			
			i++;
		}

		this.radioButtonGroup.Refresh ();
		
		if (i > 5) {
			this.slider.CanMove = true;
			this.slider.horizontalMovementEnabled = true;
			this.slider.EnablePositionMarkers(true);
			
		} else {
			this.slider.CanMove = false;
			this.slider.horizontalMovementEnabled = false;
			this.slider.EnablePositionMarkers(false);
		}
		
		// The left limit lets the row scroll just far enough to reveal the buttons past the fifth.
		// With eight buttons it is 0.607 - 3 × 1.6 = -4.193. With five or fewer buttons it lands
		// at or to the right of the maximum, but the slider cannot move in that case.
		this.slider.minimumPosition = new Vector2 (this.slider.maximumPosition.x - (i - 5) * gapBetweenElements , 0f);
		mySlider.transform.localPosition = new Vector3(0.6f,-2.194619f,-4.988512f);
	}
	
	public void Refresh(SelectedPartMode partMode, int iconCode) {
		buildComponent (partMode, iconCode);
	}
}
