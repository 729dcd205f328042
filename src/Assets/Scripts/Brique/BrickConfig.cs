/*
 * Asset listing brick kinds; BrickManager picks entries by fixed index, so their order matters.
 */
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "BrickConfig", menuName = "SpaceInvaders/BrickConfig")]
public class BrickConfig : ScriptableObject
{
    public List<BrickType> brickTypes;
    [System.Serializable]
    public class BrickType
    {
        public string name;
        public int points;
        public Color color;
        public GameObject prefab;
        public int vie;
    }
}
