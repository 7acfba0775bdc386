using UnityEngine;

/// <summary>
/// Carries the block type used for matching and the ID used to avoid adding a block twice during a
/// search; blocks sharing an ID would be treated as the same block.
/// </summary>
public class GamePlayObject : MonoBehaviour 
{
	//Game play Object Type
	public ObjectType _eType;
	//store the game play object ID
	private int miObjectID=0;
	
	/// <summary>
	/// Property to Get the object type.
	/// </summary>
	public byte ObjectType
	{
		get 
		{
			return (byte)_eType;
		}
	}
	/// <summary>
	/// Property to Get and Set the object ID.
	/// </summary>
	public int ObjectID
	{
		get
		{
			return miObjectID;
		}
		set
		{
			miObjectID=value;
		}
	}
}
