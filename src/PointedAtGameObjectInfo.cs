/*
 * While the mouse rests on an object with a PhotonView, labels the cursor with its view ID,
 * instantiation ID, prefix and whether it is a scene, own or remote view.
 */
using UnityEngine;

[RequireComponent(typeof(InputToEvent))]
public class PointedAtGameObjectInfo : MonoBehaviour
{
    void OnGUI()
    {
        if (InputToEvent.goPointedAt != null)
        {
            PhotonView view = InputToEvent.goPointedAt.GetPhotonView();
            if (view != null)
            {
                string owner = (view.isSceneView) ? "scene" : ((view.isMine) ? "mine" : "remote");

                Vector3 p = Input.mousePosition;
                GUI.Label(new Rect(p.x + 5, Screen.height - Input.mousePosition.y - 15, 300, 30), string.Format("ViewID {0} InstID {1} Lvl {2} {3}", view.viewID, view.instantiationId, view.prefix, owner));
            }
        }
    }
}
