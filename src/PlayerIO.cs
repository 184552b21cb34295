using UnityEngine;

/// <summary>
/// The player on "PlayerObj": holds the inventory, drops and picks up items, hits entities and
/// saves the inventory and position on quit.
/// </summary>
public class PlayerIO : MonoBehaviour
{
	public static PlayerIO currentPlayerIO;
	public bool Loaded;
	public ItemStack[] Inventory;
	public int selectedSlot;
	public Sounds[] GameSounds;
	public string MyPlayerName;
	public GameObject DroppedItemFab;

	void Awake ()
	{
		currentPlayerIO = this;
		// A saved inventory leaves null the slots of short lines; they are made empty stacks.
		Inventory = FM.InventoryFileExists () ? FM.loadInventory () : new ItemStack[25];
		for (int i = 0; i < Inventory.Length; i++)
		{
			if (Inventory [i] == null)
			{
				Inventory [i] = new ItemStack ();
			}
		}
		transform.position = FM.GetPlayerPos ();
	}

	void Update ()
	{
		// The world around the player has loaded once no chunk waits.
		if (!Loaded && Chunk.chunkWaiting.Count == 0)
		{
			Loaded = true;
			Screen.lockCursor = true;
		}
		if (Input.GetMouseButtonDown (0))
		{
			if (!Screen.lockCursor)
			{
				Screen.lockCursor = true;
			}
			else
			{
				RaycastHit hit;
				if (Physics.Raycast (transform.position, transform.forward, out hit, 5))
				{
					Entity entity = hit.collider.GetComponent<Entity> ();
					if (entity != null)
					{
						entity.RemoveLife (1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Adds to the slot that holds that id, else to the first empty one; false when there is neither.
	/// </summary>
	public bool AddItemToInventory (int id, int amount)
	{
		int slot = System.Array.FindIndex (Inventory, s => s.ItemId == id);
		if (slot == -1)
		{
			slot = System.Array.FindIndex (Inventory, s => s.ItemId == 0);
		}
		if (slot == -1)
		{
			return false;
		}
		Inventory [slot].ItemId = id;
		Inventory [slot].Amount += amount;
		return true;
	}

	public void DropItem (int id, int amount, int zustand, string[] parameter, Vector3 pos)
	{
		GameObject drop = (GameObject)Instantiate (DroppedItemFab, pos, Quaternion.identity);
		drop.GetComponent<DroppedItem> ().ItemInfo = new ItemStack { ItemId = id, Amount = amount, AktuellerZustand = zustand, parameter = parameter };
	}

	void OnApplicationQuit ()
	{
		FM.saveInventory (Inventory);
		FM.SavePlayerPos (transform.position);
	}
}
