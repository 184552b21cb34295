/*
 * Holds an entity's hit points in Leben, which Start sets from EntityTyp. RemoveLife subtracts
 * damage, tints the first child SkinnedMeshRenderer red and restarts a timer. Update uses that
 * timer to turn the renderer white again after 0.1 seconds. At zero or below, the entity drops
 * every Drops stack one unit above itself through PlayerIO and is destroyed. Entities that fall
 * below y -100 are also destroyed.
 */
using UnityEngine;

public class Entity : MonoBehaviour 
{
	public enum EntityType
	{
		Hase,Kuh,Wolf,Schwein,Wanderer,Panzer,Flugzeug,Auto
	}
	public EntityType EntityTyp;
	public int Leben;
	private float timer;
	public ItemStack[] Drops;
	// Use this for initialization
	void Start () 
	{
		SetMaxLife ();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (transform.position.y < -100)
		{
			Destroy(gameObject);
		}
		// Once timer reaches 0.1 it stops increasing, so the white reset repeats every frame until
		// RemoveLife sets timer back to zero.
		if (timer >= 0.1f)
		{
			SkinnedMeshRenderer props = transform.GetComponentInChildren<SkinnedMeshRenderer>();
			// Prüfe ob wir einen gefunden haben
			if (props != null)
			{
				props.material.color = Color.white;
			}
		}
		else
		{
			timer += Time.deltaTime;
		}
	
	}
	public void SetMaxLife()
	{
		if (EntityTyp == EntityType.Hase)
		{
			Leben = 5;
		}
		else if (EntityTyp == EntityType.Kuh)
		{
			Leben = 15;
		}
		else if (EntityTyp == EntityType.Wolf)
		{
			Leben = 20;
		}
		else if (EntityTyp == EntityType.Schwein)
		{
			Leben = 15;
		}  
		else if (EntityTyp == EntityType.Wanderer)
		{
			Leben = 50;
		}
		else if (EntityTyp == EntityType.Panzer)
		{
			Leben = 150;
		}
		else if (EntityTyp == EntityType.Flugzeug)
		{
			Leben = 150;
		}
		else if (EntityTyp == EntityType.Auto)
		{
			Leben = 100;
		}
	}
	public void RemoveLife(int toremove)
	{
		Leben -= toremove;
		SkinnedMeshRenderer props = transform.GetComponentInChildren<SkinnedMeshRenderer>();
		// Prüfe ob wir einen gefunden haben
		if (props != null)
		{
			props.material.color = Color.red;
		}
		timer = 0;
		if (Leben <= 0)
		{
			if (Drops.Length > 0)
			{
				Vector3 droppos = new Vector3(transform.position.x, transform.position.y+1, transform.position.z);
				for (int i = 0; i < Drops.Length; i++)
				{
					PlayerIO.currentPlayerIO.DropItem(Drops[i].ItemId, Drops[i].Amount, Drops[i].AktuellerZustand, Drops[i].parameter, droppos);
				}
			}
			RemoveEntity();
		}
	}
	public void RemoveEntity()
	{
		Destroy (gameObject);
	}
}
