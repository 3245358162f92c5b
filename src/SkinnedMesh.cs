/*
 * Prints the first bone weight of each vertex in the shared mesh of the attached
 * SkinnedMeshRenderer.
 */
using UnityEngine;

public class SkinnedMesh : MonoBehaviour
{
    int blendShapeCount;

    void Start()
    {
        SkinnedMeshRenderer skinnedMeshRenderer = GetComponent<SkinnedMeshRenderer>();        
        print(skinnedMeshRenderer.sharedMesh.boneWeights);
        foreach(var bonew in skinnedMeshRenderer.sharedMesh.boneWeights)
        {
            print("nn "+bonew.weight0);
        }
    }
}
