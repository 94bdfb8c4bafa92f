/*
 * Instantiates the emblem prefab from Resources under this object's first child when the object is
 * enabled with the inherited createEmblems flag set. areEmblemsCreated blocks repeat loads.
 * Unloading is scheduled by name with Invoke, and a pending unload is cancelled on destroy.
 */
using UnityEngine;

public class TeamsDisplayer : EmblemFather
{
    bool areEmblemsCreated;

    void Awake()
    {
        areEmblemsCreated = false;
    }

    void Start()
    {
    }

    void OnEnable()
    {
        if (createEmblems)
        {
            TeamsEmblemLoader();
            createEmblems = false;
        }
    }

    void OnDestroy()
    {
        if (IsInvoking("TeamsEmblemUnloaderDelayer"))
        {
            CancelInvoke("TeamsEmblemUnloaderDelayer");
        }
    }

    public void TeamsEmblemLoader()
    {
        // A guard so that repeated enables or direct calls never add a second emblem prefab.
        if (areEmblemsCreated)
        {
            return;
        }
        GameObject go = Instantiate(Resources.Load<GameObject>("Prefabs/EditorEmblems"));
        // Fails if this object has no children, because GetChild(0) has nothing to return.
        go.transform.parent = transform.GetChild(0);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = go.transform.position;
        areEmblemsCreated = true;
        Resources.UnloadUnusedAssets();
    }

    public void TeamsEmblemUnloader()
    {
        Invoke("TeamsEmblemUnloaderDelayer", 0.2f);

    }
}
