using UnityEngine;

// A RollList's settings: the camera whose touches drag it, the way it runs, the cells' gap and count,
// and the root that holds the cells (it moves as the list scrolls).
[System.Serializable]
public class RollListSettings
{
    public Camera touchCamera;
    public RollList.DIRECTION direction = RollList.DIRECTION.HEIGHT;
    public float gap = 100f;
    public int cellCount = 5;
    public Transform root;
}
