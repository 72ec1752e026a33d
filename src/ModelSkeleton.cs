/*
 * Groups inspector-assigned references for a model, with no behaviour of its own: its body parts,
 * a hang point, effect objects for each state, and the nodes and timing of an orb attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelSkeleton : MonoBehaviour {

	[System.Serializable]
	public class Animal
	{
		public GameObject head;
		public GameObject body;
		public GameObject leftArm;
		public GameObject rightArm;
		public GameObject leftHand;
		public GameObject rightHand;
		public GameObject leftFoot;
		public GameObject rightFoot;
		public GameObject leftLeg;
		public GameObject rightLeg;
	}

	[System.Serializable]
	public class Mount
	{
		public GameObject hangPoint;
	}

	[System.Serializable]
	public class Effect
	{
		public GameObject always;
		public GameObject idle;
		/// <summary>
		/// Holds several attack effects, unlike the single object kept for each other state.
		/// </summary>
		public List<GameObject> attackList;
		public GameObject hurt;
		public GameObject walk;
		public GameObject die;

		/// <summary>
		/// Settings for an orb attack: a jump power, a destination offset, three timing values and
		/// separate objects for the charging, flying and hit stages.
		/// </summary>
		[System.Serializable]
		public class AttackOrb
		{
			public float jumpPower;
			public Vector3 dstOffset;
			public float preDelay;
			public float duration;
			public float lateDelay;
			public GameObject node;
			public GameObject charge;
			public GameObject flying;
			public GameObject hit;
		}
		public AttackOrb attackOrb;
	}

	public Animal animal;
	public Mount mount;
	public Effect effect;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
