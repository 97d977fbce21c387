/*
 * Spawns the ship named by the "PlayerShip" preference from Resources/PlayerShips at SpawnPos, or
 * "Basic Fighter" when that key is not set, and then removes the spawner object.
 */
using UnityEngine;



public class PlayerSpawn : MonoBehaviour

{

    public Vector2 SpawnPos;



    void Awake()

    {

        Instantiate( (PlayerPrefs.HasKey("PlayerShip") )? Resources.Load<GameObject>("PlayerShips/" + PlayerPrefs.GetString("PlayerShip")) : Resources.Load<GameObject>("PlayerShips/Basic Fighter"), SpawnPos, Quaternion.identity);

        Destroy(gameObject);

    }

}
