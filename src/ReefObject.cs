using UnityEngine;

// A reef of the treasure sea: the boat that runs into it (within the reef's scale) collides, once per approach.
public class ReefObject : MonoBehaviour
{
    int id;
    int objNumber;
    Transform playerTrans;
    System.Action<int> onEnter;
    bool isEnterPlayer;

    public int ObjNumber { get { return objNumber; } }

    public static ReefObject Create(GameObject obj, int id, int objNumber, Transform playerTrans, System.Action<int> onEnter)
    {
        ReefObject reef = Myutility.SafeAddComponent<ReefObject>(obj);
        reef.id = id;
        reef.objNumber = objNumber;
        reef.playerTrans = playerTrans;
        reef.onEnter = onEnter;
        return reef;
    }

    void Update()
    {
        if (playerTrans == null)
            return;

        Vector3 diff = playerTrans.position - transform.position;
        diff.y = 0f;
        Vector3 scale = transform.localScale;
        bool isIn = diff.magnitude <= Mathf.Max(scale.x, scale.z) * 0.5f;
        if (isIn && !isEnterPlayer && onEnter != null)
            onEnter(id);
        isEnterPlayer = isIn;
    }
}
