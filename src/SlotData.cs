/// <summary>
/// Serializable slot state, an open flag and an assigned unit, each set directly by its own setter.
/// </summary>
[System.Serializable]
public class SlotData
{
	public bool isOpen;
	public UnitID allocatedUnitID;

	public SlotData ()
	{
		
	}

	public void SetAllocateUnitID (UnitID unitID)
	{
		allocatedUnitID = unitID;
	}

	public void SetOpen (bool isOpen)
	{
		this.isOpen = isOpen;
	}


}
