/*
 * Samples every loaded Unity object on a five-second coroutine, counts the objects per runtime
 * type, and logs how those counts changed since the previous sample. Show starts the loop, and
 * Hide or a repeat Show stops it and clears both snapshots. The first sample after a restart
 * therefore logs only the summary line, because there is no earlier snapshot to compare. Each
 * cycle moves the newest snapshot into the old slot before it builds the next one.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ObjectCountProfiler
{
    const float period = 5f;
    Coroutine printCoroutine;

    /// <summary>
    /// Per-type counts from the previous and current samples; both stay null until samples exist.
    /// </summary>
    List<KeyValuePair<string, int>> oldDetectedObjects;
    List<KeyValuePair<string, int>> newDetectedObjects;

    public void Show()
    {
        Kill();
        
        printCoroutine = GameInstance.Instance.StartCoroutine(PrintCoroutine());
    }

    public void Hide()
    {
        Kill();
    }

    void Kill()
    {
        if (printCoroutine != null)
        {
            GameInstance.Instance.StopCoroutine(printCoroutine);
            printCoroutine = null;
        }

        oldDetectedObjects = null;
        newDetectedObjects = null;
    }

    IEnumerator PrintCoroutine()
    {
        while (true)
        {
            // FindObjectsOfTypeAll also returns inactive objects and loaded assets, not only
            // objects in the scene.
            var objects = Resources.FindObjectsOfTypeAll(typeof(UnityEngine.Object));

            var dictionary = new Dictionary<string, int>();

            int itemCount = 0;
            int shaderCount = 0;
            int runteimAnimatorControlCount = 0;

            foreach (UnityEngine.Object obj in objects)
            {
                var cobj = obj as CoroutineMonoBehaviour;
                if (cobj != null)
                    ++itemCount;

                var shader = obj as Shader;
                if(shader != null)
                {
                    ++shaderCount;
                }

                var animControl = obj as RuntimeAnimatorController;
                if(animControl != null)
                {
                    ++runteimAnimatorControlCount;
                }

                // Counts are keyed by the full runtime type name, so two meshes and one shader
                // give UnityEngine.Mesh: 2 and UnityEngine.Shader: 1.
                var key = obj.GetType().ToString();

                if (dictionary.ContainsKey(key))
                {
                    dictionary[key] += 1;
                }
                else
                {
                    dictionary[key] = 1;
                }
            }

            UnityEngine.Debug.Log("Count : " + itemCount + " shader : " + shaderCount + " rac : " + runteimAnimatorControlCount);

            oldDetectedObjects = newDetectedObjects;
            newDetectedObjects = new List<KeyValuePair<string, int>>(dictionary);
            SortList(newDetectedObjects);

            PrintDifferentObjects();

            yield return new WaitForSeconds(period);
        }
    }

    void SortList(List<KeyValuePair<string, int>> list)
    {
        // Sorts by type name in descending order; the order only affects how the logged lines are
        // arranged.
        list.Sort((firstPair, nextPair) =>
        {
            return nextPair.Key.CompareTo(firstPair.Key);
        }
        );
    }

    void PrintDifferentObjects()
    {
        if (oldDetectedObjects == null)
            return;

        if (newDetectedObjects == null)
            return;

        var builder = new StringBuilder();
        int objectCountDelta = 0;
        int objectCount = 0;
        for(int i = 0; i < newDetectedObjects.Count; ++i)
        {
            var newPair = newDetectedObjects[i];
            var oldPairByKey = oldDetectedObjects.Where(x => x.Key == newPair.Key).ToList();

            // The total adds every type, but the lines below list only types that are new or whose
            // count changed.
            objectCount += newPair.Value;

            if (oldPairByKey.Count > 0)
            {
                var oldPair = oldPairByKey[0];
                if (newPair.Value == oldPair.Value)
                    continue;

                objectCountDelta += (newPair.Value - oldPair.Value);
            }
            else
            {
                objectCountDelta += newPair.Value;
            }

            builder.AppendFormat("{0}: {1}\n", newPair.Key, newPair.Value);


        }

        // Types present before but absent now are subtracted here: for old {Mesh:10, Shader:5} and
        // new {Mesh:12, Material:3}, Mesh adds 2, Material adds 3 and the vanished Shader removes
        // 5, which gives Delta 0 and Total 15.
        int countRemoved = GetRemovedObjectCount();
        objectCountDelta -= countRemoved;

        CommonLocalLogger.Log(string.Format("[Total:{0} | Delta: {1}] {2}", objectCount, objectCountDelta, builder.ToString()));
    }

    int GetRemovedObjectCount()
    {
        int removedObjectCount = 0;
        for(int i = 0; i < oldDetectedObjects.Count; ++i)
        {
            var oldPair = oldDetectedObjects[i];
            var newPairByKey = newDetectedObjects.Where(x => x.Key == oldPair.Key).ToList();

            if (newPairByKey.Count <= 0)
                removedObjectCount += oldPair.Value;
        }

        return removedObjectCount;
    }
}
