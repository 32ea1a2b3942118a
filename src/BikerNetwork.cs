using UnityEngine;

public class BikerNetwork : Photon.MonoBehaviour
{
    private Biker biker;

    public Texture2D[] mapTextures;
    public Texture2D[] bodyTextures;
    public Texture2D[] bikeTextures;

    private GameObject bikerBody;
    private GameObject bikeBody;

    private Vector3 correctPosition = Vector3.zero; //We lerp towards this
    private Quaternion correctERotation = Quaternion.identity; //We lerp towards this
    private Quaternion correctSteerRotation = Quaternion.identity; //We lerp towards this
    private Quaternion correctWheelingRotation = Quaternion.identity; //We lerp towards this

    void Awake()
    {
        biker = GetComponent<Biker>();
        bikerBody = transform.FindChild("LeaningPivot/WheelingPivot/Global/Root_grp1/Root_jnt").gameObject;
        bikeBody = transform.FindChild("LeaningPivot/WheelingPivot/Moto_Bike/FrontGrp/BikeBody").gameObject;

    }

    void Start()
    {
        if (photonView.isMine)
        {
            // Camera and UI are attached only to the locally owned bike.
            gameObject.AddComponent<BikerUI>();
            gameObject.AddComponent<BikerCamera>();
            gameObject.name += photonView.viewID;
            // Each bike takes its owner's PositionID + 1 and shows its owner's PositionID, so it
            // looks the same on both clients; the texture arrays need three entries.
            int i = Game.PositionID + 1;
            bikerBody.renderer.material.SetTexture("_MainTex", bodyTextures[i]);
            bikeBody.renderer.material.SetTexture("_MainTex", bikeTextures[i]);
            biker.mapTexture = mapTextures[i];
            biker.playerText.text = Game.PositionID.ToString();
        }
        else
        {
            gameObject.name += photonView.viewID;
            // The other player's PositionID is 1 - PositionID.
            int i = 2 - Game.PositionID;
            bikerBody.renderer.material.SetTexture("_MainTex", bodyTextures[i]);
            bikeBody.renderer.material.SetTexture("_MainTex", bikeTextures[i]);
            biker.mapTexture = mapTextures[i];
            biker.playerText.text = (1 - Game.PositionID).ToString();
        }
    }
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Reads must follow exactly the order and types of the writes; changing one side only
        // would misread every later value.
        if (stream.isWriting)
        {                       
            stream.SendNext((int)biker.BikeSmokeState);
            stream.SendNext((int)biker.BikerState);
            stream.SendNext((int)biker.BikeAudioState);
            stream.SendNext(biker.breakColor);
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext(biker.SteerPivot.rotation);
            stream.SendNext(biker.WheelingPivot.rotation);            
        }
        else
        {            
            biker.BikeSmokeState=(BikeSmokeStates)(int)stream.ReceiveNext();
            biker.BikerState=(BikerStates)(int)stream.ReceiveNext();
            biker.BikeAudioState=(BikeAudioStates)(int)stream.ReceiveNext();
            biker.breakColor =(float)stream.ReceiveNext();
            // Remote transforms are not set directly here; Update lerps toward these targets.
            correctPosition = (Vector3)stream.ReceiveNext();
            correctERotation = (Quaternion)stream.ReceiveNext();
            correctSteerRotation = (Quaternion)stream.ReceiveNext();
            correctWheelingRotation = (Quaternion)stream.ReceiveNext();
        }
    }


    void Update()
    {
        //We get 10 updates per sec sometimes a bit less, thus Time.deltaTime is not a good value to use, instead we would need to measure the time
        //between updates manually, or we can use a speedup value, which depends on the agent speed and the update interval, which is set to 10/sec
        //by default.
        if(!photonView.isMine)
        {
            // With a factor of Time.deltaTime * 5, each frame closes about 8% of the gap at 60
            // fps. The motion lags and never lands exactly on the target.
            transform.position = Vector3.Lerp(transform.position, correctPosition, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctERotation, Time.deltaTime * 5);
       
            biker.SteerPivot.rotation = Quaternion.Lerp(biker.SteerPivot.rotation,correctSteerRotation,Time.deltaTime * 5);
            biker.WheelingPivot.rotation = Quaternion.Lerp(biker.WheelingPivot.rotation, correctWheelingRotation, Time.deltaTime * 5);

        }
    }

 
   
}
