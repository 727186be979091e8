/*
 * Reads fields from object names split on underscores. Field 0 is the group, 1 the group index, 2
 * the size and 3 the substance. For example, "Box_3_L_Metal" gives "Box", "3", "L" and "Metal".
 * Each value comes back as a string, the index included. A name with too few fields throws
 * IndexOutOfRangeException. Each overload takes either a DragableObject's name or a raw string.
 */
using UnityEngine;

public static class ObjectsNameParser 
{
	public static string GetObjectGroup(DragableObject dragable)
	{
		return dragable.name.Split(new char[] {'_'})[0];
	}
	
	public static string GetObjectGroupIndex(DragableObject dragable)
	{
		return dragable.name.Split(new char[] {'_'})[1];
	}
	
	public static string GetObjectSize(DragableObject dragable)
	{
		return dragable.name.Split(new char[] {'_'})[2];
	}
	
	public static string GetObjectSubstance(DragableObject dragable)
	{
		return dragable.name.Split(new char[] {'_'})[3];
	}
	
	public static string GetObjectGroup(string dragable)
	{
		return dragable.Split(new char[] {'_'})[0];
	}
	
	public static string GetObjectGroupIndex(string dragable)
	{
		return dragable.Split(new char[] {'_'})[1];
	}
	
	public static string GetObjectSize(string dragable)
	{
		return dragable.Split(new char[] {'_'})[2];
	}
	
	public static string GetObjectSubstance(string dragable)
	{
		return dragable.Split(new char[] {'_'})[3];
	}
}
