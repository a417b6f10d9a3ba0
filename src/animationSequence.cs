using UnityEngine;
using System.Collections.Generic;

public class animationSequence : MonoBehaviour {

	[System.Serializable]
	public class animationStep {
		public enum animationType {shader = 0, mecanim = 1, animation = 2, particles = 3, alpha = 4, animationSequence = 7, setObjectActive = 8, sharedShader = 10, sharedAlpha = 11, transform = 12};

		public string name = string.Empty;
		public animationType type;
		public float playNextIn = 1f;
		// Shader
		public Renderer shaderTarget;
		public Material sharedShaderTarget;
		public List<int> shaderMaterialIds = new List<int>();
		public string shaderVariable = "_LineProgress";
		public float shaderResetDuration = 0f;
		public AnimationCurve shaderCurve = AnimationCurve.Linear (0f, 0f, 1f, 1f);
		public float shaderDuration = 1f;
		// Mecanim
		public Animator mecanimTarget;
		public string mecanimTriggerName;
		// Animation
		public Animation animationTarget;
		// Particles
		public ParticleSystem particleTarget;
		// Alpha
		public Renderer alphaTarget;
		public Material sharedAlphaTarget;
		public List<int> alphaMaterialIds = new List<int>();
		public string alphaColor = "MainColor";
		public float alphaResetDuration = 0f;
		public AnimationCurve alphaCurve = AnimationCurve.Linear (0f, 0f, 1f, 1f);
		public float alphaDuration = 1f;
		//  Animation Sequence
		public animationSequence sequenceTarget;
		// Set Object Active
		public GameObject setObjectActiveTarget;
		// Transform
		public Transform transformTarget;
		public Space transformSpace;
		public Vector3 transformPosFrom;
		public Vector3 transformPosTo;
		public Vector3 transformRotFrom;
		public Vector3 transformRotTo;
		public Vector3 transformScaleFrom = Vector3.one;
		public Vector3 transformScaleTo = Vector3.one;
		public AnimationCurve transformCurve = AnimationCurve.Linear (0f, 0f, 1f, 1f);
		public float transformDuration = 1f;

		[System.NonSerialized]
		public float waited;
		[System.NonSerialized]
		public float currentDuration;
		[System.NonSerialized]
		public float currentResetDuration;
	}
	
	public bool loop;
	public bool resetBeforeLoop;
	public bool startOnEnable;
	public animationStep[] steps;
	public float stage2StartAfter = 2f;
	public int[] clickSteps = new int[0];

	[System.NonSerialized]
	public bool done;
	[System.NonSerialized]
	public int currentStep = -1;
	int clickStep = -1;
	List<int> resetIndezies = new List<int>();
	
	void Awake () {
		reset (true);
	}

	void OnEnable(){
		if(startOnEnable){
			start (false);
		}
	}

	void Update () {
	
		// When in a click sequence and click is detected
		if(clickSteps.Length > 0 && Input.GetMouseButtonDown(0) && validClick()){						
			clickStep++;
			if(clickStep >= clickSteps.Length && loop){
				if(resetBeforeLoop){
					reset (false);
				}
				else{
					for(int i = 0; i < steps.Length; i++){
						steps[i].waited = 0f;
						steps[i].currentDuration = 0f;
					}
				}
				clickStep = 0;
			}
			if(clickStep < clickSteps.Length){
				currentStep = clickSteps[clickStep];
			}
		}

		#region RESETING
		if(resetIndezies.Count > 0){			
			for(int i = 0; i < resetIndezies.Count; i++){
				if(steps[resetIndezies[i]].type == animationStep.animationType.shader || steps[resetIndezies[i]].type == animationStep.animationType.sharedShader){
					if(steps[resetIndezies[i]].currentResetDuration < steps[resetIndezies[i]].shaderResetDuration){
						steps[resetIndezies[i]].currentResetDuration += Time.deltaTime;
						if(steps[resetIndezies[i]].type == animationStep.animationType.shader){
							if(steps[resetIndezies[i]].shaderTarget != null)
							{
								for (int a = 0; a < steps[resetIndezies[i]].shaderMaterialIds.Count; a++)
								{
									steps[resetIndezies[i]].shaderTarget.materials[steps[resetIndezies[i]].shaderMaterialIds[a]].SetFloat(steps[resetIndezies[i]].shaderVariable, steps[resetIndezies[i]].shaderCurve.Evaluate(1f - steps[resetIndezies[i]].currentResetDuration / steps[resetIndezies[i]].shaderResetDuration));
								}
							}
						}
						else{
							if(steps[resetIndezies[i]].sharedShaderTarget != null){
								steps[resetIndezies[i]].sharedShaderTarget.SetFloat (steps[resetIndezies[i]].shaderVariable, steps[resetIndezies[i]].shaderCurve.Evaluate(1f - steps[resetIndezies[i]].currentResetDuration / steps[resetIndezies[i]].shaderResetDuration));
							}							
						}						
					}
				}
				else if(steps[resetIndezies[i]].type == animationStep.animationType.alpha || steps[resetIndezies[i]].type == animationStep.animationType.sharedAlpha){
					if(steps[resetIndezies[i]].currentResetDuration < steps[resetIndezies[i]].alphaResetDuration){
						steps[resetIndezies[i]].currentResetDuration += Time.deltaTime;
						if(steps[resetIndezies[i]].type == animationStep.animationType.alpha){
							if(steps[resetIndezies[i]].alphaTarget != null)
							{
								for (int a = 0; a < steps[resetIndezies[i]].alphaMaterialIds.Count; a++)
								{
									Color c = steps[resetIndezies[i]].alphaTarget.materials[steps[resetIndezies[i]].alphaMaterialIds[a]].GetColor(steps[resetIndezies[i]].alphaColor);
									c.a = steps[resetIndezies[i]].alphaCurve.Evaluate(1f - steps[resetIndezies[i]].currentResetDuration/ steps[resetIndezies[i]].alphaResetDuration);
									steps[resetIndezies[i]].alphaTarget.materials[steps[resetIndezies[i]].alphaMaterialIds[a]].SetColor(steps[resetIndezies[i]].alphaColor, c);
								}
							}
						}
						else{
							if(steps[resetIndezies[i]].sharedAlphaTarget != null){
								Color c = steps[resetIndezies[i]].sharedAlphaTarget.GetColor(steps[resetIndezies[i]].alphaColor);
								c.a = steps[resetIndezies[i]].alphaCurve.Evaluate(1f - steps[resetIndezies[i]].currentResetDuration/ steps[resetIndezies[i]].alphaResetDuration);
								steps[resetIndezies[i]].sharedAlphaTarget.SetColor(steps[resetIndezies[i]].alphaColor, c);
							}
						}						
					}
				}

			}
		}
		#endregion RESETING

		#region PLAYING
		if(currentStep > -1){
			for(int a = 0; a <= currentStep; a++){
				
				if(steps[a].type == animationStep.animationType.shader || steps[a].type == animationStep.animationType.sharedShader){
					if(steps[a].currentDuration < steps[a].shaderDuration){
						steps[a].currentDuration += Time.deltaTime;
						if(steps[a].type == animationStep.animationType.shader){
							if(steps[a].shaderTarget != null)
							{
								for (int i = 0; i < steps[a].shaderMaterialIds.Count; i++)
								{
									steps[a].shaderTarget.materials[steps[a].shaderMaterialIds[i]].SetFloat(steps[a].shaderVariable, steps[a].shaderCurve.Evaluate(steps[a].currentDuration / steps[a].shaderDuration));
								}
							}
						}
						else{							
							if(steps[a].sharedShaderTarget != null){
								steps[a].sharedShaderTarget.SetFloat (steps[a].shaderVariable, steps[a].shaderCurve.Evaluate(steps[a].currentDuration / steps[a].shaderDuration));
							}							
						}						
					}
				}
				else if(steps[a].type == animationStep.animationType.mecanim){
					if(steps[a].mecanimTarget != null && steps[a].currentDuration == 0f)
					{
						steps[a].currentDuration = 1f;
						steps[a].mecanimTarget.ResetTrigger ("Reset");
						steps[a].mecanimTarget.SetTrigger (steps[a].mecanimTriggerName);
					}
				}
				else if(steps[a].type == animationStep.animationType.animation){
					if(steps[a].animationTarget != null && steps[a].currentDuration == 0f)
					{
						steps[a].currentDuration = 1f;
						steps[a].animationTarget.Play ();
					}
				}
				else if(steps[a].type == animationStep.animationType.particles){
					if(steps[a].particleTarget != null && steps[a].currentDuration == 0f)
					{
						steps[a].currentDuration = 1f;
						if(steps[a].particleTarget.main.loop){
							ParticleSystem.EmissionModule em = steps[a].particleTarget.emission;
							em.enabled = true;
						}
						else{						
							steps[a].particleTarget.Play ();
						}
					}
				}
				else if(steps[a].type == animationStep.animationType.alpha || steps[a].type == animationStep.animationType.sharedAlpha){
					if(steps[a].currentDuration < steps[a].alphaDuration){
						steps[a].currentDuration += Time.deltaTime;
						if(steps[a].type == animationStep.animationType.alpha){
							if(steps[a].alphaTarget != null)
							{
								for (int i = 0; i < steps[a].alphaMaterialIds.Count; i++)
								{
									Color c = steps[a].alphaTarget.materials[steps[a].alphaMaterialIds[i]].GetColor(steps[a].alphaColor);
									c.a = steps[a].alphaCurve.Evaluate(steps[a].currentDuration/ steps[a].alphaDuration);
									steps[a].alphaTarget.materials[steps[a].alphaMaterialIds[i]].SetColor(steps[a].alphaColor, c);
								}
							}
						}
						else{
							if(steps[a].sharedAlphaTarget != null){
								Color c = steps[a].sharedAlphaTarget.GetColor(steps[a].alphaColor);
								c.a = steps[a].alphaCurve.Evaluate(steps[a].currentDuration/ steps[a].alphaDuration);
								steps[a].sharedAlphaTarget.SetColor(steps[a].alphaColor, c);
							}
						}						
					}
				}
				else if(steps[a].type == animationStep.animationType.animationSequence){
					if(steps[a].sequenceTarget != null)
					{
						steps[a].sequenceTarget.start (true);
					}
				}
				else if(steps[a].type == animationStep.animationType.setObjectActive){
					if(steps[a].setObjectActiveTarget != null)
					{
						steps[a].setObjectActiveTarget.SetActive (true);
					}
				}
				else if(steps[a].type == animationStep.animationType.transform){
					if(steps[a].currentDuration < steps[a].transformDuration){
						steps[a].currentDuration += Time.deltaTime;
						if(steps[a].transformTarget != null){
							if(steps[a].transformSpace == Space.World){
								steps[a].transformTarget.position = Vector3.Lerp (steps[a].transformPosFrom, steps[a].transformPosTo, steps[a].transformCurve.Evaluate (steps[a].currentDuration / steps[a].transformDuration));
								steps[a].transformTarget.eulerAngles = Vector3.Lerp (steps[a].transformRotFrom, steps[a].transformRotTo, steps[a].transformCurve.Evaluate (steps[a].currentDuration / steps[a].transformDuration));
								steps[a].transformTarget.localScale = Vector3.Lerp (steps[a].transformScaleFrom, steps[a].transformScaleTo, steps[a].transformCurve.Evaluate (steps[a].currentDuration / steps[a].transformDuration));
							}
							else{
								steps[a].transformTarget.localPosition = Vector3.Lerp (steps[a].transformPosFrom, steps[a].transformPosTo, steps[a].transformCurve.Evaluate (steps[a].currentDuration / steps[a].transformDuration));
								steps[a].transformTarget.localEulerAngles = Vector3.Lerp (steps[a].transformRotFrom, steps[a].transformRotTo, steps[a].transformCurve.Evaluate (steps[a].currentDuration / steps[a].transformDuration));
								steps[a].transformTarget.localScale = Vector3.Lerp (steps[a].transformScaleFrom, steps[a].transformScaleTo, steps[a].transformCurve.Evaluate (steps[a].currentDuration / steps[a].transformDuration));
							}
						}
					}
				}
				
				steps[a].waited += Time.deltaTime;
				if(a == currentStep && steps[a].waited >= steps[a].playNextIn && clickSteps.Length == 0){
					if(a < steps.Length - 1){
						currentStep++;
					}
					else{
						if(loop){
							if(resetBeforeLoop){
								reset (false);
							}
							else{
								for(int i = 0; i < steps.Length; i++){
									steps[i].waited = 0f;
									steps[i].currentDuration = 0f;
								}
							}
							currentStep = 0;
						}
						else{
							done = true;
						}
					}
				}
			}
		}
		#endregion PLAYING
		
	}

	void OnDisable(){
		reset (false);
	}

	bool validClick () {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if(Physics.Raycast (ray, out hit, Mathf.Infinity) && hit.collider.gameObject == gameObject){
			return true;
		}
		return false;
	}

	public void start(bool _onlyWhenNotPlaying){
		#if UNITY_EDITOR
			if(!Application.isPlaying)
			{
				return;
			}
		#endif
		if(_onlyWhenNotPlaying && done || _onlyWhenNotPlaying && clickSteps.Length > 0 && currentStep != -1){
			return;
		}
		currentStep = 0;
		resetIndezies.Clear ();
	}

	public void reset(bool _start){
		currentStep = -1;
		clickStep = -1;
		done = false;
		resetIndezies.Clear ();
		for(int i = steps.Length-1; i >= 0; i--)
		{
			steps[i].waited = 0f;
			steps[i].currentDuration = 0f;
			steps[i].currentResetDuration = 0f;
			if(steps[i].type == animationStep.animationType.shader || steps[i].type == animationStep.animationType.sharedShader){
				if(steps[i].shaderResetDuration > 0f && !_start){
					resetIndezies.Add (i);
				}
				else{
					if(steps[i].type == animationStep.animationType.shader){
						if(steps[i].shaderTarget != null)
						{
							for (int a = 0; a < steps[i].shaderMaterialIds.Count; a++)
							{
								steps[i].shaderTarget.materials[steps[i].shaderMaterialIds[a]].SetFloat(steps[i].shaderVariable, steps[i].shaderCurve.Evaluate(0f));
							}
						}
					}
					else{						
						if(steps[i].sharedShaderTarget != null){
							steps[i].sharedShaderTarget.SetFloat (steps[i].shaderVariable, steps[i].shaderCurve.Evaluate(0f));
						}
					}
				}
			}
			else if(steps[i].type == animationStep.animationType.mecanim){
				if(steps[i].mecanimTarget != null && !_start && steps[i].mecanimTarget.gameObject.activeInHierarchy)
				{
					steps[i].mecanimTarget.SetTrigger ("Reset");
				}
			}
			else if(steps[i].type == animationStep.animationType.animation){
				if(steps[i].animationTarget != null)
				{
					steps[i].animationTarget.Stop ();
				}
			}
			else if(steps[i].type == animationStep.animationType.particles){
				if(steps[i].particleTarget != null)
				{
					if(steps[i].particleTarget.main.loop){
						ParticleSystem.EmissionModule em = steps[i].particleTarget.emission;
						em.enabled = false;
					}
					else{						
						steps[i].particleTarget.Stop ();
					}
				}
			}
			else if(steps[i].type == animationStep.animationType.alpha || steps[i].type == animationStep.animationType.sharedAlpha){
				if(steps[i].alphaResetDuration > 0f && !_start){
					resetIndezies.Add (i);
				}
				else{
					if(steps[i].type == animationStep.animationType.alpha){
						if(steps[i].alphaTarget != null)
						{
							for (int a = 0; a < steps[i].alphaMaterialIds.Count; a++)
							{
								Color c = steps[i].alphaTarget.materials[steps[i].alphaMaterialIds[a]].GetColor(steps[i].alphaColor);
								c.a = steps[i].alphaCurve.Evaluate(0f);
								steps[i].alphaTarget.materials[steps[i].alphaMaterialIds[a]].SetColor(steps[i].alphaColor, c);
							}
						}
					}
					else{
						if(steps[i].sharedAlphaTarget != null){
							Color c = steps[i].sharedAlphaTarget.GetColor(steps[i].alphaColor);
							c.a = steps[i].alphaCurve.Evaluate(0f);
							steps[i].sharedAlphaTarget.SetColor(steps[i].alphaColor, c);
						}
					}
				}
			}
			else if(steps[i].type == animationStep.animationType.animationSequence){
				if(steps[i].sequenceTarget != null)
				{
					steps[i].sequenceTarget.reset (false);
				}
			}
			else if(steps[i].type == animationStep.animationType.setObjectActive){
				if(steps[i].setObjectActiveTarget != null)
				{
					steps[i].setObjectActiveTarget.SetActive (false);
				}
			}
			else if(steps[i].type == animationStep.animationType.transform){
				if(steps[i].transformTarget != null){
					if(steps[i].transformSpace == Space.World){
						steps[i].transformTarget.position = steps[i].transformPosFrom;
						steps[i].transformTarget.eulerAngles = steps[i].transformRotFrom;
						steps[i].transformTarget.localScale = steps[i].transformScaleFrom;
					}
					else{
						steps[i].transformTarget.localPosition = steps[i].transformPosFrom;
						steps[i].transformTarget.localEulerAngles = steps[i].transformRotFrom;
						steps[i].transformTarget.localScale = steps[i].transformScaleFrom;
					}
				}
			}
		}
	}
}
