/*
 * Drives one bike's visuals from public state fields that other components set. Each Update
 * compares BikerState and BikeSmokeState with the values last acted on. On a change it plays the
 * start or fall animation, shows or hides the brake light, shadow and player number, and recolours
 * the two exhaust particle systems. Sand dirt and the brake light tint are updated every frame.
 * OnGUI draws this bike's marker on a minimap placed by Map.StartPt and Map.Unit.
 */
using UnityEngine;

public class Biker : MonoBehaviour
{

    public Transform SteerPivot;
    public Transform WheelingPivot;
    public BikerStates BikerState;
    public BikeSmokeStates BikeSmokeState;
    public Texture2D mapTexture;
    public TextMesh playerText;
    public GameObject breakPlate;

    /// <summary>
    /// Last state acted on; while it differs from the public field, the next Update handles the
    /// change.
    /// </summary>
    private BikerStates preBikerState;
    private BikeSmokeStates preBikeSmokeState;
    private Transform ShadowPivot;
   
    private GameObject SMokes;
    private GameObject lEObj;
    private GameObject rEObj;
    private GameObject sandDirt;
    private ParticleAnimator lpAni;
    private ParticleAnimator rpAni;
    public bool live = true;
    /// <summary>
    /// Not read here; BikerAudio polls it to pick the engine clip.
    /// </summary>
    public BikeAudioStates BikeAudioState = BikeAudioStates.Nothing;
    /// <summary>
    /// Red channel of the brake light tint, reapplied every Update; 0 gives black and 1 gives full
    /// red.
    /// </summary>
    public float breakColor=0;

    void Awake()
    {
        InitReference();
    }

    /// <summary>
    /// Every child is found by a fixed path, so a renamed or missing child makes the following
    /// .gameObject or GetComponent access throw in Awake.
    /// </summary>
    void InitReference()
    {
        live = true;
        SteerPivot = transform.FindChild("LeaningPivot");
        WheelingPivot = transform.FindChild("LeaningPivot/WheelingPivot");
        SMokes = transform.FindChild("LeaningPivot/WheelingPivot/Smokes").gameObject;
        lEObj = SMokes.transform.FindChild("LSide").gameObject;
        rEObj = SMokes.transform.FindChild("RSide").gameObject;
        lpAni = lEObj.GetComponent<ParticleAnimator>();
        rpAni = rEObj.GetComponent<ParticleAnimator>();
        breakPlate = transform.FindChild("LeaningPivot/WheelingPivot/backLight").gameObject;        
        ShadowPivot = transform.FindChild("ShadowPivot");
        sandDirt = transform.FindChild("LeaningPivot/SandDirt").gameObject;
        playerText = transform.FindChild("LeaningPivot/WheelingPivot/PlayerNo").gameObject.GetComponent<TextMesh>();
    }

    void Start()
    {
        // Current and previous state both start as Normal, so no animation plays. Smoke starts
        // with previous Nothing and current White, so the first Update turns on white smoke.
        preBikerState = BikerState = BikerStates.Normal;
        preBikeSmokeState = BikeSmokeStates.Nothing;
        BikeSmokeState = BikeSmokeStates.White;
    }

    void OnGUI()
    {
        DrawMap();
    }

    void DrawMap()
    {
        float x, y;
        // Lateral position is clamped to ±3, and track distance is measured from z = 3 in steps of
        // 20, clamped to 0..250; for example z = 403 gives (403 - 3) / 20 = 20 map units.
        x = Mathf.Clamp(transform.position.x, -3f, 3f) * Map.Unit.x;
        y = Mathf.Clamp((transform.position.z - 3) / 20, 0, 250) * Map.Unit.y;
        // A 20 x 20 rectangle centred on the point; GUI y runs down from the top, so the map's
        // upward y is subtracted from Screen.height.
        Rect r = new Rect(Map.StartPt.x + x - 10, Screen.height - (Map.StartPt.y + y + 10), 20, 20f);
       GUI.DrawTexture(r, mapTexture);
        
    }
    void Update()
    {
      

        CheckForAnimation();
        CheckForSmoke();
        
        breakPlate.renderer.material.SetColor("_TintColor",new Color(breakColor,0,0));



    }

    void CheckForAnimation()
    {
        if (preBikerState != BikerState)
        {
            switch (BikerState)
            {
                case BikerStates.Started:
                    animation.Play("Start");
                    EnableItems(true);
                    break;
                case BikerStates.FallLeft:
                    animation.Play("FallLeft");
                    EnableItems(false);
                    break;
                case BikerStates.FallRight:
                    animation.Play("Fall");
                    EnableItems(false);
                    break;
            }
            // Recorded even for states with no case, such as Normal, so switching back later to a
            // handled state still counts as a change.
            preBikerState = BikerState;
        }
    }

    void EnableItems(bool val)
    {
        Utility.SetVisibility(breakPlate, val);
        Utility.SetVisibility(ShadowPivot.gameObject, val);
        playerText.gameObject.active = val;
        // Dirt is turned off here; CheckForSmoke keeps it off while the bike lies fallen.
        sandDirt.particleEmitter.emit = false;
    }

    void CheckForSmoke()
    {
        if (preBikeSmokeState != BikeSmokeState)
        {

            switch (BikeSmokeState)
            {
                case BikeSmokeStates.Nothing:
                    rEObj.particleEmitter.emit =lEObj.particleEmitter.emit = false;
                    break;
                case BikeSmokeStates.White:
                    rEObj.particleEmitter.emit =lEObj.particleEmitter.emit =true;                    
                    WhiteSmoke();
    
                    break;
                case BikeSmokeStates.Colour:
                    rEObj.particleEmitter.emit = lEObj.particleEmitter.emit = true;
                    ColorSmoke();
                    break;

            }
            preBikeSmokeState = BikeSmokeState;
        }
        // Dirt is emitted only when the bike is more than 2.25 units off centre and not fallen.
        sandDirt.particleEmitter.emit = Mathf.Abs(transform.position.x) > 2.25f && BikerState != BikerStates.FallLeft && BikerState != BikerStates.FallRight ? true : false;
    }
    /// <summary>
    /// Writes five colour keys into the array read from the right animator and assigns that array
    /// to both animators, so both sides share the colours; indexes 0 to 4 must exist.
    /// </summary>
    void ColorSmoke()
    {
      Color[] cols= rpAni.colorAnimation;
      
      cols[0]= new Color(0.609375f, 0.07421875f, 1.0f, 0.67578125f);
      cols[1]= new Color(0.59765625f, 0.0f, 0.890625f, 1.0f);
      cols[2]= new Color(0.9140625f, 0.83203125f, 0.03515625f, 0.4296875f);
      cols[3]= new Color(0.84375f, 0.0f, 1.0f, 0.6484375f);
      cols[4]= new Color(0.03125f, 0.0234375f, 1.0f, 0.25f);
      
        lpAni.colorAnimation=rpAni.colorAnimation=cols;
        Color col = new Color(0.546875f, 0.50390625f, 0.98046875f, 0.34375f);
        lpAni.renderer.material.color=rpAni.renderer.material.color=col;
      
    }
    /// <summary>
    /// Same steps as ColorSmoke with grey keys; the third grey level also sets the material colour
    /// and its alpha.
    /// </summary>
    void WhiteSmoke()
    {
      Color[] cols= rpAni.colorAnimation;
      float w1=0.51171875f;
      float w2=0.484375f;
      float w3=0.3203125f;
      float w5=0.69921875f;

      cols[0]= new Color(w1,w1,w1,0.20703125f);
      cols[1]= new Color(w2,w2,w2,1.0f);
      cols[2]= new Color(w3,w3,w3,0.4296875f);
      cols[3]= new Color(1.0f,1.0f,1.0f,0.48828125f);
      cols[4]= new Color(w5,w5,w5,0.25f);
      
        lpAni.colorAnimation=rpAni.colorAnimation=cols;
        Color col = new Color(w3,w3,w3,w3);
        lpAni.renderer.material.color=rpAni.renderer.material.color=col;
      
    }
    
}
