using UnityEngine;

[System.Serializable]
public class ItemDefine
{
	public string ItemName;

	public enum ItemType
	{
		Weapon,
		Werkzeug,
		Vehicle,
		Construct,
		Use,
		Crafting,
		Fuel,
		Essen,
		None

	} 
	public ItemType ItemTyp;
	
	[Multiline]
	public string Description;
	
	public enum BlockType
	{
		Blätter,
		Gestein,
		Wolle,
		Holz,
		Erze,
		Erzblock,
		Erde,
		Dekoration,
		Fahrzeuge,
		Undestroyable,
	}
	public BlockType BlockTyp;
	
	//Block
	public int MaxZustand;//Leben
	
	//Werkzeug
	public int AngriffsSchaden;
	
	/// <summary>
	/// Base time needed to break a block.
	/// </summary>
	public int DestroyTime;
	
	/// <summary>
	/// Speeds up breaking for the listed block ids.
	/// </summary>
	public ItemIncreaseTime[] IncreaseTimeAtBlock;
	public bool DestroyWithoutIncreaseTime = true;
	public int FoodHealLife;
}
[System.Serializable]
public class ItemIncreaseTime
 {

	public int BlockID;
	public int IncreaseTimeBy;
	public bool ChangeBlockAfterDestroy; //Kommt statt der Blockart irgendwas anderes, Muss weil hinten || ansonsten wird jeder mit erde 1seklang gedroppt
	public int otherBlockId;
	public int otherItemID; //Muss weil hinten || ansonsten wird heuwand mit erde gedroppt und nicht des was reinkommt
	public int otherItemAmount = 1;
}
[System.Serializable]
public class ItemStack
{
	public int ItemId;
	public int Amount;
	/// <summary>
	/// For blocks this holds the block state; for tools, the durability left.
	/// </summary>
	public int AktuellerZustand; //Wenn Block ist dann kommt Zustand des Blocks raus, bei Werkzeugen die restlichen Lebenspunkte
	/// <summary>
	/// Null when the item has no parameters.
	/// </summary>
	public string[] parameter;//für minecart blockgetriebe usw. ist null wenn es da keine parameter gibt
}
