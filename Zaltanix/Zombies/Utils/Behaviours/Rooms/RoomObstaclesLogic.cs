/*
 * Turns on every GameObject in the serialized obstacles list each time Initialize runs; nothing
 * here turns them off.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Zombies.Utils.Behaviours.Rooms
{
    public class RoomObstaclesLogic : MonoBehaviour
    {
        public List<GameObject> obstacles;

        public void Initialize()
        {
            foreach (GameObject obstacle in obstacles)
                obstacle.SetActive(true);
        }
    }
}
