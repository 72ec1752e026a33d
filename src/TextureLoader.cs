using System.Collections.Generic;
using UnityEngine;

public class TextureLoader : MonoBehaviour {
	// singleton static instance
	public static TextureLoader current;

	// texture cache
	public Dictionary<string, Texture2D> cache = new Dictionary<string, Texture2D> ();

	//------------------------------------------------
	// life cycle functions
	//
	protected void Awake()
	{
		current = this;
	}

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}

	protected void OnDestroy()
	{
		current = null;
	}

	//------------------------------------------------
	// api functions
	//

	/// <summary>
	/// load texture by path, will be find from cache first. all resource is in Assets/Resource of Unity3d project
	/// </summary>
	/// <param name="path">resource path</param>
	public Texture2D loadTexture(string path) {
		Texture2D texture = null;
		this.cache.TryGetValue (path, out texture);
		// Failed loads are not cached, so every call for a path that does not exist goes back to
		// Resources.Load.
		if (null == texture) {
			texture = Resources.Load (path) as Texture2D;
			if (texture != null) {
				this.cache [path] = texture;
				Debug.LogFormat ("load {0} from file", path);
			}
		} else {
			Debug.LogFormat ("load {0} from cache", path);
		}
		return texture;
	}
}
