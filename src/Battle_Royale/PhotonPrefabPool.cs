/*
 * Lets Photon PUN create and remove networked prefabs through Boot.Spawn pooling. Instantiate
 * spawns a PhotonObj by prefab id and places it, and Destroy hands the object back through
 * PhotonDespawn, ignoring null.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Battle_Royale
{
    public class PhotonPrefabPool : BaseObj, IPunPrefabPool
    {
        public GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation)
        {
            var ob = Boot.Spawn<PhotonObj>(prefabId);
            ob.transform.SetPositionAndRotation(position, rotation);
            return ob.gameObject;
        }

        public void Destroy(GameObject gameObject)
        {
            if (gameObject == null) return;
            gameObject.GetComponent<PhotonObj>().PhotonDespawn();
        }
    }
}
