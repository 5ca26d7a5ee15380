using UnityEngine;

/// <summary>
/// Cycles the title sprite's colour through the gradient.
/// </summary>
public class TitleLerpColor : MonoBehaviour {
	
	private SpriteRenderer s;
	
	private Gradient g;
	private GradientColorKey[] gck;
	private GradientAlphaKey[] gak;	
	
	// Use this for initialization
	void Start () 
	{
		s = GetComponent<SpriteRenderer>();		
		
		g = new Gradient();
		gck = new GradientColorKey[5];
		gak = new GradientAlphaKey[2];

		 // Populate the color keys from relative time 0 to 1 (0 to 100%)
        gck[0].color = new Color(0.5019608f, 0.5019608f,1f); 	//b
        gck[0].time = 0.0F;
		
        gck[1].color = new Color(0.5019608f, 1f,1f); 			//tc
        gck[1].time = 0.25F;
		
        gck[2].color = new Color(0.5019608f,0.9098039f, 0.59607846f); 	//g
        gck[2].time = 0.50F;
		
        gck[3].color = new Color(0.5019608f, 1f,1f); 			//tc
        gck[3].time = 0.75F;
		
        gck[4].color = new Color(0.5019608f, 0.5019608f,1f); 	//b
        gck[4].time = 1.0F;		
		
		
        // Populate the alpha  keys at relative time 0 and 1  (0 and 100%)			
        gak[0].alpha = 1f;
        gak[0].time = 0.0F;
	
        gak[1].alpha = 1f;
        gak[1].time = 1.0F;
		
       	g.SetKeys(gck, gak);		
	}
	
	// Update is called once per frame
	void Update () 
	{
		// PingPong over Time.time/5 sweeps the gradient forward and back, taking 5 s each way.
		s.color = g.Evaluate(Mathf.PingPong(Time.time/5,1));
	}
}
