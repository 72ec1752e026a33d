/*
 * Abstract base that caches the Animator on the same object and lets subclasses jump straight to a
 * named state.
 */
using UnityEngine;

public abstract class Model : MonoBehaviour {

	public int modelId;
	public int skinColor;


	public Animator animator;

	protected Model()
	{
	}

	protected virtual void Awake()
	{
		animator = GetComponent<Animator>();   
	}

	protected virtual void Start () {	
	}
	
	protected virtual void Update () {
		
	}

	protected virtual void OnEnable()
	{
	}


	protected void playAct(string actName, int layer=0)
	{
		if (null == animator || !animator.isInitialized)
						return;

		if (false == Utils.isValidString (actName))
			return;

		int hash = Animator.StringToHash (actName);
		// The state restarts from its beginning only when it exists on that layer; an unknown name
		// does nothing.
		if (animator.HasState (layer, hash)) {
			animator.Play (actName, layer, 0.0f);
		}

	}
	

}
