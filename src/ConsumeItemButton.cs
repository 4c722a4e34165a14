/*
 * Holds three label references for an item entry, with no behaviour.
 */
using UnityEngine;

public class ConsumeItemButton : MonoBehaviour
{
    public UILabel title;
    public UILabel content;
    public UILabel jewel;

	private void Start ()
    {
	
	}
	
	private void Update ()
    {
	
	}
}
