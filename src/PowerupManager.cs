/*
 * Pools two of each powerup prefab in one shared pool, spawns one by its type, and returns
 * picked-up ones to the pool. Ship parts are created fresh each time, outside the pool.
 */
using System.Linq;

using UnityEngine;



public class PowerupManager : Singleton<PowerupManager>

{

    public PowerUp[] Powerups;

    ObjectPoolVarious<PowerUp> PowerPool;

    public PowerUp ShipPart;



    void Start()

    {

        PowerPool = new ObjectPoolVarious<PowerUp>("Powerups", Powerups);

    }



    public void Spawn(Vector3 position, PowerType type)

    {

        // Takes the first pooled instance of the requested type; if none exists, FirstOrDefault
        // yields null and the pool's Instantiate returns without spawning.
        PowerPool.Instantiate(PowerPool._pooledObjects.FirstOrDefault(x => x.powerupType == type), position, Quaternion.identity);

    }



    public void DestroyPowerup(PowerUp powerUp)

    {

        PowerPool.Destroy(powerUp.gameObject);

    }



    public void SpawnPart(Vector3 pos)

    {

        Instantiate(ShipPart, pos, Quaternion.identity);

    }

}
