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
		GameObject effect1 = Util.CreateGameObject(GamePrefabType.Effect,effect);
		effect1.transform.position = pos;
		effect1.transform.parent = effectContainer.transform;
	}

	public void CreateEffect(Transform parent, EffectType et)
	{
		GameObject effect1 = Util.CreateGameObject(GamePrefabType.Effect, et.ToString());
		effect1.transform.parent = parent;
		effect1.transform.localPosition = new Vector2(0.04000004f, -0.2799999f);
	}

}
