/*
 * Snapshots the direct children each time the object is enabled. After two seconds of scaled time
 * it deactivates itself, re-parents those snapshotted children under itself, copies its own scale
 * onto them and reactivates them. Children that were moved elsewhere in the meantime are pulled
 * back. Children added after enabling are ignored until the next enable.
 */
using UnityEngine;

public class ChildFetcher : MonoBehaviour
{
    Transform[] childObjects;
    float totalLifeTime = 0;

    float lifeTime = 2f;

    private void OnEnable()
    {
        totalLifeTime = 0f;
        var t = GetComponent<Transform>();
        int childrenCount = t.childCount;
        // The array is rebuilt on every enable, so fetch works only on the children present at
        // that moment.
        childObjects = new Transform[childrenCount];

        for(int i = 0; i < childrenCount; i++)
        {
            childObjects[i] = t.GetChild(i);
        }
    }

    void fetch()
    {
        for(int i = 0; i < childObjects.Length; i++)
        {
            childObjects[i].SetParent(transform);
            childObjects[i].localScale = transform.localScale;
            childObjects[i].gameObject.SetActive(true);
        }
    }

    private void Update()
    {
        totalLifeTime += Time.deltaTime;

        if(totalLifeTime >= lifeTime)
        {
            totalLifeTime = 0;
            gameObject.SetActive(false);
            fetch();
        }
    }
}
