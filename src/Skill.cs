using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base for one-shot skill objects; subclasses do their work in cast and usually destroy
/// themselves.
/// </summary>
public class Skill : MonoBehaviour
{

	public Player caster;

	protected virtual void Awake()
	{
	}

	// Use this for initialization
	protected virtual void Start()
	{

	}
	
	// Update is called once per frame
	protected virtual void Update()
	{

	}

	protected virtual void OnDestroy()
	{
		CancelInvoke ();
	}

	public virtual void cast()
	{
	}
}
