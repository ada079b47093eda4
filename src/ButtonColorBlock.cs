/*
 * Serializable wrapper holding one ColorBlock, so components can store swappable button colour
 * sets.
 */
using System;
using UnityEngine.UI;

[Serializable]
public class ButtonColorBlock
{
	public ColorBlock colorBlock;
}
