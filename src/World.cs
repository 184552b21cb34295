/*
 * Keeps a roughly circular area of terrain chunks around this object's position. Awake reads the
 * view distance from the saved sight option, settles the seed and spawns the chunk at the origin.
 * Each Update then destroys chunks beyond a wider radius and instantiates any missing chunk inside
 * viewRange. Chunk's static chunks list and chunkWaiting queue are shared with Chunk, and removing
 * a chunk that heads the queue starts generation of the next one. On a client the seed is not
 * chosen here but arrives through the GetSeed RPC.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable CS0618 // Typ oder Element ist veraltet


public class World : MonoBehaviour {

    public static World currentworld;
    public int seed;

    public Chunk chunkFab;

    public Transform ChunkList;

    public int chunkWidth = 20;
    public int chunkHeight = 300;

    public float viewRange = 30f;

    public float brickHeight = 1;

    private void Awake()
    {
        // The static field points at the most recently woken World. Below, a saved sight of 5 with
        // chunkWidth 20 gives a viewRange of 100.
        currentworld = this;
        // The view distance saved by the menu, in chunks.
        if (FM.GetOption("sight") != string.Empty)
            viewRange = int.Parse(FM.GetOption("sight")) * chunkWidth;
        if (Network.isClient)
        {
            //Multiplayer
        }
        else
        {
            //Singleplayer oder Host
            if (FM.HasSeedFile())
            {
                seed = FM.LoadSeed();
            }
            else
            {
                // Without a seed file, an inspector seed of 0 becomes a random value from 0 to
                // int.MaxValue - 1, and the seed is saved so the next session finds the seed file.
                if (seed == 0)
                    seed = Random.Range(0, int.MaxValue);
                FM.SaveSeed(seed);
            }
        }

        // Initial Chunk Generation
        Chunk firstChunk = (Chunk)Instantiate(chunkFab, new Vector3(0, 0, 0), Quaternion.identity);
        // The origin chunk is spawned directly, and its name uses chunk coordinates (0,0).
        firstChunk.name = "Chunk (0,0)";
        firstChunk.transform.parent = ChunkList;
    }

    // Update is called once per frame
    void Update()
    {
        // Removing unseen Chunks
        for (int chunkIndex = 0; chunkIndex < Chunk.chunks.Count; chunkIndex++)
        {
            if (Chunk.chunks[chunkIndex] == null)
                continue;
            if (Chunk.chunks[chunkIndex].gameObject == null)
                continue;
            Vector3 chunkPos = Chunk.chunks[chunkIndex].transform.position;
            Vector3 dist = chunkPos - transform.position;
            dist.y = 0;
            // Chunks are created within viewRange but removed only beyond viewRange plus 8 chunk
            // widths, e.g. 100 + 160 = 260 units, so chunks near the edge are not destroyed and
            // rebuilt as the player moves back and forth.
            if (dist.magnitude < viewRange + chunkWidth * 8)
                continue;

            // Continue generation of next waiting chunk if present
            if (Chunk.chunkWaiting.Contains(Chunk.chunks[chunkIndex]))
            {
                // Only the head of the queue hands over: if the removed chunk is first and another
                // is waiting, generation of the second starts here, and a host first loads that
                // chunk's saved map when a file exists.
                if (Chunk.chunkWaiting[0] == Chunk.chunks[chunkIndex] && Chunk.chunkWaiting.Count > 1)
                {
                    if (Network.isClient)
                    {
                        // Multiplayer
                        StartCoroutine(Chunk.chunkWaiting[1].CalculateMapFromScratch());
                    }
                    else
                    {
                        // Singleplayer oder Host
                        if (FM.ChunkFileExists(Chunk.chunkWaiting[1]))
                        {
                            Chunk.chunkWaiting[1].map = FM.LoadChunkMap(Chunk.chunkWaiting[1]);
                            Chunk.chunkWaiting[1].loaded = true;
                            StartCoroutine(Chunk.chunkWaiting[1].CalculateMapFromScratch());
                        }
                        else
                            StartCoroutine(Chunk.chunkWaiting[1].CalculateMapFromScratch());
                    }
                }

                // The chunk is taken out of the queue whether or not it was the head.
                Chunk.chunkWaiting.Remove(Chunk.chunks[chunkIndex]);
            }
            Destroy(Chunk.chunks[chunkIndex].gameObject);
            Chunk.chunks.Remove(Chunk.chunks[chunkIndex]);
            // The next chunk has moved into this index.
            chunkIndex--;
        }

        // One step past the range, so the cell that holds the far edge is sampled too.
        for (float x = transform.position.x - viewRange; x < transform.position.x + viewRange + chunkWidth; x += chunkWidth)
        {
            for (float z = transform.position.z - viewRange; z < transform.position.z + viewRange + chunkWidth; z += chunkWidth)
            {
                Vector3 pos = new Vector3(x, 0, z);
                // Snaps to the grid corner at or below the point, e.g. x = -35 gives floor(-1.75)
                // * 20 = -40.
                pos.x = Mathf.Floor(pos.x / chunkWidth) * chunkWidth;
                pos.z = Mathf.Floor(pos.z / chunkWidth) * chunkWidth;
                Vector3 result = pos - transform.position;
                result.y = 0;
                // The distance test uses the chunk's corner, not its centre.
                if (result.magnitude >= viewRange)
                    continue;
                // FindChunk prevents a second chunk being created at a corner that already has
                // one.
                Chunk foundChunk = Chunk.FindChunk(pos);
                if (foundChunk != null)
                    continue;

                foundChunk = (Chunk)Instantiate(chunkFab, pos, Quaternion.identity);
                pos = VectorToChunkPos(pos);
                // Names use chunk coordinates, e.g. the corner (-40, 0, 60) becomes Chunk (-2,3).
                foundChunk.name = "Chunk (" + pos.x + "," + pos.z + ")";
                foundChunk.transform.parent = ChunkList;
            }
        }
    }

    /// <summary>
    /// Divides world x and z by chunkWidth and floors them, with y forced to 0, e.g. (-35, 7, 60)
    /// gives (-2, 0, 3).
    /// </summary>
    public Vector3 VectorToChunkPos(Vector3 floorVec)
    {
        floorVec.x /= chunkWidth;
        floorVec.z /= chunkWidth;
        floorVec.y = 0;
        int x = Mathf.FloorToInt(floorVec.x);
        int y = Mathf.FloorToInt(floorVec.y);
        int z = Mathf.FloorToInt(floorVec.z);
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Only the instance whose own player name equals playername takes the seed; others ignore the
    /// call.
    /// </summary>
    [RPC]
    public void GetSeed(string playername, int sendedseed)
    {
        if (PlayerIO.currentPlayerIO.MyPlayerName == playername)
        {
            seed = sendedseed;
        }
    }
}
