using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One piece of the world, chunkWidth by chunkHeight by chunkWidth blocks. World creates and names
/// it; chunks wait in chunkWaiting and only its head generates, one after the other.
/// </summary>
public class Chunk : MonoBehaviour
{
	public static List<Chunk> chunks = new List<Chunk> ();
	public static List<Chunk> chunkWaiting = new List<Chunk> ();

	public byte[,,] map;
	public bool loaded;

	void Start ()
	{
		chunks.Add (this);
		chunkWaiting.Add (this);
		if (chunkWaiting [0] == this)
		{
			StartGeneration ();
		}
	}

	/// <summary>
	/// Starts this chunk the way World.Update starts the next waiting one: a saved map is loaded
	/// first, unless this is a client.
	/// </summary>
	void StartGeneration ()
	{
		if (!Network.isClient && FM.ChunkFileExists (this))
		{
			map = FM.LoadChunkMap (this);
			loaded = true;
		}
		StartCoroutine (CalculateMapFromScratch ());
	}

	public static Chunk FindChunk (Vector3 pos)
	{
		for (int i = 0; i < chunks.Count; i++)
		{
			if (chunks [i] != null && Vector3.Distance (chunks [i].transform.position, pos) < 0.5f)
			{
				return chunks [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Fills the map from the world's seed unless it was loaded: ground (1) up to a height from
	/// Perlin noise of the block's world position, air (0) above; one row of x a frame. Then saves
	/// it and hands on to the next waiting chunk.
	/// </summary>
	public IEnumerator CalculateMapFromScratch ()
	{
		World world = World.currentworld;
		if (!loaded)
		{
			map = new byte[world.chunkWidth, world.chunkHeight, world.chunkWidth];
			float shift = world.seed % 100000;
			for (int x = 0; x < world.chunkWidth; x++)
			{
				for (int z = 0; z < world.chunkWidth; z++)
				{
					float noise = Mathf.PerlinNoise ((transform.position.x + x + shift) / 40f, (transform.position.z + z + shift) / 40f);
					int height = 20 + Mathf.FloorToInt (noise * 40);
					for (int y = 0; y < height; y++)
					{
						map [x, y, z] = 1;
					}
				}
				yield return null;
			}
		}
		if (!Network.isClient)
		{
			FM.SaveChunkMap (this);
		}
		chunkWaiting.Remove (this);
		if (chunkWaiting.Count > 0)
		{
			chunkWaiting [0].StartGeneration ();
		}
	}
}
