/*
 * Merges the meshes of all child objects into one child object per material name, so each material
 * is drawn by a single combined mesh. A first pass collects every material name found on child
 * MeshRenderers. A second pass adds each single-material child mesh to its material's list and
 * destroys that child's renderer. A last pass builds a child named "Combined mesh" for each
 * collected material. Children with several materials are skipped and keep their own renderers.
 */
using UnityEngine;
using System.Collections.Generic;

public class MyMeshCombine : MonoBehaviour
{

   void Start()
   {
       Matrix4x4 myTransform = transform.worldToLocalMatrix;
       // Both dictionaries are keyed by material name, so two different materials with the same
       // name share one list and the first one found is used.
       Dictionary<string, List<CombineInstance>> combines = new Dictionary<string, List<CombineInstance>>();
       Dictionary<string, Material> materials = new Dictionary<string, Material>();
       MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
       foreach (MeshRenderer meshRenderer in meshRenderers)
       {
           foreach (Material material in meshRenderer.sharedMaterials)
           {
               if (material != null && !combines.ContainsKey(material.name))
               {
                   combines.Add(material.name, new List<CombineInstance>());
                   materials.Add(material.name, material);
               }
           }
       }

       MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
       foreach (MeshFilter meshFilter in meshFilters)
       {
           if (meshFilter.sharedMesh == null)
           {
               continue;
           }
           Renderer thisRenderer = meshFilter.GetComponent<Renderer>();
           if (thisRenderer.sharedMaterial == null)
           {
               continue;
           }
           if (thisRenderer.sharedMaterials.Length > 1)
           {
               continue;
           }
           
           CombineInstance combine = new CombineInstance();
           combine.mesh = meshFilter.sharedMesh;
           // Multiplying by worldToLocalMatrix expresses the child's vertices in this object's
           // local space. The combined child sits at identity local position, rotation and scale,
           // so the merged geometry lands where the originals were.
           combine.transform = myTransform * meshFilter.transform.localToWorldMatrix;
           combines[thisRenderer.sharedMaterial.name].Add(combine);
           // Only the renderer is removed; the original MeshFilter and GameObject stay.
           Destroy(thisRenderer);
       }

       foreach(Material material in materials.Values)
       {
           GameObject go = new GameObject("Combined mesh");
           go.transform.parent = transform;
           go.transform.localPosition = Vector3.zero;
           go.transform.localRotation = Quaternion.identity;
           go.transform.localScale = Vector3.one;

           MeshFilter filter = go.AddComponent<MeshFilter>();
           // Reading filter.mesh gives the filter its own mesh instance to fill. The two true
           // arguments merge everything into one submesh and apply each CombineInstance's
           // transform.
           filter.mesh.CombineMeshes(combines[material.name].ToArray(), true, true);
           MeshRenderer meshRenderer = go.AddComponent<MeshRenderer>();
           meshRenderer.material = material;
       }
   }
}
