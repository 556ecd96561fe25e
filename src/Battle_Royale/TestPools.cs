using UnityEngine;

namespace Battle_Royale
{
    public class TestPools: BaseObj
    {
        [SerializeField] private string resName;
        [SerializeField] private GameObject prefab;

        GameObject res;
        GameObject pref1;
        GameObject pref2;
        
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.T))
            {
                Boot.PreSpawn(resName);
                Boot.PreSpawn(prefab);
                
                res = Boot.Spawn(transform, resName);
                pref1 = Boot.Spawn(transform, prefab.name);
                pref2 = Boot.Spawn(transform, prefab, false);
            }

            // Despawning before T has been pressed passes a null object.
            if (Input.GetKeyDown(KeyCode.U))
            {
                Boot.Despawn(res, false);
            }
            
            if (Input.GetKeyDown(KeyCode.I))
            {
                Boot.Despawn(pref1, false);
            }
            
            if (Input.GetKeyDown(KeyCode.O))
            {
                Boot.Despawn(pref2, false);
            }
        }
    }
}
