/// <summary>
/// Serializable item-and-count records; the game variant also stores a slot index, the character
/// variant does not.
/// </summary>
[System.Serializable]
public class GameInventoryData
{
	public ItemID itemID;
	public int count;
	public int slotIndex;

	public GameInventoryData ()
	{

	}
}

[System.Serializable]
public class CharInventoryData
{
	public ItemID itemID;
	public int count;

	public CharInventoryData ()
	{
		
	}
}
