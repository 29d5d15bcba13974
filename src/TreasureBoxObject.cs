/*
 * Each frame compares the boat's position with the box's on the horizontal plane only, and calls
 * onEnter with the box id when the boat moves from outside to within range.
 */
using UnityEngine;

// A sunken treasure box: it tells when the player's boat comes over it, and whether the boat is over it now.
public class TreasureBoxObject : MonoBehaviour
{
    const float ENTER_RANGE = 3.0f;

    int id;
    int tableIndex;
    Transform playerTrans;
    System.Action<int> onEnter;
    bool isEnterPlayer;

    public bool IsEnterPlayer { get { return isEnterPlayer; } }
    public int TableIndex { get { return tableIndex; } }

    public static TreasureBoxObject Create(GameObject obj, int id, int tableIndex, Transform playerTrans, System.Action<int> onEnter)
    {
        TreasureBoxObject box = Myutility.SafeAddComponent<TreasureBoxObject>(obj);
        box.id = id;
        box.tableIndex = tableIndex;
        box.playerTrans = playerTrans;
        box.onEnter = onEnter;
        return box;
    }

    public void SetActive(bool active)
    {
        // Clearing the flag lets a box that is shown again report the boat anew, even if the boat
        // is already in range.
        isEnterPlayer = false;
        gameObject.SetActive(active);
    }

    void Update()
    {
        if (playerTrans == null)
            return;

        Vector3 diff = playerTrans.position - transform.position;
        // Height is ignored: a boat at (2, 5, 2) from the box is 2.83 away, inside the range of 3.
        diff.y = 0f;
        bool isIn = diff.magnitude <= ENTER_RANGE;
        if (isIn && !isEnterPlayer && onEnter != null)
        {
            isEnterPlayer = true;
            onEnter(id);
        }
        isEnterPlayer = isIn;
    }
}
