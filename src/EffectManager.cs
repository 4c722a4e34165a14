/*
 * Spawns named effect prefabs, placing each either at a world position under the shared container
 * or at a fixed offset inside a given transform.
 */
using UnityEngine;

public class EffectManager : SingletonMono<EffectManager>
{
	public GameObject effectContainer;

	void Start()
	{
		
		
	}
	
	// Update is called once per frame
	void Update()
	{
		
	}

	public void CreateEffect(Vector2 pos, string effect)
	{
		GameObject effectObject = Util.CreateGameObject(GamePrefabType.Effect,effect);
		effectObject.transform.position = pos;
		effectObject.transform.parent = effectContainer.transform;
	}

	public void CreateEffect(Transform parent, EffectType et)
	{
		// The enum member's name is the prefab name.
		GameObject effectObject = Util.CreateGameObject(GamePrefabType.Effect, et.ToString());
		effectObject.transform.parent = parent;
		// This is set after parenting so the offset is relative to the parent.
		effectObject.transform.localPosition = new Vector2(0.04000004f, -0.2799999f);
	}

}
