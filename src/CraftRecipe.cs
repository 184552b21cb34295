/*
 * A serializable recipe that names the stack it produces and the stacks it requires.
 */
using UnityEngine;
[System.Serializable]
public class CraftRecipe 
{
	public string RecipeName = string.Empty;
	public ItemStack ItemToCraft;
	public ItemStack[] RequieresItems;
}
