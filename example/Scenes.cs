// The scenes "menu" and "game", built in code where Unity would load them from scene files: only the
// objects and values that the scripts look up or read. Art and sounds are blank placeholders.
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.scenes["menu"] = Menu;
		Engine.scenes["game"] = Game;
	}

	static void Menu()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<AudioSource>();
		camera.AddComponent<SoundController>();
		// AddComponent runs no Awake while a scene is being built; Engine.Frame sends Awake to the
		// scene's scripts once the builder returns, so MainMenu and PlayerIO already have the
		// fields set below.
		MainMenu menu = camera.AddComponent<MainMenu>();
		menu.buttonstyle = new GUIStyle { name = "button" };
		menu.boxstyle = new GUIStyle { name = "box" };
		menu.tabstyle = new GUIStyle { name = "tab" };
		menu.RedCross = new GUIStyle { name = "RedCross" };
		menu.Background = new Texture { name = "Background" };
		menu.fadeOutTexture = new Texture2D { name = "Splash" };
		menu.introsound = new AudioClip { name = "intro" };
		menu.Credits = "Credits\nProgrammierung, Grafik und Sound: das Team";
	}

	static void Game()
	{
		Texture blockGrid = new Texture { name = "BlockGrid" }, itemGrid = new Texture { name = "ItemGrid" };
		Transform chunkList = new GameObject("ChunkList").transform;
		new GameObject("DroppedItems");

		GameObject chunkFab = Prefab("Chunk");
		GameObject dropFab = Prefab("DroppedItem");
		dropFab.AddComponent<MeshRenderer>();
		dropFab.AddComponent<CharacterController>();
		DroppedItem drop = dropFab.AddComponent<DroppedItem>();
		// Instantiate copies components shallowly, so a clone's Awake sees this same ItemStack;
		// PlayerIO.DropItem gives each clone a stack of its own only afterwards.
		drop.ItemInfo = new ItemStack();
		drop.BlockGrid = blockGrid;
		drop.ItemGrid = itemGrid;

		GameObject player = new GameObject("PlayerObj");
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		player.AddComponent<SoundController>();
		PlayerIO io = player.AddComponent<PlayerIO>();
		io.MyPlayerName = "Spieler";
		io.GameSounds = new[] { new Sounds { SoundName = "place", File = new AudioClip { name = "place" } }, new Sounds { SoundName = "pickup", File = new AudioClip { name = "pickup" } } };
		io.DroppedItemFab = dropFab;
		World world = player.AddComponent<World>();
		// This is the prefab's Chunk component, not its object; Instantiate given a component
		// returns the clone's component in the same place.
		world.chunkFab = chunkFab.AddComponent<Chunk>();
		world.ChunkList = chunkList;
		GameObject hand = new GameObject("Hand");
		// Positions are world space and parenting moves nothing; when PlayerIO.Awake later moves
		// the player, the setter shifts the hand by the same offset.
		hand.transform.position = new Vector3(0.4f, -0.3f, 0.6f);
		hand.transform.parent = player.transform;
		DisplayItem display = hand.AddComponent<DisplayItem>();
		display.BlockGrid = blockGrid;
		display.ItemGrid = itemGrid;

		GameObject bird = new GameObject("Bird");
		bird.AddComponent<AudioSource>();
		bird.AddComponent<AmbientSound>().BirdSounds = new[] { new AudioClip { name = "bird1" }, new AudioClip { name = "bird2" } };

		GameObject rabbit = new GameObject("Hase");
		// With the player at the origin and unturned, its forward ray of length 5 reaches this
		// collider at distance 4, so a click calls Entity.RemoveLife.
		rabbit.transform.position = new Vector3(0, 0, 4);
		rabbit.AddComponent<CharacterController>();
		rabbit.AddComponent<Animation>();
		rabbit.AddComponent<Bunny>();
		Entity entity = rabbit.AddComponent<Entity>();
		entity.EntityTyp = Entity.EntityType.Hase;
		entity.Drops = new[] { new ItemStack { ItemId = 300, Amount = 2 } };
		GameObject body = new GameObject("Body");
		body.AddComponent<SkinnedMeshRenderer>();
		// Body stays at world (0, 0, 0); only later moves of the rabbit carry it along.
		body.transform.parent = rabbit.transform;
	}

	/// <summary>An object outside the scene, for Instantiate to copy.</summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = new GameObject(name);
		// Outside Engine.objects the prefab gets no Awake, Start or Update, and Find,
		// FindObjectsOfType and level unloads all skip it.
		Engine.objects.Remove(prefab);
		return prefab;
	}
}
