/*
 * Holds a list item's object and its integer keys; Clear destroys the object and drops both.
 */
using UnityEngine;

public class ItemParam : MonoBehaviour
{
	public GameObject obj;
	public int[] param;
	
	public ItemParam(GameObject inObj)
	{
		obj = inObj;
	}
	
	public void Clear()
	{
		Destroy(obj);
		obj = null;
		param = null;
	}
}
