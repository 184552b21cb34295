/*
 * Saves game state as text files in a .GodOfBlock folder under the user's application-data
 * directory. It stores the world seed, one file per chunk named after the chunk's GameObject, the
 * inventory, the player position and a key=value settings file. Most methods first call
 * CreateMapPath so that the World and World/Chunks folders exist. Chunk files hold one byte value
 * per line in y, x, z order, sized by World.currentworld. Saving and loading must therefore use
 * the same chunk dimensions.
 */
using UnityEngine;
using System.Collections.Generic;
public class FM : MonoBehaviour
{
	
	/// <summary>
	/// World/, World/Chunks/ and settings.txt all sit under this root.
	/// </summary>
	private static string appdatapath = System.Environment.GetFolderPath (System.Environment.SpecialFolder.ApplicationData) + "/" + ".GodOfBlock";
	public static bool ChunkFileExists (Chunk chunk)
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/Chunks/" + chunk.gameObject.name + ".ChunkDat";
		if (System.IO.File.Exists (filename))
		{
			return true;
		} else
		{
			return false;
		}
	}
	
	public static bool HasSeedFile ()
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/seed.WorldData";
		if (System.IO.File.Exists (filename))
		{
			return true;
		} else
		{
			return false;
		}
	}
	public static void SaveSeed (int seed)
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/seed.WorldData";
		System.IO.File.WriteAllLines (filename, new string[] {seed + ""});
	}
	
	/// <summary>
	/// The file must already exist. A missing file or a non-integer first line throws.
	/// </summary>
	public static int LoadSeed ()
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/seed.WorldData";
		string[] line = System.IO.File.ReadAllLines (filename);
		return int.Parse (line [0]);
	}
	/// <summary>
	/// Only missing folders are created, so repeated calls change nothing.
	/// </summary>
	public static void CreateMapPath ()
	{
		if (System.IO.Directory.Exists (appdatapath + "/World") == false)
		{
			System.IO.Directory.CreateDirectory (appdatapath + "/World");
		}
		
		
		
		
		if (System.IO.Directory.Exists (appdatapath + "/World/Chunks") == false)
		{
			System.IO.Directory.CreateDirectory (appdatapath + "/World/Chunks");
		}
	}
	
	//Chunks
	
	public static byte[,,] LoadChunkMap (Chunk chunk)
	{
		CreateMapPath ();
		// A null return means no saved chunk file exists.
		if (!ChunkFileExists (chunk))
		{
			return null;
		}
		string filename = appdatapath + "/World/Chunks/" + chunk.gameObject.name + ".ChunkDat";
		int chunkwidth = World.currentworld.chunkWidth;
		int chunkheight = World.currentworld.chunkHeight;
		byte[,,] map = new byte[chunkwidth, chunkheight, chunkwidth];
		string[] lines = System.IO.File.ReadAllLines (filename);
		int linenumber = 0;
		for (int y = 0; y < chunkheight; y++)
		{
			for (int x = 0; x < chunkwidth; x++)
			{
				for (int z = 0; z < chunkwidth; z++)
				{
					// A file with fewer than width*width*height lines throws IndexOutOfRange.
					// Values above 255 wrap when they are cast to byte.
					map [x, y, z] = (byte)int.Parse (lines [linenumber]);
					linenumber++;
				}
			}
		}
		return map;
	}

	public static bool SaveChunkMap(Chunk chunk)
	{
		CreateMapPath ();

		string filename = appdatapath + "/World/Chunks/" + chunk.gameObject.name + ".ChunkDat";
		int chunkwidth = World.currentworld.chunkWidth;
		int chunkheight = World.currentworld.chunkHeight;
		byte[,,] map = chunk.map;
		string[] lines = new string[chunkwidth * chunkwidth * chunkheight];

		int linenumber = 0;
		for (int y = 0; y < chunkheight; y++)
		{
			for (int x = 0; x < chunkwidth; x++)
			{
				for (int z = 0; z < chunkwidth; z++)
				{
					lines[linenumber] = map [x, y, z]+"";
					linenumber++;
				}
			}
		}
		System.IO.File.WriteAllLines (filename, lines);
		return true;
	}

	public static bool saveInventory(ItemStack[] inv)
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/Inventory.data";
		string[] lines = new string[inv.Length];
		for (int i = 0; i < inv.Length; i++)
		{
			// Each slot is written as ItemId|Amount|AktuellerZustand. The parameter array is not
			// written, so loadInventory leaves it null.
			lines[i] += inv[i].ItemId + "|" + inv[i].Amount + "|" + inv[i].AktuellerZustand;
		}
		System.IO.File.WriteAllLines (filename, lines);
		return true;
	}
	
	public static bool InventoryFileExists()
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/Inventory.data";
		if (System.IO.File.Exists (filename))
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	public static bool SavePlayerPos(Vector3 pos)
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/PlayerPosition.pos";
		// A negative height is saved as 300, which matches the default height in GetPlayerPos.
		if (pos.y < 0)
		{
			pos.y = 300;
		}
		string[] lines = new string[]{pos.x + "|" + pos.y + "|" + pos.z};
		System.IO.File.WriteAllLines (filename, lines);
		return true;
	}
	public static Vector3 GetPlayerPos()
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/PlayerPosition.pos";
		if (System.IO.File.Exists (filename))
		{
			string[] lines = System.IO.File.ReadAllLines (filename);
			// The first line with exactly three fields is used. If there is none, the default (0,
			// 300, 0) is returned.
			for (int i = 0; i < lines.Length; i++)
			{
				string[] posdata = lines [i].Split ("|" [0]);
				Vector3 pos = new Vector3();
				if (posdata.Length == 3)
				{
					pos.x = float.Parse(posdata[0]);
					pos.y = float.Parse(posdata[1]);
					pos.z = float.Parse(posdata[2]);
					return pos;
				}
			}
		}
		return new Vector3(0, 300, 0);
	}
	
	public static ItemStack[] loadInventory()
	{
		CreateMapPath ();
		string filename = appdatapath + "/World/Inventory.data";
		if (System.IO.File.Exists (filename))
		{
			string[] lines = System.IO.File.ReadAllLines (filename);
			// The result always has 25 slots, whatever the line count. A line without three fields
			// leaves its slot null, and more than 25 lines throws.
			ItemStack[] loadedinv = new ItemStack[25];
			for (int i = 0; i < lines.Length; i++)
			{
				string[] Itemdata = lines [i].Split ("|" [0]);
				ItemStack stack = new ItemStack();
				if (Itemdata.Length == 3)
				{
					stack.ItemId = int.Parse(Itemdata[0]);
					stack.Amount = int.Parse(Itemdata[1]);
					stack.AktuellerZustand = int.Parse(Itemdata[2]);
					loadedinv[i] = stack;
				}
			}
			return loadedinv;
		}
		return null;
	}
	/// <summary>
	/// Deletes the whole World folder recursively, including the seed, chunks, inventory and
	/// position. settings.txt sits outside that folder and is kept.
	/// </summary>
	public static void ResetWorld()
	{
		if (System.IO.Directory.Exists (appdatapath + "/World"))
		{
			System.IO.Directory.Delete (appdatapath + "/World", true);
		}
	}
	public static string[] RemoveEmptyLines(string[] Lines)
	{
		List<string> newLines = new List<string>();
		for (int i = 0; i < Lines.Length; i++)
		{
			// Removes only lines that are empty, a single space or "\n". Lines with other
			// whitespace are kept.
			if (Lines[i] != string.Empty && Lines[i] != " " && Lines[i] != "\n")
			{
				newLines.Add(Lines[i]);
			}
		}
		string[] Output = new string[newLines.Count];
		for (int i = 0; i < newLines.Count; i++)
		{
			Output[i] = newLines[i];
		}
		return Output;
	}

	public static void SetOption(string OptionName, string Wert)
	{
		CreateMapPath ();
		string filename = appdatapath + "/settings.txt";
		if (System.IO.File.Exists(filename))
		{
			string[] lines = System.IO.File.ReadAllLines(filename);

			lines = RemoveEmptyLines(lines);
			bool Replaced = false;
			for (int i = 0; i < lines.Length; i++)
			{
				// Contains is used rather than a prefix test, so every line holding OptionName= is
				// overwritten. For example, "MusicVolume=" also matches the option Volume.
				if (lines[i].Contains(OptionName+"="))
				{
					lines[i] = OptionName+"="+Wert;
					Replaced = true;
				}
			}
			if (Replaced == false)
			{
				string[] clines = new string[lines.Length + 1];
				for (int i = 0; i < lines.Length; i++)
				{
					clines[i] = lines[i];
				}
				clines[lines.Length] = OptionName+"="+Wert;
				lines = clines;
			}
			System.IO.File.WriteAllLines (filename, lines);
		}
		else
		{
			string line = OptionName+"="+Wert + "\n";
			System.IO.File.WriteAllText(filename, line);
		}
	}
	public static string GetOption(string OptionName)
	{
		string filename = appdatapath + "/settings.txt";
		if (System.IO.File.Exists(filename))
		{
			string[] lines = System.IO.File.ReadAllLines(filename);
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Contains(OptionName+"="))
				{
					// The first matching line wins, and every OptionName= in it is removed. An
					// empty string means the option was not found.
					return lines[i].Replace(OptionName+"=", string.Empty);
				}
			}
			return string.Empty;
		}
		return string.Empty;
	}
}
