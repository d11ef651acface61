/*
 * Spawns a box prefab at the configured position, waits for the box's SpawnBox to report
 * completion, then creates the named character at the same spot. It pauses the character's AI,
 * turns it to the configured direction, caches it and finishes the node. Start spawns the box and
 * subscribes AddCharacter to OnComplete. ForceFinish unsubscribes first and creates the character
 * at once, so a later box completion cannot call AddCharacter a second time.
 */
using Assets.Scripts.Cutscene;
using UnityEngine;

[System.Serializable]
[NodeGroup ( "Character" )]
public class AddCharacterWithBoxNode : ActionNode
{
	public string boxName;
	public string characterName;
	public int direction;
	public float positionx;
	public float positiony;
	public float positionUp;

	/// <summary>
	/// positiony becomes world z and positionUp becomes world y; e.g. positionx 3, positiony 5,
	/// positionUp 0 gives (3, 0, 5).
	/// </summary>
	public Vector3 characterPosition { get { return new Vector3 ( positionx, positionUp, positiony ); } }

	private SpawnBox spawnBox;

	public override void Start ()
	{
		base.Start ();
		AddBox ();
	}

	public override void ForceFinish ()
	{
		base.ForceFinish ();
		if(spawnBox)
		{
			spawnBox.OnComplete -= AddCharacter;
		}
		AddCharacter();
	}

	void AddBox()
	{
		GameObject obj = MonoSingleton<GameController>.Instance.GetCharacterGameObject( boxName );

		GameObject newBox = Object.Instantiate ( obj );
		newBox.transform.position = characterPosition;
		spawnBox = newBox.GetComponent<SpawnBox>();
		spawnBox.OnComplete += AddCharacter;
		// -1 keeps the prefab rotation.
		if(direction == -1)
		{
			return;
		}
		newBox.transform.rotation = Quaternion.Euler ( 0f, CharacterSystem.MovementController.GetAngleFromDirection ( direction ), 0f );
	}

	private void AddCharacter ()
	{
		MonoSingleton<GameController>.Instance.CreateCharacterInScene ( characterName, characterPosition, Vector3.zero, true );

		var character = MonoSingleton<GameController>.Instance.GetCharacterByName ( characterName, true );
		if ( character == null ) {
			return;
		}
		
		var ai = character.CharacterAI;
		if ( ai != null )
		{
			// AI pausing and waypoint ignoring happen only when the character has an AI.
			ai.Pause ( true );
			character.MovementController.SetIgnoreWaypoints(true);
		}
		
		if( character.MovementController )
		{
			// A direction of -1 is passed on unchanged here, while AddBox treats it as keeping the
			// prefab rotation.
			character.MovementController.SetDirectionImmediate(direction);
		}

		MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.AddCharactersInCache ( character );
		Finish();
	}
}
