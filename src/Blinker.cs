/*
 * Flashes one side's turn-signal lights on a vehicle. Awake clones the child light materials and
 * sets them dark, and StartBlink picks the left or right pair and enables Update. Each frame,
 * Blink then swings brightness up and down between two targets. StopBlink restores the dark
 * colours and removes the component after one second.
 */
using UnityEngine;

public class Blinker : MonoBehaviour {
	
	/// <summary>
	/// The current side's front and back materials are stored in cSide and cbSide; they stay null
	/// until StartBlink runs.
	/// </summary>
	Material lSide,rSide,cSide,lbSide,rbSide,cbSide;
	/// <summary>
	/// colorTarget flips between 1.0 and 0.2 to drive the swing; colorVelocity is SmoothDamp's
	/// running velocity.
	/// </summary>
	float colorVelocity,
		  colorTarget = 1.0f,
		  colorSmoothSync = 0.25f;
	void Awake()
	{
		// Disabled at creation because Update dereferences cbSide, which only StartBlink sets.
		enabled=false;
		InitReference();
	}
	void InitReference()
	{
		Transform lt = transform.FindChild("BlinkerL");
		Transform rt = transform.FindChild("BlinkerR");
		Transform lb = transform.FindChild("BlinkerBL");
		Transform rb = transform.FindChild("BlinkerBR");
		
		// Each clone gives this vehicle its own material, so changing the tint does not affect
		// other renderers that share the source.
		lSide = new Material(lt.renderer.material);
		rSide = new Material(lt.renderer.material);
		
		lbSide = new Material(lb.renderer.material);
		rbSide = new Material(lb.renderer.material);
		
		lt.renderer.material = lSide;
		rt.renderer.material = rSide;
		lb.renderer.material = lbSide;
		rb.renderer.material = rbSide;
		
		lSide.SetColor("_TintColor",Color.black);
		rSide.SetColor("_TintColor",Color.black);
		lbSide.color = new Color(0.3f,0.3f,0.3f);
		rbSide.color = new Color(0.3f,0.3f,0.3f);
	}
	void StartBlink(bool dir)
	{
		// true selects the right-hand pair, false the left.
		cSide = dir ? rSide : lSide;
		cbSide = dir ? rbSide : lbSide;
		enabled = true;
	}
	// Update is called once per frame
	void Update ()
	{
		Blink();
		CheckForHorn();
	}
	void CheckForHorn()
	{
	}
	void Blink()
	{
		// The current brightness is read back from the back light's red channel, so the blink
		// state lives in the material itself.
		float f = cbSide.color.r;
		f = Mathf.SmoothDamp(f,colorTarget,ref colorVelocity,colorSmoothSync);
		// Maps brightness 0.3..1 onto 0..1; for example f = 0.65 gives (0.35 / 0.7) = 0.5, so the
		// front tint becomes (0.5, 0.25, 0).
		float fc = Preference.MapK(0.3f,1.0f,f,0.0f,1.0f);
		Color cc = new Color(fc,fc/2,0);
		Color c = new Color(f,f,f);
		// Rising past 0.95 retargets to 0.2; falling below 0.3 retargets to 1.0.
		if(f>0.95f)
			colorTarget = 0.2f;
		else if(f<0.3f)
			colorTarget = 1.0f;
		cbSide.color = c;
		cSide.SetColor("_TintColor",cc);
	} 
	public void StopBlink()
	{
		cbSide.color = new Color(0.3f,0.3f,0.3f);
		cSide.SetColor("_TintColor",Color.black);
		// The one-second delay lets the restored colours settle before the component goes.
		Destroy(this,1.0f);
	}
}
