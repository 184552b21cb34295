/*
 * Plays the game through Run's helpers. Game() restarts and enters the game scene, Do sends one
 * text command and returns the log it produced, and the asserts read the game's statics such as
 * World.currentworld, Chunk.chunks and PlayerIO.currentPlayerIO. Each test starts from an empty
 * save unless it passes keepSave, which is how saving is checked across a restart. A frame is 0.02
 * s of game time, so waits are given in seconds, and "wait 0" advances a single frame.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Run;

public class GameTests
{
	/// <summary>
	/// Read anew on each use, so after a restart the test sees the current player, not the one from
	/// before.
	/// </summary>
	static PlayerIO Player { get { return PlayerIO.currentPlayerIO; } }

	[Fact]
	public void GetSeedIsAdoptedOnlyForTheMatchingPlayerName()
	{
		Game();
		int seed = World.currentworld.seed;
		// An RPC naming another player must leave the seed as it is; only the name Spieler adopts
		// 42.
		Do("rpc GetSeed Fremder 42");
		Assert.Equal(seed, World.currentworld.seed);
		Do("rpc GetSeed Spieler 42");
		Assert.Equal(42, World.currentworld.seed);
	}

	[Fact]
	public void WorldStreamsSavesAndReloadsChunks()
	{
		Game();
		int seed = World.currentworld.seed;
		// Entering the game must already have written the seed, so FM.LoadSeed reads back the same
		// value.
		Assert.Equal(seed, FM.LoadSeed());
		// Every chunk whose corner lies within the view range of 30, on both sides of the origin.
		string[] around = (from x in new[] { -1, 0, 1 } from z in new[] { -1, 0, 1 } select "Chunk (" + x + "," + z + ")").ToArray();
		Assert.Equal(around.OrderBy(n => n), Chunk.chunks.Select(c => c.name).OrderBy(n => n));
		// There is one ChunkDat file per generated chunk: nine files and nothing else in that
		// folder.
		Assert.Equal(9, Directory.GetFiles(Path.GetDirectoryName(File("Chunk (0,0).ChunkDat"))).Length);
		byte[] map = Chunk.FindChunk(Vector3.zero).map.Cast<byte>().ToArray();
		// The flattened map must hold at least the two distinct values 0 and 1, so generation did
		// not fill the chunk with a single value.
		Assert.Contains((byte)0, map);
		Assert.Contains((byte)1, map);

		Do("goto 400 0 0");
		// Two seconds are 100 frames, enough for the origin chunk to be unloaded and the one at x
		// 400 to be streamed in.
		Do("wait 2");
		Assert.Null(Chunk.FindChunk(Vector3.zero));
		Assert.NotNull(Chunk.FindChunk(new Vector3(400, 0, 0)));

		// A restart that keeps the save must reuse the seed and read the origin chunk back byte
		// for byte.
		Game(keepSave: true);
		Assert.Equal(seed, World.currentworld.seed);
		Chunk reloaded = Chunk.FindChunk(Vector3.zero);
		Assert.True(reloaded.loaded);
		Assert.Equal(map, reloaded.map.Cast<byte>());
	}

	[Fact]
	public void InventoryAndPositionAreSavedOnQuitAndLoadedOnStart()
	{
		Game();
		Player.AddItemToInventory(5, 3);
		Do("goto 5 0 7");
		Do("quit");
		Game(keepSave: true);
		Assert.Equal(new[] { 5, 3 }, new[] { Player.Inventory[0].ItemId, Player.Inventory[0].Amount });
		Assert.Equal(25, Player.Inventory.Length);
		// Compared exactly, so the saved x and z must return and the player must stand at y 0 by
		// the end of Game's wait.
		Assert.Equal(new Vector3(5, 0, 7), Player.transform.position);
	}

	[Fact]
	public void HandShowsTheSelectedItemFromItsAtlas()
	{
		Game();
		Transform hand = GameObject.Find("Hand").transform;
		Player.AddItemToInventory(17, 1);
		Do("wait 0");
		Material item = hand.GetChild(0).GetComponent<MeshRenderer>().material;
		Assert.Equal("BlockGrid", item.GetTexture("_MainTex").name);
		Assert.Equal(new Vector2(0, 0.875f), item.GetTextureOffset("_MainTex"));
		// Ids 17 and 17 + 256 must give the same offset, while the atlas changes from BlockGrid to
		// ItemGrid.
		Player.Inventory[0].ItemId = 17 + 256;
		Do("wait 0");
		Assert.Equal("ItemGrid", item.GetTexture("_MainTex").name);
		Assert.Equal(new Vector2(0, 0.875f), item.GetTextureOffset("_MainTex"));
		// An empty stack must remove the hand's only child instead of showing an empty item.
		Player.Inventory[0] = new ItemStack();
		Do("wait 0");
		Assert.Equal(0, hand.childCount);
	}

	[Fact]
	public void DroppedItemIsPickedUpAfterTwoSecondsNearbyAndGoneAfterTenMinutes()
	{
		Game();
		Do("goto 10 0 10");
		Player.DropItem(300, 2, 0, null, new Vector3(10, 1, 11));
		// At 1.9 s the item is still lying there; by 2.1 s it must be picked up with the sound and
		// its object destroyed.
		Do("wait 1.9");
		Assert.Equal(0, Player.Inventory[0].ItemId);
		Assert.Contains("PlayerObj: sound pickup", Do("wait 0.2"));
		Assert.Equal(new[] { 300, 2 }, new[] { Player.Inventory[0].ItemId, Player.Inventory[0].Amount });
		Assert.Null(GameObject.Find("DroppedItem(Clone)"));

		// All 25 slots hold other ids, so item 300 has no room and must stay on the ground with
		// its amount.
		for (int i = 0; i < 25; i++)
			Player.Inventory[i] = new ItemStack { ItemId = i + 1, Amount = 1 };
		Player.DropItem(300, 2, 0, null, new Vector3(10, 1, 11));
		Assert.DoesNotContain("sound pickup", Do("wait 3"));
		Assert.Equal(2, GameObject.Find("DroppedItem(Clone)").GetComponent<DroppedItem>().ItemInfo.Amount);
		// Counting from the drop, 3 + 596 = 599 s keeps the item, while 601 s is past ten minutes
		// and removes it.
		Do("wait 596");
		Assert.NotNull(GameObject.Find("DroppedItem(Clone)"));
		Do("wait 2");
		Assert.Null(GameObject.Find("DroppedItem(Clone)"));
	}

	[Fact]
	public void EntityTurnsRedWhenHitAndDropsItsItemsWhenKilled()
	{
		Game();
		Entity rabbit = GameObject.Find("Hase").GetComponent<Entity>();
		Material body = rabbit.GetComponentInChildren<SkinnedMeshRenderer>().material;
		Assert.Equal(5, rabbit.Leben);
		// Each click on the rabbit takes one of its 5 points and tints it red for less than 0.2 s.
		Do("goto 0 0 2");
		Do("click");
		Assert.Equal(4, rabbit.Leben);
		Assert.Equal(Color.red, body.color);
		Do("wait 0.2");
		Assert.Equal(Color.white, body.color);
		Do("turn 180");
		// Facing away, the click must miss and leave the points at 4.
		Do("click");
		Assert.Equal(4, rabbit.Leben);
		Do("turn 180");
		// Four more hits take 4 points to 0, which destroys the rabbit and drops 2 of item 300.
		for (int i = 0; i < 4; i++)
			Do("click");
		Assert.Null(GameObject.Find("Hase"));
		DroppedItem drop = GameObject.Find("DroppedItem(Clone)").GetComponent<DroppedItem>();
		Assert.Equal(new[] { 300, 2 }, new[] { drop.ItemInfo.ItemId, drop.ItemInfo.Amount });
		Assert.Equal(new Vector3(0, 1, 4), drop.transform.position);
	}

	[Fact]
	public void RabbitHopsAndHoldsItsWalkWhileTheCursorIsFree()
	{
		Game();
		Transform rabbit = GameObject.Find("Hase").transform;
		Animation walk = rabbit.GetComponent<Animation>();
		// The walk gets at most 600 frames, 12 s of game time, to begin.
		for (int frame = 0; frame < 600 && !walk.isPlaying; frame++)
			Do("wait 0");
		Assert.True(walk.isPlaying);
		Do("wait 0.1");
		// A tenth of a second into the walk the rabbit must be off the ground.
		Assert.True(rabbit.position.y > 0);
		// Freeing the cursor must freeze the rabbit: the walk keeps playing at speed 0 and the
		// position stays the same for 3 s.
		Do("key Escape");
		Vector3 held = rabbit.position;
		Do("wait 3");
		Assert.True(walk.isPlaying);
		Assert.Equal(0, walk["Walk"].speed);
		Assert.Equal(held, rabbit.position);
	}

	[Fact]
	public void BirdClipsPlayInTurnOnlyWhileTheCursorIsLocked()
	{
		Game();
		// Each 6.6 s wait must hear the next clip, bird1 and then bird2 without bird1 again; with
		// the cursor free no bird plays for 7 s.
		Assert.Contains("Bird: sound bird1", Do("wait 6.6"));
		string second = Do("wait 6.6");
		Assert.Contains("Bird: sound bird2", second);
		Assert.DoesNotContain("bird1", second);
		Do("key Escape");
		Assert.DoesNotContain("Bird", Do("wait 7"));
	}
}

public class RuleTests
{
	[Fact]
	public void SetOptionReplacesOrAddsAndGetOptionMissesWithEmpty()
	{
		Start();
		FM.SetOption("alpha", "1");
		FM.SetOption("beta", "2");
		FM.SetOption("alpha", "3");
		// After Start the file already holds LOD=0 and sound=100; alpha is replaced in place and
		// beta is appended after it.
		Assert.Equal(new[] { "LOD=0", "sound=100", "alpha=3", "beta=2" }, System.IO.File.ReadAllLines(File("settings.txt")));
		// A missing key gives an empty string, not null.
		Assert.Equal(string.Empty, FM.GetOption("gamma"));
	}

	[Fact]
	public void SavedInventoryAndPositionRules()
	{
		Start();
		Assert.Equal(new Vector3(0, 300, 0), FM.GetPlayerPos());
		FM.SavePlayerPos(new Vector3(1, -5, 2));
		// The saved y of -5 comes back as 300, so only x and z are restored; with no save the
		// position is (0, 300, 0).
		Assert.Equal(new Vector3(1, 300, 2), FM.GetPlayerPos());
		FM.saveInventory(new[] { new ItemStack { ItemId = 4, Amount = 2 } });
		// A line appended after the saved inventory must not fill slot 1, and the result still has
		// 25 slots.
		System.IO.File.AppendAllLines(File("Inventory.data"), new[] { "7|1" });
		ItemStack[] inventory = FM.loadInventory();
		Assert.Equal(4, inventory[0].ItemId);
		Assert.Null(inventory[1]);
		Assert.Equal(25, inventory.Length);
	}

	[Fact]
	public void ChunkPositionsAndAtlasRowsRoundDown()
	{
		// An x of -7 gives chunk -1, not 0, and y is dropped, so chunk positions round toward
		// minus infinity.
		Assert.Equal(new Vector3(-1, 0, 2), new World().VectorToChunkPos(new Vector3(-7, 5, 40)));
		Assert.Equal(1, DisplayItem.RoundFloatDown(1.5f));
		Assert.Equal(2, DisplayItem.RoundFloatDown(2f));
		// -0.5 gives -1, so RoundFloatDown floors rather than truncating.
		Assert.Equal(-1, DisplayItem.RoundFloatDown(-0.5f));
	}
}
