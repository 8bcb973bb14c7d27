/*
 * Hides its own child meshes and collider, spawns a prefab named after this object, then restores
 * them and destroys the spawn and itself once every spawned DynamicObjects child is inactive.
 */
using UnityEngine;

public class DynamicObjectsManager : MonoBehaviour {
    private GameObject target;
    private DynamicObjects[] objects;

    private MeshRenderer[] meshes;
    private MeshCollider meshCol;

    void Start()
    {
        meshes = this.gameObject.GetComponentsInChildren<MeshRenderer>();
        meshCol = this.gameObject.GetComponentInChildren<MeshCollider>();

        foreach (MeshRenderer item in meshes)
        {
            item.enabled = false;
        }

        meshCol.enabled = false;

        // The path comes from this GameObject's name, so a matching prefab must exist under
        // Resources/Prefabs/DynamicObjects.
        target = Instantiate(Resources.Load("Prefabs/DynamicObjects/" + name), transform.position, transform.rotation) as GameObject;
        objects = target.GetComponentsInChildren<DynamicObjects>();
    }

    void Update()
    {
        int inactiveCount = 0;

        for (int i = 0; i < objects.Length; i++)
        {
            if (!objects[i].gameObject.activeInHierarchy)
                inactiveCount++;
        }

        // With no DynamicObjects children this is 0 == 0, so the meshes come back on the first
        // Update.
        if (inactiveCount == objects.Length)
        {
            foreach (MeshRenderer item in meshes)
            {
                item.enabled = true;
            }

            meshCol.enabled = true;

            Destroy(target);
            Destroy(this);
        }
            
    }
}
