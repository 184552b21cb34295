/*
 * Handles a dropped item stack. Start removes stacks with id 0, parents the object under
 * DroppedItems and textures it from the same 16 by 16 tile grids as DisplayItem. It also stops the
 * drop from colliding with the player and with objects on its own layer. Each locked-cursor frame,
 * Update sinks the drop through its CharacterController and spins it while it is grounded. After 2
 * seconds, a player within 1.5 units can take it one item at a time. The drop is destroyed once it
 * is fully taken or after 600 seconds.
 */
using UnityEngine;

public class DroppedItem : MonoBehaviour 
{
	/// <summary>
	/// This field is shared by all drops and is looked up by name only while it is null.
	/// </summary>
	public static GameObject Player;
	public ItemStack ItemInfo;
	public Texture BlockGrid;
	public Texture ItemGrid;
	// Use this for initialization
	private float layingTime;
	void Start () 
	{
		// Destroy is deferred to the end of the frame, so the rest of Start still runs.
		if (ItemInfo.ItemId == 0)
		{
			Destroy(gameObject);
		}
		if (Player == null)
		{
			Player = GameObject.Find("PlayerObj");
		}
		transform.parent = GameObject.Find("DroppedItems").transform;
		MeshRenderer rend = GetComponent<MeshRenderer> ();
		
		rend.material.shader = Shader.Find ("Transparent/Cutout/Diffuse");
		rend.material.SetFloat ("_Cutoff", 0.1f);
		rend.material.SetTextureScale ("_MainTex", new Vector2 (0.0625f, 0.0625f));
		
		int itemid = ItemInfo.ItemId;
		if (ItemInfo.ItemId > 256)
		{
			transform.localScale = new Vector3 (0.5f, 0.5f, 0.0001f);
			rend.material.SetTexture ("_MainTex", ItemGrid);
			//Cube-Item
			itemid -= 256;
		}
		else
		{
			transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
			rend.material.SetTexture ("_MainTex", BlockGrid);			
		}
		float itemy = DisplayItem.RoundFloatDown (itemid / 16f);
		float itemx = itemid - itemy * 16 - 1;
		float finalx = Mathf.Abs (0.0625f * itemx);
		float finaly = Mathf.Abs(1 - 0.0625f * (DisplayItem.RoundFloatDown(itemid / 16f) + 1));
		rend.material.SetTextureOffset ("_MainTex", new Vector2 (finalx, finaly));
		gameObject.layer = 2;
		Physics.IgnoreCollision (gameObject.collider, GameObject.Find("PlayerObj").collider);
		Physics.IgnoreLayerCollision(gameObject.layer, gameObject.layer);
			}
	
	// Update is called once per frame
	void Update ()
	{
		if (Screen.lockCursor)
		{
			CharacterController con = GetComponent<CharacterController>();
			if (con.isGrounded)
			{
				transform.Rotate(new Vector3(0, 20*Time.deltaTime, 0));
			}
			con.Move(new Vector3(0, -4*Time.deltaTime, 0));
			if (layingTime >= 2)
			{
				if (Vector3.Distance(transform.position, Player.transform.position) <= 1.5f)
				{
				// Items are added one unit per call, so a partly full inventory takes only what
				// fits. If 3 of 5 additions succeed, Amount becomes 2 and the drop stays.
				int itemcount = 0;
					for (int i = 0; i < ItemInfo.Amount; i++)
					{
						if(PlayerIO.currentPlayerIO.AddItemToInventory(ItemInfo.ItemId, 1))
						{
							itemcount++;
						}
					}
				if (itemcount > 0)
					PlayerIO.currentPlayerIO.GetComponent<AudioSource>().PlayOneShot(PlayerIO.currentPlayerIO.GameSounds[1].File);
				if (itemcount == ItemInfo.Amount)
				{
					Destroy(gameObject);
				}
				else
				{
					ItemInfo.Amount -= itemcount;
				}
				}
			}
			if (layingTime >= 600)
			{
				Destroy(gameObject);
			}
			if (transform.position.y < 0)
			{
				transform.position = new Vector3(transform.position.x, 150, transform.position.z);
			}
			layingTime += Time.deltaTime;
		}
	}
}
