/*
 * Serializable store entry: an item number, a buff type and a finish date held as a string.
 */
using System;

[Serializable]
public class StoreItem
{
	public int itemNo;
	public StoreBuffType itemBuffType;
	public string finishDate;

	public StoreItem ()
	{
		
	}

}
