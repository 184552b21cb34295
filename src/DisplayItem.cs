/*
 * Shows the player's selected inventory item as a textured cube child and rebuilds it only when
 * the selected id changes. Ids above 256 use ItemGrid on a flat tile, with 256 subtracted. Other
 * ids use BlockGrid on a small cube. Both pick one tile of a 16 by 16 grid by setting the texture
 * offset. Id 0 destroys the child. DroppedItem uses the same RoundFloatDown.
 */
using UnityEngine;

public class DisplayItem : MonoBehaviour
{
	public int itemid;
	private int olditemid;
	public Texture BlockGrid;
	public Texture ItemGrid;
	// Update is called once per frame
	void Update ()
	{
		itemid = PlayerIO.currentPlayerIO.Inventory [PlayerIO.currentPlayerIO.selectedSlot].ItemId;
		if (olditemid == itemid)
		{
			return;
		}
		if (itemid != 0)
		{
			if (transform.childCount == 0)
			{
				GameObject cube = GameObject.CreatePrimitive (PrimitiveType.Cube);
				cube.transform.position = transform.position;
				cube.transform.rotation = transform.rotation;
				cube.transform.parent = transform;
				Destroy (cube.GetComponent<BoxCollider> ());
				cube.transform.name = "ItemInHand";
			}
			GameObject item = transform.GetChild (0).gameObject;
			
			MeshRenderer rend = item.GetComponent<MeshRenderer> ();
			
			rend.receiveShadows = false;
			rend.material.shader = Shader.Find ("Transparent/Cutout/Diffuse");
			rend.material.SetFloat ("_Cutoff", 0.1f);
			rend.material.SetTextureScale ("_MainTex", new Vector2 (0.0625f, 0.0625f));
			olditemid = itemid;
			if (itemid > 256)
			{
				item.transform.localScale = new Vector3 (0.0001f, 0.2f, 0.2f);
				
				rend.material.SetTexture ("_MainTex", ItemGrid);
				//Cube-Item
				itemid -= 256;
			}
			else
			{
				item.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
				
				rend.material.SetTexture ("_MainTex", BlockGrid);			
			}
			// For example, id 17 gives row 1 and column 17 - 16 - 1 = 0, so the offset is (0, 1 -
			// 0.0625*2) = (0, 0.875).
			float itemy = RoundFloatDown (itemid / 16f);
			float itemx = itemid - itemy * 16 - 1;
			float finalx = Mathf.Abs(0.0625f*itemx);
			float finaly = Mathf.Abs(1 - 0.0625f * (RoundFloatDown(itemid / 16f) + 1));
			rend.material.SetTextureOffset ("_MainTex", new Vector2 (finalx, finaly));
			item.gameObject.layer = 10;
		}
		else
		{
			if (transform.childCount > 0)
			{
				Destroy (transform.GetChild (0).gameObject);
			}
			olditemid = itemid;
		}
	}
	/// <summary>
	/// Returns the floor of a non-negative Number by stepping i upward, so 2.5 gives 2 and 3 gives
	/// 3. A negative input skips the loop and returns -1.
	/// </summary>
	public static float RoundFloatDown (float Number)
	{
		for (float i = 0; i <= Number; i++)
		{
			if (i == Number)
			{
				return i;
			}
			else if (Number < i + 1 && Number > i - 1)
			{
				return i;
			}
		}
		return -1;
	}
}
