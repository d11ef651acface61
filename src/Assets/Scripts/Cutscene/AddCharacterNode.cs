/*
 * Creates the named character at a configured position and reactivates it if needed. It can turn
 * the character to a start direction, pauses its AI while the ActionManager is running, and caches
 * it in the StorageController. Start does this and finishes at once; ForceFinish runs the same
 * creation path.
 */
using UnityEngine;

namespace Assets.Scripts.Cutscene
{
	[System.Serializable]
	[NodeGroup ( "Character" )]
	public class AddCharacterNode : ActionNode
	{
		public string characterName;
		public float  positionx;
		public float  positiony;
		public float  positionUp;
		
		public bool applyStartDirection;
		[Tooltip ( "-1 - current\n0 - S\n1 - SW\n2 - W\n3 - NW\n4 - N\n5 - NE\n6 - E\n7 - SE" )]
		public int  startDirection;
		[Tooltip("Immediate rotate to startDirection")]
		public bool immediate;

		/// <summary>
		/// positiony becomes world z and positionUp world y; e.g. (1, 2, 0) gives (1, 0, 2).
		/// </summary>
		public Vector3 characterPosition { get { return new Vector3 ( positionx, positionUp, positiony ); } }

		public override void Start ()
		{
			base.Start ();
			AddCharacter ();
			Finish ();
		}

		public override void ForceFinish()
		{
			base.ForceFinish();
			AddCharacter();
		}

		void AddCharacter ()
		{
			MonoSingleton<GameController>.Instance.CreateCharacterInScene ( characterName, characterPosition, Vector3.zero, true );

			var character = MonoSingleton<GameController>.Instance.GetCharacterByName ( characterName, true );
			if ( character == null ) {
				return;
			}
			// A character returned while inactive is switched on, so the direction and AI calls
			// below act on a live object.
			if( !character.isActiveAndEnabled )
			{
				character.gameObject.SetActive(true);
			}

			if ( applyStartDirection )
			{
				if (immediate)
				{
					character.MovementController.SetDirectionImmediate(startDirection);
				}
				else
				{

					character.MovementController.SetDirection(startDirection);
				}
			}

			var ai = character.CharacterAI;
			// AI is paused only while the ActionManager reports running, so a character added
			// outside a running sequence keeps its normal behaviour.
			if ( ai != null && MonoSingleton<ActionManager>.Instance.IsRunning )
			{
				ai.Pause ( true );
				character.MovementController.SetIgnoreWaypoints(true);
			}

			MonoSingleton<Assets.Scripts.Core.StorageController>.Instance.AddCharactersInCache ( character );
		}
	}
}
