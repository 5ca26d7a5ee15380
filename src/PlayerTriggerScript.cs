/*
 * Reacts to the player's trigger contacts by tag, but only after setIfEnabled(true), and reports
 * each hit to the manager given to init. Enemies and power-ups are moved to the same parking spot
 * MyMaze uses rather than destroyed, so they can be placed again. Tutorial-end triggers are
 * destroyed.
 */
using UnityEngine;

public class PlayerTriggerScript : MonoBehaviour 
{	
	public GameObject 		enemyEffectPrefab;
	public GameObject 		pUpEffectPrefab;

	private GameManagerScript m;

	private float 			doubleClickTimer;

	bool isEnabled;

	private Vector3 		poolPosition 		= new Vector3( 777, 777, 777 );


	/// <summary>
	/// Must run before any trigger arrives, because m is used without a null check.
	/// </summary>
	public void init( GameManagerScript manager )
	{
		m = manager;

		//precaricate prefabs
		Instantiate( enemyEffectPrefab, new Vector3( 0, 0, 100 ), Quaternion.identity );
		Instantiate( pUpEffectPrefab, new Vector3( 100, 0, 100 ), Quaternion.identity );
	}

	public void setIfEnabled( bool b )
	{
		isEnabled = b;
	}

	void OnTriggerEnter( Collider other )
	{
		if( isEnabled ) 
		{
			if( other.tag == "Death_Trigger" )
			{
				m.playerIsHitByDeathTrigger();
			}

			if( other.tag == "Enemy" )
			{
				m.playerIsHitByEnemy( transform.position );
				Instantiate( enemyEffectPrefab, transform.position, Quaternion.identity );
				other.gameObject.transform.position = poolPosition;
			}

			if( other.tag == "PowerUp" )
			{
				m.playerGetsPowerUp( transform.position );
				Instantiate( pUpEffectPrefab, transform.position, Quaternion.identity );
				other.gameObject.transform.position = poolPosition;
			}

			if( other.tag == "TutorialEnd" )
			{
				m.playerTouchedTutorialEnd();
				Destroy( other.gameObject );
			}
		}
	}
}
