/*
 * Waits two seconds of frame time, then adds one random item to the inventory and destroys its own
 * game object.
 */
using UnityEngine;

public class DropItem : MonoBehaviour
{
    private float sumTime = 0;
    private float duration = 2f;
    
    private void Start ()
    {
    }
    
    private void Update ()
    {
        if (sumTime < duration)
        {
            sumTime += Time.deltaTime;
        }
        else
        {
            ItemInfo item = ItemData.Instance.GetRandomItem ();
            Inventory.Instance.AddItem (item);
            
            Object.DestroyObject (gameObject);
        }
    }
}
