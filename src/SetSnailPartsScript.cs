/*
 * Shows one body, one shell and an optional adornment on a snail rig by switching child objects on
 * and off, and swaps or blends the body's material. Each public part setter stores its field and,
 * unless the snail is hidden, calls updateParts. updateParts clamps the values, disables all
 * bodies and shells, enables the chosen ones and rebuilds the adornment. The material setters go
 * through setRequiredMaterial. While blending is on, Update moves elapsedBlendTime by frame time,
 * and updateBlendedMaterial writes the fraction to the shader and raises the finished events.
 * Awake has to run first, because it finds the root transforms and stores the default material.
 */
using UnityEngine;
using AssemblyCSharp;
using AssemblyCSharp.Reference;

/// <summary>
/// Unity also runs Start and Update for this script in the editor, so part changes can show outside
/// play mode.
/// </summary>
[ExecuteInEditMode()]
public class SetSnailPartsScript : MonoBehaviour {
	public const int NUMBER_OF_HEADS = 18; // Set number of heads
	public const int NUMBER_OF_SHELLS = 36; // Set number of shells
	public const int NUMBER_OF_BODIES = 18; // Set number of body shapes
	public const int NUMBER_OF_ADORNMENTS = 7; // Set number adornments
	public const int NUMBER_OF_EXTENSIONS = 4; // Set number of shell extensions
	
	
	/// <summary>
	/// updateParts never reads _head; a head choice shows only through _body while
	/// separateHeadFromBody is false.
	/// </summary>
	public int _head = 1;
	/// <summary>
	/// Ids start at 1; 0 in _shell or _body means none is shown, and updateParts clamps both to 0
	/// up to the matching NUMBER_OF_ constant.
	/// </summary>
	public int _shell = 1;
	public int _body = 1;
	
	/// <summary>
	/// 0 means no adornment or no shell extension; updateParts clamps the adornment to 0 up to
	/// NUMBER_OF_ADORNMENTS, while the extension is not clamped and only selects a tier child by
	/// name.
	/// </summary>
	public int _adornment = 0;
	public int _extension = 0;
	
	/// <summary>
	/// While false, body follows head and the body setter does nothing.
	/// </summary>
	public bool separateHeadFromBody = false;

	/// <summary>
	/// Only read in Update; while it is true, updateParts runs every frame.
	/// </summary>
	private bool dbg_updateParts = false;
	
	private Transform bodyRootObject;
	private Transform shellRootObject;
	private Transform adornmentRootObject;
	
	private bool hidden = false;
	private Material defaultMaterial;
	private bool useCustomMaterial = false;
	private bool useMaterialBlend = false;
	private Material customMaterial;
	private Material blendMaterial;
	private float materialBlendTime = 1.5f; // Seconds
	/// <summary>
	/// Runs from 0 to materialBlendTime; updateBlendedMaterial clamps it into that range.
	/// </summary>
	private float elapsedBlendTime; // Seconds
	private BlendDirection blendDirection = BlendDirection.FORWARD;

	public delegate void basicSetSnailPartsDelegate (SetSnailPartsScript sender);
	/// <summary>
	/// Raised from updateBlendedMaterial on every frame that a forward blend sits at its end, not
	/// only once.
	/// </summary>
	public event basicSetSnailPartsDelegate MaterialBlendFinished;
	public event basicSetSnailPartsDelegate BackwardsMaterialBlendFinished;
	
	/// <summary>
	/// The adornment instance currently attached; updateParts destroys it and makes a new one each
	/// time it runs.
	/// </summary>
	private GameObject adornmentObject;
	
	/// <summary>
	/// Static, so it is loaded only by the first Awake that finds it null and is then shared by
	/// every instance; updateParts poses the rig with it while attaching an adornment.
	/// </summary>
	public static TransformSnapshot INITIAL_SNAIL_TRANSFORM;
	
	#region Properties
	
	public int head {
		get{
			return _head;
		}
		set{
			// Example: with separateHeadFromBody false, setting head to 5 also sets _body to 5, so
			// body 5 is the one shown.
			_head = value;
			if (!separateHeadFromBody) {
				_body = value;
			}
			
			// While hidden, each setter only stores its value; setting Hidden to false applies
			// them all in one updateParts call.
			if (!hidden) {
				updateParts();
			}
		}
	}

	public int body {
		get{
			return _body;
		}
		set{
            // Ignored while the body is tied to the head, so the value is not even stored.
            if (!separateHeadFromBody) {
                return;
            }
			
			_body = value;
			
			if (!hidden) {
				updateParts();
			}
		}
	}

	public int shell {
		get{
			return _shell;
		}
		set{
			_shell = value;
			if (!hidden) {
				updateParts();
			}
		}
	}
	
	public int adornment {
		get{
			return _adornment;
		}
		set{
			_adornment = value;
			
			if (!hidden) {
				updateParts();
			}
		}
	}
	
	public int extension {
		get {
			return _extension;
		}
		set {
			_extension = value;
			
			if (!hidden) {
				updateParts();
			}
		}
	}
	
	public bool Hidden {
		// Hiding and unhiding both refresh the parts; updateParts checks the flag.
		set {
			hidden = value;
			updateParts();
		}
	}
	
	public bool UseCustomMaterial {
		set {
			useCustomMaterial = value;
			setRequiredMaterial();
		}
	}
	
	public bool UseMaterialBlend {
		set {
			useMaterialBlend = value;
			setRequiredMaterial();
		}
	}
	
	public BlendDirection BlendDirection {
		get {
			return blendDirection;
		}
		set {
			blendDirection = value;
		}
	}
	
	public Material CustomMaterial {
		set {
			customMaterial = value;
			setRequiredMaterial();
		}
	}
	
	public float MaterialBlendTime {
		get {
			return materialBlendTime;
		}
		set {
			// Negative values are stored as 0.
			if (value > 0) {
				materialBlendTime = value;
			} else {
				materialBlendTime = 0;
			}
		}
	}
	
	#endregion
	
	#region Unity Events
	private void Awake() {
		
		// Body variants are the direct children of this transform, which getBodyTransform reads by
		// index.
		bodyRootObject = this.transform;
		// not the best but whatever will do for now
		shellRootObject = transform.FindRecursively("Bone029"); 
		adornmentRootObject = transform.FindRecursively("Bone034"); 


		if (INITIAL_SNAIL_TRANSFORM == null) {
			INITIAL_SNAIL_TRANSFORM = TransformSnapshot.buildFromString(((TextAsset)Resources.Load("initialSnailStructure")).text);
			INITIAL_SNAIL_TRANSFORM.IgnoreRootGameObjectName = true;
		}
		
		// _body must be 1 to NUMBER_OF_BODIES here, since getBodyTransform reads child _body - 1;
		// the material found is the one setDefaultMaterial puts back.
		saveDefaultMaterial();
	}
	
	// Use this for initialization
	void Start () {
		// Applies the serialized part values once Awake has found the roots.
		updateParts();
	}
	
	// Update is called once per frame
	void Update () {
		// A BACKWARD direction counts elapsed time down toward 0 instead of up.
		if (useMaterialBlend) {
			if (blendDirection == BlendDirection.FORWARD) {
				elapsedBlendTime += Time.deltaTime;
			} else {
				elapsedBlendTime -= Time.deltaTime;
			}
			updateBlendedMaterial();
		}
	
		if (dbg_updateParts) {
			updateParts();
		}
	}
	#endregion
	
	#region Public methods
	/// <summary>
	/// Resets the blend timer.
	/// <para>If blend direction is FORWARD, elapsed time is set to zero.</para>
	/// <para> If blend direction is BACKWARD, elapsed time is set to the full blend time.</para>
	/// </summary>
	public void resetBlendTimer() {
		if (blendDirection == BlendDirection.FORWARD) {
			elapsedBlendTime = 0;
        }
		if (blendDirection == BlendDirection.BACKWARD) {
			elapsedBlendTime = materialBlendTime;
        }
	}
	#endregion
	
	#region Private methods
	private void updateParts() {
		
		// Example: _body 25 becomes 18 and -3 becomes 0; the clamped value is written back, so
		// later reads and material calls see it.
		if (_body < 0) _body = 0;
		
		if (_body > NUMBER_OF_BODIES) _body = NUMBER_OF_BODIES;
		
		// Every body is switched off first, so at most one stays active afterwards.
		for (int i = 0; i < NUMBER_OF_BODIES; i++) {
			getBodyTransform(i+1).gameObject.SetActiveRecursively(false);
			getBodyTransform(i+1).renderer.enabled = false;
		}
		
		if (!hidden && _body != 0) {
			getBodyTransform(_body).gameObject.SetActiveRecursively(true);
			getBodyTransform(_body).renderer.enabled = true;
		}
		
		
		
		
		
		if (_shell < 0) _shell = 0;
		
		if (_shell > NUMBER_OF_SHELLS) _shell = NUMBER_OF_SHELLS;
		
		// getShellTransform uses the id as the child index, so this loop covers children 1 to
		// NUMBER_OF_SHELLS of shellRootObject.
		for (int i = 0; i < NUMBER_OF_SHELLS; i++) {
			getShellTransform(i+1).gameObject.SetActiveRecursively(false);
			getShellTransform(i+1).renderer.enabled = false;
		}
		
		if (!hidden && _shell != 0) {
			// Example: shell 5 with extension 2 looks for a child named shell_05_tier_02 and, if
			// none exists, uses shell_05.
			string shellAssetName = string.Format("shell_{0:D2}", _shell);
			string extensionName = string.Empty;
			
			if (_extension != 0) {
				extensionName = string.Format("_tier_{0:D2}", extension);
			}
			
			Transform shellTrans = shellRootObject.FindChild(shellAssetName + extensionName);
			
			if (shellTrans == null) {
				shellTrans = shellRootObject.FindChild(shellAssetName);
			}
			
			// The shell is found by name, not by index, so shellRootObject needs a child with one
			// of the two names.
			shellTrans.gameObject.SetActiveRecursively(true);
			shellTrans.renderer.enabled = true;
		}
		
		
		
		
		
		if (_adornment < 0) _adornment = 0;
		
		if (_adornment > NUMBER_OF_ADORNMENTS) _adornment = NUMBER_OF_ADORNMENTS;
		
		//Destroy previously instantiated gameobject
		if (adornmentObject != null) {
			// DestroyImmediate also works in edit mode, where Destroy is not allowed.
			DestroyImmediate(adornmentObject);
		}
		
		if (!hidden && _adornment != 0) {
			// Example: adornment 3 loads the prefab Adornments/snail_props_head_03.
			adornmentObject = (GameObject)Instantiate(Resources.Load(string.Format("Adornments/snail_props_head_{0:D2}", _adornment)));
			// Offsets are looked up by the current body number; a body with no entry gets zero
			// position, unit scale and no extra rotation.
			SnailParts values = Reference.BodypartLoader.DecodeFromCode(Reference.BodypartLoader.CodeFromBodyPart(SelectedPartMode.ADORNMENT, _adornment));
			
			// The current pose is saved and the rig is put into the stored initial pose, so the
			// adornment is parented and offset against that pose; the saved pose is restored at
			// the end.
			TransformSnapshot backupSnap = new TransformSnapshot(this.transform);
			INITIAL_SNAIL_TRANSFORM.restoreTransform(this.gameObject, TransformSnapshot.SnapshotRestoreMode.GLOBAL);
			
			adornmentObject.transform.parent = adornmentRootObject;
			adornmentObject.layer = adornmentRootObject.gameObject.layer;
			
			if (values.positionOffset.ContainsKey(_body))
				adornmentObject.transform.localPosition = values.positionOffset[_body];
			else
				adornmentObject.transform.localPosition = Vector3.zero;
				
			if (values.scaleOffset.ContainsKey(_body))
				adornmentObject.transform.localScale = values.scaleOffset[_body];
			else
				adornmentObject.transform.localScale = new Vector3(1, 1, 1);
				
			if (values.rotationOffset.ContainsKey(_body))
				adornmentObject.transform.Rotate(values.rotationOffset[_body]);
			
			backupSnap.restoreTransform(this.gameObject, TransformSnapshot.SnapshotRestoreMode.GLOBAL);
		}
	}
	
	private void updateBlendedMaterial() {
		if (blendMaterial == null) {
			return;
		}
		
		// Clamping keeps the timer at either end while frames keep adding or subtracting time.
		elapsedBlendTime = Mathf.Clamp(elapsedBlendTime, 0, materialBlendTime);
		
		// A blend time of 0 jumps straight to the end of the blend.
		float value = materialBlendTime > 0 ? (elapsedBlendTime/materialBlendTime) : (blendDirection == BlendDirection.FORWARD ? 1 : 0);
		// Example: with a blend time of 1.5 and 0.75 seconds elapsed, the shader gets _Blend 0.5.
		blendMaterial.SetFloat("_Blend", value);
		
		// The small tolerance counts a value within 0.00005 of an end as finished; a backward
		// blend at 0 raises BackwardsMaterialBlendFinished on every such frame.
		if (value - 0.00005f < 0 && blendDirection == BlendDirection.BACKWARD) {
			if (BackwardsMaterialBlendFinished != null) {
				BackwardsMaterialBlendFinished(this);
			}
		}
		if (value + 0.00005f > 1 && blendDirection == BlendDirection.FORWARD) {
			if (MaterialBlendFinished != null) {
				MaterialBlendFinished(this);
			}
		}
	}
	
	private Transform getBodyTransform(int body_id) {
		// Body ids start at 1, so body 1 is child 0.
		return bodyRootObject.GetChild(body_id-1);
	}

	private Transform getShellTransform(int shell_id) {
		// Shell ids map to the same child index, unlike body ids.
		return shellRootObject.GetChild(shell_id);
	}
	
	private Transform getAdornmentTransform(int adornment_id) {
		return null;
	}
	#endregion
	
	#region Material methods
	private void setCustomMaterial() {
		if (customMaterial == null) {
			Debug.LogError("Trying to use custom material but it is not set!");
			return;
		}
		
		// Sets the tiling on the shared material itself, which affects every renderer that uses
		// it.
		customMaterial.mainTextureScale = new Vector2(4, 4);
		getBodyTransform(_body).renderer.sharedMaterial = customMaterial;
	}
	
	private void setBlendMaterial() {
		if (customMaterial == null) {
			Debug.LogError("Trying to material blending but custom sharedMaterial is not set!");
			return;
		}
		
		if (blendMaterial == null) {
			Shader shader = Shader.Find("Custom/BlendMaterialShader");
			// Created on the first call only and reused after that.
			blendMaterial = new Material(shader);
		}
		
		// Texture 1 is the stored default and texture 2 the custom one, tiled 8 times; the _Blend
		// value set in updateBlendedMaterial mixes the two.
		blendMaterial.SetTexture("_TexMat1", defaultMaterial.mainTexture);
		blendMaterial.SetTexture("_TexMat2", customMaterial.mainTexture);
		blendMaterial.SetTextureScale("_TexMat2", new Vector2(8, 8));
		
		// Assigned through renderer.material rather than sharedMaterial, so only this body's
		// renderer takes it.
		getBodyTransform(_body).renderer.material = blendMaterial;
	}
	
	private void setDefaultMaterial() {
		getBodyTransform(_body).renderer.sharedMaterial = defaultMaterial;
	}
	
	/// <summary>
	/// Blending applies only together with a custom material; UseMaterialBlend on its own leaves
	/// the default material.
	/// </summary>
	private void setRequiredMaterial() {
		if (useCustomMaterial) {
			if (useMaterialBlend) {
				setBlendMaterial();
			} else {
				setCustomMaterial();
			}
		} else {
			setDefaultMaterial();
		}
	}
	
	private void saveDefaultMaterial() {
		defaultMaterial = getBodyTransform(_body).renderer.sharedMaterial;
	}
	#endregion

    #region Special ability methods

    /// <summary>
    /// Handles the scene process for using a special ability.
    /// </summary>
    /// <param name="bodyPartMode">Body part mode.</param>
    /// <param name="bodyPartCode">Part code.</param>
    /// <param name="abilityId">Desired ability ID.</param>
    public void HandleUseSpecialAbility(SelectedPartMode bodyPartMode, int bodyPartCode, int abilityId = 1) {
        // The SKIN branch with part code 7 and ability 1 emits particles from the child named
        // dragos_fireflame_01, if that child exists.
        switch (bodyPartMode) {
            case SelectedPartMode.BODY:
                // body special
			
                if (_body == bodyPartCode) {
                }
			
                break;
			
            case SelectedPartMode.SHELL:
                // shell special
			
                if (_shell == bodyPartCode) {
                }
			
                break;
			
            case SelectedPartMode.SKIN:
                // use skin

			
                if (_body == bodyPartCode && _shell == bodyPartCode) {
                    switch (bodyPartCode) {
                        case 7: // Dragos
                        {
                            switch (abilityId) {
                                case 1: {
                                        // RollAttack
                                        Transform fireParticle = transform.FindRecursively("dragos_fireflame_01");
                                        if (fireParticle != null) {
                                            fireParticle.particleEmitter.Emit();
                                        }
    							
                                        break;
                                    }
                            }
    						
                            break;
                        }
                    }
                }
			
                break;
			
            case SelectedPartMode.ADORNMENT:
                // use adornment special

			
                if (_adornment == bodyPartCode) {
                }
			
                break;
			
            default:
                // do nothing
			
                break;
        }
    }
	#endregion

}
