/*
 * Cycles a label between a placeholder and brief flashes of text on a random timer. After the
 * placeholder there is a 60% chance to flash a random code; otherwise it shows OTHER. After OTHER,
 * a short 0.2–0.3 second placeholder is followed by GAMES, and timing then returns to 2–3.7
 * seconds.
 */
using UnityEngine;

public class MysteriousScript : MonoBehaviour 
{
	private UILabel l;
	private float timer;
	private float delta = 2f;
	private bool dots;
	private bool games;

	// Use this for initialization
	void Start () 
	{
		l = GetComponent< UILabel >();

		l.text = "¶¶¶";
	}
	
	// Update is called once per frame
	void Update () 
	{
		timer += Time.deltaTime;

		if( timer > delta )
		{
			timer = 0;

			// dots means a flash is showing, so the next tick always returns to the placeholder.
			if( dots )
			{
				dots = false;
				l.text = "¶¶¶";

				if( games )
				{
					delta = Random.Range( 0.2f, 0.3f );
				}
				else
				{
					delta = Random.Range( 2f, 3.7f );
				}
			}
			else
			{
				float rand = Random.Range( 0f, 1f );

				if( rand < 0.6f && !games )
				{
					dots = true;
					delta = Random.Range( 0.3f, 0.4f );
					// Integer Random.Range excludes 999, giving values from 100 to 998.
					l.text = "0x0" + Random.Range( 100, 999 );
				}
				else
				{
					if( games )
					{
						dots = true;
						delta = Random.Range( 0.7f, 0.9f );
						l.text = "GAMES";
					}
					else
					{
						dots = true;
						delta = Random.Range( 0.5f, 0.7f );
						l.text = "OTHER";
					}

					games = !games;
				}
			}
		}
	}
}
