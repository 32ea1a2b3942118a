/*
 * Shows music and sound volume as two bars on a copy of a volume-bar texture; each button steps
 * one volume by 0.17 within 0 to 1, passes it to Preference.SetVolumeTo and redraws both bars.
 */
using UnityEngine;

public class OptionControl : MonoBehaviour {

	private GUITexture levelGUI;
	private Texture2D levelTexture;
	private Texture2D applyTexture;
	private float readingUnit = 0.17f;
	
	// Use this for initialization
	void Awake()
	{
		InitReference();
		SetTexture();
	}
	
	// Load the volume bar and attach a writable copy of it
	void InitReference()
	{
		levelTexture = Resources.Load("Textures/MainOptions/MSO_Options_VolumeBar") as Texture2D;			
		levelGUI = transform.FindChild("VolumeBar").guiTexture;

		// Fore Mutable Copy of the Texture
		applyTexture = new Texture2D(levelTexture.width,levelTexture.height,TextureFormat.ARGB32,false);
		// The GUI shows this copy, so SetTexture can rewrite its pixels without editing the loaded
		// asset.
		levelGUI.texture = applyTexture;		
	}
	

	void OnMusicUp()
	{
		// The clamp makes six steps up from 0 land exactly on 1, since 6 × 0.17 is 1.02.
		Preference.MusicVolume = Mathf.Clamp01(Preference.MusicVolume + readingUnit);
		Preference.SetVolumeTo("MusicAS",Preference.MusicVolume);	
		SetTexture();

	}
	
	void OnMusicDown()
	{
		Preference.MusicVolume = Mathf.Clamp01(Preference.MusicVolume - readingUnit);
		Preference.SetVolumeTo("MusicAS",Preference.MusicVolume);	
		SetTexture();	
	}
		
	
	void OnSoundUp()
	{
		Preference.SoundVolume = Mathf.Clamp01(Preference.SoundVolume + readingUnit);
		Preference.SetVolumeTo("SoundAS",Preference.SoundVolume);		
		SetTexture();
	}
	
	void OnSoundDown()
	{
		Preference.SoundVolume = Mathf.Clamp01(Preference.SoundVolume - readingUnit);
		Preference.SetVolumeTo("SoundAS",Preference.SoundVolume);		
		SetTexture();
	}

	void SetTexture()
	{
		applyTexture.SetPixels(levelTexture.GetPixels());
		// Music is drawn in the band starting at row 240, sound in the band starting at row 120.
		ClearHeightForV(Preference.MusicVolume,240);
		ClearHeightForV(Preference.SoundVolume,120);	
		applyTexture.Apply();	
		Resources.UnloadUnusedAssets();
	}	
	
	void ClearHeightForV(float volume, float heightOffset)
	{		
		float widthOffset = 196;
		float width = 170;		
		float height = 0;
		
		float h = 125;
	
		// Full volume leaves the band untouched; otherwise the right part of a 170 by 125 pixel
		// band starting at x 196 turns transparent, so volume 0.5 keeps 85 pixels and clears 85.
		if(volume < 1)
		{	
			float currWidth = Mathf.Round(volume * width);
			float remainWidth = width - currWidth;
			Color[] cleanColor = GetClearColor(remainWidth, h);
			applyTexture.SetPixels( (int) (currWidth + widthOffset), (int) (height + heightOffset), (int) remainWidth,(int) h, cleanColor);
		}
	}

	Color[] GetClearColor(float width, float height)
	{
		int widthIndex = (int)(width*height);
		Color[] clearColor = new Color[widthIndex];
		for(int i=0;i< widthIndex; i++)
		{
			clearColor[i]= new Color(1,1,1,0);
		}
		
		return clearColor;
	}
	
	
	// Update is called once per frame
	void Update () {
	
	}
}
