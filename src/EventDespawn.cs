/*
 * Returns the object this component sits on to the pool named "effects".
 */
using UnityEngine;
using PathologicalGames;

public class EventDespawn : MonoBehaviour
{ 
    void DespawnObj(){
        PoolManager.Pools["effects"].Despawn(transform);
    }
}
