/*
 * Each frame the item measures its flat distance to the boat and, once within PICK_RANGE, reports
 * its id to onEnter a single time.
 */
using UnityEngine;

// A floating item of the treasure sea: the player's boat picks it up by sailing within reach.
public class FloatingObject : MonoBehaviour
{
    const float PICK_RANGE = 2.0f;

    int id;
    int tableIndex;
    Transform playerTrans;
    System.Action<int> onEnter;

    public int TableIndex { get { return tableIndex; } }

    public static FloatingObject Create(GameObject obj, int id, int tableIndex, Transform playerTrans, System.Action<int> onEnter)
    {
        FloatingObject floating = Myutility.SafeAddComponent<FloatingObject>(obj);
        floating.id = id;
        floating.tableIndex = tableIndex;
        floating.playerTrans = playerTrans;
        floating.onEnter = onEnter;
        return floating;
    }

    void Update()
    {
        if (playerTrans == null)
            return;

        Vector3 diff = playerTrans.position - transform.position;
        // Height is ignored: an offset of (1, 5, 1) gives about 1.41, within reach.
        diff.y = 0f;
        if (diff.magnitude > PICK_RANGE)
            return;

        // Clearing the boat stops the checks, so onEnter cannot fire twice.
        playerTrans = null;
        if (onEnter != null)
            onEnter(id);
    }
}
