/*
 * Keeps one stat entry per player id: UpdatePlayerSettings overwrites the entry with a matching
 * playerID or appends a new one, so updates through it never duplicate a player.
 */
using System.Collections.Generic;
using UnityEngine.Networking;

public class ServerController : NetworkBehaviour
{
    public struct PlayerStatList
    {
        public NetworkInstanceId playerID;
        public bool isAlive;
        public bool eA;
        public bool rA;
        public bool bA;
        public bool wA;
        public bool pA;
        public float eC;
        public float rC;
        public float bC;
        public float wC;
        public float pC;
        public int score;
    }

    public List<PlayerStatList> playerStats = new List<PlayerStatList>();

    public void UpdatePlayerSettings(PlayerStatList stats)
    {
        int index = playerStats.FindIndex(p => p.playerID == stats.playerID);
        if (index < 0)
        {
            playerStats.Add(stats);
        }
        else
        {
            // The struct is stored by value, so the whole entry must be replaced rather than
            // edited in place.
            playerStats[index] = stats;
        }
    }
}
